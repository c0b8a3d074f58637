using System;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Represents a history field
	/// </summary>
	public class HistoryField
	{
		/// <summary>
		/// Label identifies the field, and RenamedLabel holds the name shown separately.
		/// </summary>
		private string label;
		private string renamedLabel;
		private HistoryFieldTypes type;

		/// <summary>
		/// Constructor
		/// </summary>
		public HistoryField()
		{
			label = "";
			renamedLabel = "";
			// A new field defaults to CreationDate.
			type = HistoryFieldTypes.CreationDate;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="field">Field to copy</param>
		public HistoryField(HistoryField field)
		{
			label = field.label;
			renamedLabel = field.renamedLabel;
			type = field.type;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="label">The label of this field</param>
		/// <param name="type">The type of this field</param>
		public HistoryField(string label, HistoryFieldTypes type)
		{
			this.label = label;
			// Both labels start equal, and RenamedLabel can change later on its own.
			this.renamedLabel = label;
			this.type = type;
		}

		/// <summary>
		/// Save this field to a DataHelper
		/// </summary>
		/// <param name="dataHelper">DataHelper to save the field properties to</param>
		public void Save(DataHelper dataHelper)
		{
			dataHelper.SetProperty("label", label);
			dataHelper.SetProperty("renamedLabel", renamedLabel);
			// Stored as integer text: CreationDate 0, CreationUser 1, ModificationDate 2,
			// ModificationUser 3.
			dataHelper.SetProperty("type", ((int)type).ToString());
		}

		/// <summary>
		/// Load this field from a DataHelper
		/// </summary>
		/// <param name="dataHelper">DataHepler to load the field properties from</param>
		public void Load(DataHelper dataHelper)
		{
			dataHelper.GetProperty("label", ref label);
			dataHelper.GetProperty("renamedLabel", ref renamedLabel);
			int type = 0;
			dataHelper.GetProperty("type", ref type);
			// The integer is cast without a range check.
			this.type = (HistoryFieldTypes)type;
		}

		/// <summary>
		/// Sets the type of this field based on its string representation
		/// </summary>
		/// <param name="type">String representation of the history field type</param>
		public void SetTypeFromString(string type)
		{
			// Four case-sensitive codes, e.g. "CrU" gives CreationUser. Any other string,
			// including null, leaves the type unchanged.
			switch (type)
			{
				case "CrU":
					this.type = HistoryFieldTypes.CreationUser;
					break;
				case "CrD":
					this.type = HistoryFieldTypes.CreationDate;
					break;
				case "ChU":
					this.type = HistoryFieldTypes.ModificationUser;
					break;
				case "ChD":
					this.type = HistoryFieldTypes.ModificationDate;
					break;
				default:
					break;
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
				// Setting Label also resets RenamedLabel.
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
		/// Gets or sets the type of this field
		/// </summary>
		public HistoryFieldTypes Type
		{
			get { return type; }
			set { type = value; }
		}
	}
}
