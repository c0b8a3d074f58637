/*
 * Gives a termbase's name and facts read from the server. Name and FullName are local values. The
 * entry and term counts query the connector on every read, and reaching the connector activates
 * the termbase. Description, Size and CreationDate come from a single statistics XML document,
 * which is loaded on first use and then cached.
 */
using System.Xml;
using Drarovex.Interop.MtServerConnector;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for TermbaseInformation.
	/// </summary>
	public class TermbaseInformation
	{
		private string name;
		private Termbase termbase;
		private XmlDocument xmlStatistics;
		private string description;
		private string size;
		private string creationDate;

		internal TermbaseInformation(Termbase termbase, string name)
		{
			this.name = name;
			this.termbase = termbase;
		}

		public int GetTermCountPerIndex(TermbaseIndex index)
		{
			return termbase.TermbaseConnector.GetTermCount(index.Label);
		}

		// Properties

		public string Name { get { return name; } }

		public string Description { get { ReadStatistics(); return description; } }
		
		public string FullName { get { return "tb://" + termbase.Connection.Location + "/" + Name;} }
	
		public int EntryCount { get { return termbase.TermbaseConnector.GetEntryCount(); } }

		public string Size { get { ReadStatistics(); return size; } }
	
		public string CreationDate { get { ReadStatistics(); return creationDate; } }

		// Privates

		private void ReadStatistics()
		{
			// After the first successful load, the values are never read again from the server for
			// this object.
			if (xmlStatistics != null) return;

			xmlStatistics = new XmlDocument();
			xmlStatistics.XmlResolver = null;
			xmlStatistics.LoadXml(termbase.TermbaseConnector.Statistics);
			
			description = xmlStatistics.DocumentElement["description"].InnerText;
			size = xmlStatistics.DocumentElement["termbaseSize"].InnerText;
			creationDate = xmlStatistics.DocumentElement["creationDate"].InnerText;
		}

	}
}
