/*
 * Adds new entries to a termbase and loads existing ones by id, handing out Entry objects and one
 * shared EntriesIterator. Add validates the XML through MtCommon, then stamps a server-issued id,
 * an entry class and history placeholders. It then stores multimedia and calls AddConcept or
 * IncompleteEntry. The MtCommon object is built lazily and shared with every Entry made here, and
 * the entry-class list is read once, at construction.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;

using MTPSDKConnector = Drarovex.Interop.MtServerConnector;
using MTPSDKTermbaseConnector = Drarovex.Interop.MtServerConnector.ITermbaseConnector;
using MTPSDKCommon = Drarovex.Interop.MtCommon;

using General = Drarovex.MultiTerm.Utility.General;
using XmlUtility = Drarovex.MultiTerm.Utility.XmlUtility;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for Entries.
	/// </summary>
	public class Entries
	{
		private Termbase termbase;
		/// <summary>
		/// Built on the first read of Iterator and reused after that, so all callers share one
		/// cursor position.
		/// </summary>
		private EntriesIterator iterator;
		private MTPSDKCommon.MtCommon mtCommon;
		private string appFolder;
		/// <summary>
		/// Server entry classes as ec elements with name and id children, read once here and
		/// searched by name in CheckEntryIdAndClass.
		/// </summary>
		private XmlDocument xmlEntryClasses;

		internal Entries(Termbase termbase)
		{
			this.termbase = termbase;

			//find application folder
			Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			FileInfo assemblyInfo = new FileInfo(assembly.Location);
			this.appFolder = assemblyInfo.DirectoryName;

            //init entry classes
            this.xmlEntryClasses = new XmlDocument();
            this.xmlEntryClasses.LoadXml(this.termbase.TermbaseConnector.GetTermbaseEntryClasses());
		}

		/// <summary>
		/// Changes the passed document in place, so the caller afterwards sees the stored form.
		/// Validation code 2 still stores the entry, but through IncompleteEntry; any other
		/// non-zero code throws before an id is requested.
		/// </summary>
		public void Add(XmlDocument xmlEntry)
		{
			//validate
			string entry = xmlEntry.InnerXml;
			bool incomplete = false;
			this.Validate(ref entry, ref incomplete);
			xmlEntry.LoadXml(entry);

			//entry id and class have to be set by client
			this.CheckEntryIdAndClass(xmlEntry);

			//save multimedia
			string xmlMultimediaEntry = this.MtCommon.SaveMultimedia(xmlEntry.InnerXml, this.appFolder + @"\Temp", this.termbase.TermbaseConnector);

			//add to the db
			if (incomplete == false)
				this.termbase.TermbaseConnector.AddConcept(xmlMultimediaEntry, false);
			else
				this.termbase.TermbaseConnector.IncompleteEntry(xmlMultimediaEntry, false);
		}

		/// <summary>
		/// Builds a new Entry on every call, with its own server round trips, so two calls for one
		/// id give two separate objects.
		/// </summary>
		public Entry GetEntry(int entryId)
		{
			string sEntry = this.termbase.TermbaseConnector.GetConcept(entryId, false, false);
			XmlDocument xmlEntry = new XmlDocument();
			xmlEntry.LoadXml(sEntry);

			return new Entry(xmlEntry, this);
		}

		public EntriesIterator Iterator
		{
			get 
			{ 
				if (this.iterator == null)
					this.iterator = new EntriesIterator(this);
				return this.iterator; 
			}
		}

		internal Termbase Termbase
		{
			get { return this.termbase; }
		}

		/// <summary>
		/// Built once from the termbase Schema and shared with every Entry from this instance, so
		/// the layout stylesheet state set by Entry.ApplyLayout lives here.
		/// </summary>
		internal MTPSDKCommon.MtCommon MtCommon
		{
			get 
			{ 
				if (this.mtCommon == null) 
				{
					this.mtCommon = new MTPSDKCommon.MtCommonClass();
					mtCommon.SetSchema(this.termbase.Definition.Schema.InnerXml);
					mtCommon.SetValidationSchema(this.termbase.Definition.Schema.InnerXml);
				}

				return this.mtCommon; 
			}
		}

		internal string AppFolder
		{
			get { return this.appFolder; }
		}

		/// <summary>
		/// ErrorCode 0 means valid, 2 means valid but incomplete, and anything else throws with the
		/// report's Description text. On success entryXml is replaced by the validator's output.
		/// </summary>
		private void Validate(ref string entryXml, ref bool incomplete)
		{
            string validEntryXml = null;
            string validationXml = this.MtCommon.ValidateConceptEx(entryXml, 1, 1, 1, ref validEntryXml);

			XmlDocument xmlResult = new XmlDocument();
			xmlResult.LoadXml(validationXml);
			
			incomplete = false;

			if (xmlResult.DocumentElement.SelectSingleNode("ErrorCode").InnerText != "0")
			{
				if (xmlResult.DocumentElement.SelectSingleNode("ErrorCode").InnerText == "2")
				{
					//this is no error, just incomplete
					incomplete = true;
				}
				else
				{
					throw (new Exception(xmlResult.DocumentElement["Description"].InnerText));
				}
			}

			entryXml = validEntryXml;
		}

		/// <summary>
		/// The id always comes from the server and goes into a concept element, which is moved or
		/// created as the first child. A system element's text is read as a class name and swapped
		/// for that class's id, or the element is dropped if no class matches. If no system element
		/// is left, one is added first with the default class id, so it sits ahead of concept.
		/// </summary>
		private void CheckEntryIdAndClass(XmlDocument xmlEntry)
		{
			//check entry id (get from the server)
			int entryId = this.Termbase.TermbaseConnector.GetNextConceptID();
			
			//default entry class (get from the server)
			int entryClassId = 0;
			this.Termbase.TermbaseConnector.GetDefaultEntryClass(ref entryClassId);

			//copy entry class id
			XmlElement xmlSourceEntryClass = xmlEntry.DocumentElement["system"];
			if (xmlSourceEntryClass != null)
			{
				string filter = "ec[name/text() = " + XmlUtility.XPathLiteral(xmlSourceEntryClass.InnerText) + "]";
				XmlElement xmlTargetEntryClass = (XmlElement)this.xmlEntryClasses.DocumentElement.SelectSingleNode(filter);
				if (xmlTargetEntryClass != null)
					xmlSourceEntryClass.InnerText = xmlTargetEntryClass["id"].InnerText;
				else
					xmlEntry.DocumentElement.RemoveChild(xmlSourceEntryClass);
			}

			//copy entry id back to the xml entry
			XmlElement xmlEntryId = xmlEntry.DocumentElement["concept"];
			if (xmlEntryId == null)
				xmlEntryId = xmlEntry.CreateElement("concept");
			xmlEntry.DocumentElement.InsertBefore(xmlEntryId, xmlEntry.DocumentElement.FirstChild);
			xmlEntryId.InnerText = entryId.ToString();

			//copy entry class back to the xml entry
			XmlElement xmlSystem = xmlEntry.DocumentElement["system"];
			if (xmlSystem == null)
			{
				xmlSystem = xmlEntry.CreateElement("system");
				xmlSystem.SetAttribute("type", "entryClass");
				xmlSystem.InnerText = entryClassId.ToString();
				xmlEntry.DocumentElement.InsertBefore(xmlSystem, xmlEntry.DocumentElement.FirstChild);
			}

			//entry creation info
			this.SetHistoryInfo(xmlEntry.DocumentElement);

			//term creation info
			XmlNodeList xmlTermGrps = xmlEntry.DocumentElement.SelectNodes("languageGrp/termGrp");
			foreach (XmlElement xmlTermGrp in xmlTermGrps)
				this.SetHistoryInfo(xmlTermGrp);
		}

		/// <summary>
		/// Adds origination and modification transacGrp elements only when the element has no
		/// transacGrp child at all.
		/// </summary>
		private void SetHistoryInfo(XmlElement xmlParent)
		{
			XmlElement xmlHistory = xmlParent["transacGrp"];
			if (xmlHistory == null)
			{
				this.AppendTransacGrp(xmlParent, "origination");
				this.AppendTransacGrp(xmlParent, "modification");
			}
		}

		private void AppendTransacGrp(XmlElement xmlParent, string type)
		{
			XmlElement xmlTransacGrp = xmlParent.OwnerDocument.CreateElement("transacGrp");
			XmlElement xmlTransac = xmlParent.OwnerDocument.CreateElement("transac");
			xmlTransac.SetAttribute("type", type);
			// The placeholders are written literally; nothing here replaces them.
			xmlTransac.InnerText = "__USER__";
			XmlElement xmlDate = xmlParent.OwnerDocument.CreateElement("date");
			xmlDate.InnerText = "__DATE__";

			xmlTransacGrp.AppendChild(xmlTransac);
			xmlTransacGrp.AppendChild(xmlDate);

			xmlParent.AppendChild(xmlTransacGrp);
		}
	}
}
