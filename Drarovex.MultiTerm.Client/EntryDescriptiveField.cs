/*
 * One descriptive field of an entry, index or term: its descrip text plus any nested descripGrp
 * sub-fields, parsed with the sub-field definitions of its termbase field.
 */
using System.Xml;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for EntryDescriptiveField.
	/// </summary>
	public class EntryDescriptiveField
	{
		private string fieldValue;
		private DescriptiveField termbaseField;
		private EntryDescriptiveFields fields;

		internal EntryDescriptiveField(XmlElement xmlField, DescriptiveField termbaseField)
		{
			this.termbaseField = termbaseField;
			this.Init(xmlField);
		}

		public DescriptiveField TermbaseDescriptiveField
		{
			get { return this.termbaseField; }
		}

		public EntryDescriptiveFields DescriptiveFields
		{
			get { return this.fields; }
		}

		public string Value
		{
			get { return this.fieldValue; }
		}

		/// <summary>
		/// termbaseField must be non-null here, because its DescriptiveFields supply the nested
		/// definitions. Nesting recurses through EntryDescriptiveFields.
		/// </summary>
		private void Init(XmlElement xmlField)
		{
			this.fieldValue = xmlField["descrip"].InnerText;
			this.fields = new EntryDescriptiveFields(xmlField, this.termbaseField.DescriptiveFields);
		}
	}
}
