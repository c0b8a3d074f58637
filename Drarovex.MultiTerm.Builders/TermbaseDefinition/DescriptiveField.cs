using System;
using System.Collections;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Represents a descriptive field
	/// </summary>
	public class DescriptiveField
	{
		private ArrayList picklistValues;
		private bool isMultiple;
		private bool isMandatory;
		private string label;
		private string renamedLabel;
		private FieldTypes type;
		private Level level;
		private string locale;
		private DescriptiveFields fields;
		private string fieldValue;

		/// <summary>
		/// Constructor
		/// </summary>
		public DescriptiveField()
		{
			// Both labels start empty, and the other members take Init defaults.
			label = "";
			renamedLabel = "";
			Init();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="label">Field label</param>
		public DescriptiveField(string label)
		{
			this.label = label;
			this.renamedLabel = label;
			Init();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="field">Descriptive field</param>
		public DescriptiveField(DescriptiveField field)
		{
			// Scalar settings are copied and picklist values go into a new list, but Fields starts
			// empty. The source's picklist list must be non-null.
			label = field.label;
			renamedLabel = field.renamedLabel;
			level = field.level;
			type = field.type;
			fieldValue = field.fieldValue;
			isMandatory = field.isMandatory;
			isMultiple = field.isMultiple;
			locale = field.locale;
			fields = new DescriptiveFields();
			picklistValues = new ArrayList(field.picklistValues);
		}

		/// <summary>
		/// Save this field to a DataHelper
		/// </summary>
		/// <param name="dataHelper">DataHelper to save the field properties to</param>
		public void Save(DataHelper dataHelper)
		{
			// Level and type are stored as integer text, and the flags as "True" or "False". Child
			// fields and Value are not saved.
			dataHelper.SetProperty("label", label);
			dataHelper.SetProperty("renamedLabel", renamedLabel);
			dataHelper.SetProperty("level", ((int)level).ToString());
			dataHelper.SetProperty("type", ((int)type).ToString());
			dataHelper.SetProperty("isMandatory", isMandatory.ToString());
			dataHelper.SetProperty("isMultiple", isMultiple.ToString());
			dataHelper.SetProperty("locale", locale);

			DataHelper constraints = new DataHelper();
			foreach (string value in picklistValues)
			{
				constraints.SetProperty(null, value);
			}
			dataHelper.SetProperty("picklistValues", constraints);
		}

		/// <summary>
		/// Load this field from a DataHelper
		/// </summary>
		/// <param name="dataHelper">DataHepler to load the field properties from</param>
		public void Load(DataHelper dataHelper)
		{
			// Picklist values are appended to the current list, so a second Load duplicates them.
			// Integers are cast to the enums without a range check.
			dataHelper.GetProperty("label", ref label);
			dataHelper.GetProperty("renamedLabel", ref renamedLabel);
			int level = 0;
			dataHelper.GetProperty("level", ref level);
			this.level = (Level)level;
			int type = 0;
			dataHelper.GetProperty("type", ref type);
			this.type = (FieldTypes)type;
			dataHelper.GetProperty("isMandatory", ref isMandatory);
			dataHelper.GetProperty("isMultiple", ref isMultiple);
			dataHelper.GetProperty("locale", ref locale);

			DataHelper constraints = null;
			dataHelper.GetProperty("picklistValues", ref constraints);
			string value = null;
			foreach (string key in constraints)
			{
				constraints.GetProperty(key, ref value);
				picklistValues.Add(value);
			}
		}

		/// <summary>
		/// Gets or sets the label of this field
		/// </summary>
		public string Label
		{
			get { return label; }
			set
			{
				// Setting Label also resets RenamedLabel, so any rename must come afterwards.
				label = value;
				renamedLabel = value;
			}
		}

		/// <summary>
		/// Gets or sets the renamed label of this field
		/// </summary>
		public string RenamedLabel
		{
			get { return renamedLabel; }
			set { renamedLabel = value; }
		}

		/// <summary>
		/// Gets or sets the collection of child fields for this field
		/// </summary>
		public DescriptiveFields Fields
		{
			get { return fields; }
			set { fields = value; }
		}

		/// <summary>
		/// Gets or sets the list of picklist values for this field
		/// </summary>
		public ArrayList PicklistValues
		{
			get { return picklistValues; }
			set { picklistValues = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this field is a mandatory field
		/// </summary>
		public bool IsMandatory
		{
			get	{ return isMandatory; }
			set	{ isMandatory = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this field can have more than one value
		/// </summary>
		public bool IsMultiple
		{
			get { return isMultiple; }
			set { isMultiple = value; }
		}

		/// <summary>
		/// Gets or sets the type of this field
		/// </summary>
		public FieldTypes Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Gets or sets the level of this field
		/// </summary>
		public Level Level
		{
			get{ return level; }
			set{ level = value; }
		}

		/// <summary>
		/// Gets or sets the locale for this field
		/// </summary>
		public string Locale
		{
			get { return locale; }
			set { locale = value; }
		}

		/// <summary>
		/// Gets or sets the value of this field
		/// </summary>
		public string Value
		{
			get { return fieldValue; }
			set { fieldValue = value; }
		}

		private void Init()
		{
			// An empty value makes the entry builder skip the field until Value is set.
			level = Level.Entry;
			type = FieldTypes.Text;
			fieldValue = "";
			isMandatory = false;
			// Fields allow multiple values unless this is changed.
			isMultiple = true;
			picklistValues = new ArrayList();
			fields = new DescriptiveFields();
			locale = "";
		}
	}
}
