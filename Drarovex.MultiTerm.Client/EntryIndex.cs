/*
 * One language group of an entry: the termbase index it belongs to, its index-level fields and its
 * terms.
 */
using System.Xml;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for EntryIndex.
	/// </summary>
	public class EntryIndex
	{
		private Terms terms;
		private EntryDescriptiveFields fields;
		private TermbaseIndex termbaseIndex;
		private Entry entry;

		internal EntryIndex(Entry entry, XmlElement xmlIndex)
		{
			this.entry = entry;
			this.Init(xmlIndex);
		}

		public Terms Terms
		{
			get { return this.terms; }
		}

		public TermbaseIndex TermbaseIndex
		{
			get { return this.termbaseIndex; }
		}

		public EntryDescriptiveFields DescriptiveFields
		{
			get { return this.fields; }
		}

		internal Entry Entry
		{
			get { return this.entry; }
		}

		/// <summary>
		/// The type attribute of the language child is looked up by label among the termbase
		/// indexes; an unknown label leaves TermbaseIndex null. entry must be set before this runs.
		/// </summary>
		private void Init(XmlElement xmlIndex)
		{
			XmlElement xmlLanguage = xmlIndex["language"];
			this.termbaseIndex = entry.Termbase.Definition.Indexes[xmlLanguage.GetAttribute("type")];
			this.fields = new EntryDescriptiveFields(xmlIndex, entry.Termbase.Definition.IndexFields);
			this.terms = new Terms(this, xmlIndex);
		}
	}
}
