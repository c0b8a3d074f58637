/*
 * One term of a language group: the text of its term element and its term-level fields.
 */
using System.Xml;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for Term.
	/// </summary>
	public class Term
	{
		private string termValue;
		private EntryDescriptiveFields fields;
		private EntryIndex index;

		internal Term(EntryIndex index, XmlElement xmlTerm)
		{
			this.index = index;
			this.Init(xmlTerm);
		}

		public string Value
		{
			get { return this.termValue; }
		}

		public EntryDescriptiveFields DescriptiveFields
		{
			get { return this.fields; }
		}

		/// <summary>
		/// index must be set before this runs, because the term field definitions come from its
		/// entry's termbase.
		/// </summary>
		private void Init(XmlElement xmlTerm)
		{
			XmlElement xmlTermValue = xmlTerm["term"];
			this.termValue = xmlTermValue.InnerText;
			this.fields = new EntryDescriptiveFields(xmlTerm, index.Entry.Termbase.Definition.TermFields);
		}
	}
}
