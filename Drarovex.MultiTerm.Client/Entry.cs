/*
 * Holds one termbase entry as XML, plus parsed views of its entry-level fields and language
 * groups, and sends changes back through the termbase connector. Editing goes Lock, then change
 * Content or Merge, then Update, then Unlock. Update and Unlock send the cookie that Lock stored
 * in LockInfo. ApplyLayout, ApplyExport and ApplyFilter check the definition's object type first
 * and then run it over the current XML.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;

using MTPSDKCommon = Drarovex.Interop.MtCommon;

using General = Drarovex.MultiTerm.Utility.General;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for Entry.
	/// </summary>
	public class Entry
	{
		private int id;
		private XmlDocument content;
        private bool isComplete;
		
		private EntryDescriptiveFields fields;
		private EntryIndexes indexes;

		//internal
		private Termbase termbase;
		private LockInfo lockInfo;

		//helpers
		private string appFolder;
		private Entries entries;
		/// <summary>
		/// These hold the layout and indexes last sent to MtCommon, so SetStyleSheet is skipped
		/// while none of them has changed.
		/// </summary>
		private TermbaseObject lastLayout;
		private TermbaseIndex lastSourceIndex;
		private TermbaseIndex lastTargetIndex;

		internal Entry(XmlDocument xmlEntry, Entries entries)
		{
			this.entries = entries;
			this.termbase = entries.Termbase;
			this.Init(xmlEntry);

			this.lockInfo = new LockInfo(this);

			//find application folder
			Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			FileInfo assemblyInfo = new FileInfo(assembly.Location);
			this.appFolder = assemblyInfo.DirectoryName;
		}

		public bool Delete()
		{
			this.termbase.TermbaseConnector.DeleteConcept(this.id);
			return true;
		}

		/// <summary>
		/// A definition of the wrong type throws a resource message. The stylesheet is set again
		/// only when the layout or either termbase index differs from the one this Entry used last.
		/// </summary>
		public string ApplyLayout(TermbaseObject layoutDefinition)
		{
			if (!layoutDefinition.CheckObjectType(TermbaseObjectTypes.Layout))
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorEntryApplyObject"));

			//load multimedia
			string xmlEntry = this.content.InnerXml;
			this.entries.MtCommon.GetMultimedia(xmlEntry, this.appFolder + @"\Temp", this.termbase.TermbaseConnector);

			//apply XML layout
			if ((layoutDefinition != this.lastLayout) || (this.termbase.SourceIndex != this.lastSourceIndex) || (this.termbase.TargetIndex != this.lastTargetIndex))
			{
				this.entries.MtCommon.SetStyleSheet(this.termbase.SourceIndex.Label, this.termbase.TargetIndex.Label, layoutDefinition.Content.InnerXml);
				this.lastLayout = layoutDefinition;
				this.lastSourceIndex = this.termbase.SourceIndex;
				this.lastTargetIndex = this.termbase.TargetIndex;
			}

			return this.entries.MtCommon.ApplyStyleSheet(this.termbase.TermbaseConnector, xmlEntry);
		}

		public string ApplyExport(TermbaseObject exportDefinition)
		{
			if (!exportDefinition.CheckObjectType(TermbaseObjectTypes.Export))
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorEntryApplyObject"));

			//apply XML export
			int numReplaced = 0;
			return this.entries.MtCommon.ApplyExport(this.Content.InnerXml, exportDefinition.Content.InnerXml, this.termbase.SourceIndex.Label, this.termbase.TargetIndex.Label, ref numReplaced);
		}

		public bool ApplyFilter(TermbaseObject filterDefinition)
		{
			if (!filterDefinition.CheckObjectType(TermbaseObjectTypes.Filter))
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorEntryApplyObject"));

			return this.termbase.TermbaseConnector.ConceptFilterMatch(this.content.InnerXml, filterDefinition.CatalogObject.ID, this.termbase.SourceIndex.Label, this.termbase.TargetIndex.Label);
		}

		public void Update()
		{
			this.termbase.TermbaseConnector.UpdateConcept(this.id, this.content.InnerXml, this.lockInfo.LockCookie);
		}

		/// <summary>
		/// Locks the entry, merges entryXml into the current content through MtCommon, reloads
		/// Content with the result and updates with the new cookie. Unlock is left to the caller.
		/// </summary>
		public void Merge(XmlDocument entryXml)
		{
			//lock for update
			this.Lock();

			//merge
			this.content.LoadXml(this.entries.MtCommon.MergeEntries(entryXml.InnerXml, this.content.InnerXml));
			
			//update
			this.Update();
		}

		public void Lock()
		{
			this.lockInfo.LockCookie = this.termbase.TermbaseConnector.LockConcept(this.id, !this.termbase.Connection.IsRemote);
		}

		public void Unlock()
		{
			this.termbase.TermbaseConnector.UnlockConcept(this.id, this.lockInfo.LockCookie);
		}

		public int Id
		{
			get { return this.id; }
		}

		/// <summary>
		/// Setting Content does not rebuild Id, DescriptiveFields or Indexes; they keep describing
		/// the XML parsed at construction, while Update sends the new XML.
		/// </summary>
		public XmlDocument Content
		{
			get
			{
				return this.content;
			}

			set 
			{
				this.content = value;
			}
		}

		public bool IsComplete
		{
			get { return this.isComplete; }
		}

		public LockInfo LockInfo
		{
			get { return this.lockInfo; }
		}

		public EntryDescriptiveFields DescriptiveFields
		{
			get { return this.fields; }
		}

		public EntryIndexes Indexes
		{
			get { return this.indexes; }
		}

		internal Termbase Termbase
		{
			get { return this.termbase; }
		}

		/// <summary>
		/// Needs a concept child holding an integer id, or parsing throws. termbase must be set
		/// before this runs, because the field definitions and the completeness call both use it.
		/// </summary>
		private void Init(XmlDocument xmlEntry)
		{
			XmlElement xmlEntryContent = xmlEntry.DocumentElement;
			
			this.id = int.Parse(xmlEntryContent["concept"].InnerText);
			this.content = xmlEntry;
			
			//entry level descriptive fields
			this.fields = new EntryDescriptiveFields(xmlEntryContent, this.termbase.Definition.EntryFields);

			//index level
			this.indexes = new EntryIndexes(this, xmlEntryContent);
            
            //isComplete
            this.isComplete = this.termbase.TermbaseConnector.IsConceptComplete(this.id);
		}
	}
}
