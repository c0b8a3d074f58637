using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Represents a terminology term
	/// </summary>
	public class Term
	{
		private string termValue;
		/// <summary>
		/// Null in every constructor. CreateFromEntryBuilder enumerates the first term's Fields, so
		/// that term's Fields must be set.
		/// </summary>
		private DescriptiveFields fields;

		/// <summary>
		/// Constructor
		/// </summary>
		public Term()
		{
			// An empty value makes the entry builder skip this term.
			termValue = "";
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="termValue">Term value</param>
		public Term(string termValue)
		{
			this.termValue = termValue;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="term">Term</param>
		public Term(Term term)
		{
			// Copies the value only. Fields stays null.
			termValue = term.termValue;
		}

		/// <value>
		/// Gets or sets the value this term
		/// </value>
		public string Value
		{
			get { return termValue; }
			set	{ termValue = value; }
		}

		/// <value>
		/// Gets or sets the collection of fields for this term
		/// </value>
		public DescriptiveFields Fields
		{
			get { return fields; }
			set { fields = value; }
		}
	}
}
