/*
 * Describes one descriptive field at a given level. The field's XML node supplies its label,
 * mandatory and multiple flags and nested fields, and its definition node supplies the type and
 * picklist values. Nested fields are built recursively through DescriptiveFields against the same
 * set of definitions.
 */
using System;
using System.Xml;

namespace Drarovex.MultiTerm.Client
{
	public class DescriptiveField
	{
		private PicklistValues picklistValues;
		private bool isMultiple;
		private bool isMandatory;
		private string label;
		private FieldTypes type;
		private Level level;
		private DescriptiveFields fields;

		internal DescriptiveField(XmlElement xmlField, XmlElement xmlFieldDef, Level level) 
		{
			Init(xmlField, xmlFieldDef, level);
		}

		#region Public properties
		public string Label 
		{
			get {
				return label;
			}
		}

		public DescriptiveFields DescriptiveFields 
		{
			get {
				return fields;
			}
		}

		public PicklistValues PicklistValues 
		{
			get {
				return picklistValues;
			}
		}


		public bool IsMandatory 
		{
			get {
				return isMandatory;
			}
		}

		public bool IsMultiple 
		{
			get {
				return isMultiple;
			}
		}

		public FieldTypes Type 
		{
			get {
				return type;
			}
		}

		public Level Level 
		{
			get {
				return level;
			}
		}
		#endregion Public properties
		#region Private methods
		private void Init(XmlElement xmlField, XmlElement xmlFieldDef, Level level) 
		{
			label = xmlField["TextChild"].InnerText;
			// Only the text 1 counts as true; anything else, including 0 or empty, gives false.
			isMandatory = xmlField["Mandatory"].InnerText == "1" ? true : false;
			isMultiple = xmlField["Multiply"].InnerText == "1" ? true : false;
			this.level = level;

			XmlElement structure = xmlFieldDef["Structure"];
			type = DataTypes.GetFieldTypeFromString(structure["Type"].InnerText);
			XmlNodeList xmlPicklistValues = structure.SelectNodes("PicklistValue");
			// PicklistValues is non-null only for picklist fields.
			picklistValues = (type != FieldTypes.Picklist) ? null : new PicklistValues(xmlPicklistValues);

			// Child Node elements whose NodeType is 1 are nested fields. They are matched against
			// the siblings of this field's definition and always get Level.Field and ReadWrite.
			// Without such children, DescriptiveFields stays null.
			XmlNodeList xmlFields = xmlField.SelectNodes("Node[NodeType/text() = '1']");
			fields = (xmlFields.Count > 0) ?  new DescriptiveFields(xmlFields, (XmlElement)xmlFieldDef.ParentNode, Level.Field, PermissionTypes.ReadWrite) : null;
		}
		#endregion Private methods
	}
}
