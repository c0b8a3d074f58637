using System;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Represents a termbase index
	/// </summary>
	public class Index
	{
		private string label;
		private string renamedLabel;
		private string locale;
		/// <summary>
		/// Fields and Terms start null in every constructor. The entry builder needs Terms, and
		/// CreateFromEntryBuilder needs both.
		/// </summary>
		private DescriptiveFields fields;
		private Terms terms;

		/// <summary>
		/// Constructor
		/// </summary>
		public Index()
		{
			label = "";
			renamedLabel = "";
			locale = "";
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="index">Termbase index</param>
		public Index(Index index)
		{
			// Copies the labels and locale only. Fields and Terms stay null.
			label = index.label;
			renamedLabel = index.renamedLabel;
			locale = index.locale;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="label">The label of this index</param>
		/// <param name="locale">The locale of this index</param>
		public Index(string label, string locale)
		{
			this.label = label;
			this.renamedLabel = label;
			this.locale = locale;
		}

		/// <summary>
		/// Save this index to a DataHelper
		/// </summary>
		/// <param name="dataHelper">DataHelper to save the index properties to</param>
		public void Save(DataHelper dataHelper)
		{
			// Fields and Terms are not saved.
			dataHelper.SetProperty("label", label);
			dataHelper.SetProperty("renamedLabel", renamedLabel);
			dataHelper.SetProperty("locale", locale);
		}

		/// <summary>
		/// Load this index from a DataHelper
		/// </summary>
		/// <param name="dataHelper">DataHepler to load the index properties from</param>
		public void Load(DataHelper dataHelper)
		{
			// Only the three strings are overwritten. Fields and Terms keep their current values.
			dataHelper.GetProperty("label", ref label);
			dataHelper.GetProperty("renamedLabel", ref renamedLabel);
			dataHelper.GetProperty("locale", ref locale);
		}

		/// <value>
		/// Gets or sets the label of this index
		/// </value>
		public string Label
		{
			get { return label; }
			set
			{
				// Setting Label also resets RenamedLabel.
				label = value;
				renamedLabel = value;
			}
		}

		/// <value>
		/// Gets or sets the renamed label of this index
		/// </value>
		public string RenamedLabel
		{
			get { return renamedLabel; }
			set { renamedLabel = value; }
		}

		/// <value>
		/// Gets or sets the locale of this index
		/// </value>
		public string Locale
		{
			get { return locale; }
			set { locale = value; }
		}

		/// <value>
		/// Gets or sets the collection of fields for this index
		/// </value>
		public DescriptiveFields Fields 
		{
			get { return fields; }
			set { fields = value;}
		}

		/// <value>
		/// Gets or sets the collection of terms for this index
		/// </value> 
		public Terms Terms
		{
			get { return terms; }
			set { terms = value; }
		}
	}
}
