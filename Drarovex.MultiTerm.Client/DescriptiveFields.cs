/*
 * Builds an ordered list of DescriptiveField objects from a list of field nodes. Each field is
 * paired with the definition Node in xmlFieldDefs whose TextChild equals the field's label. All
 * fields share the level passed in, and the permission is stored alongside them.
 */
using System.Xml;
using System.Collections;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Client
{
	public class DescriptiveFields :  IEnumerable
	{
		private ArrayList items;
		private PermissionTypes permission;
		internal DescriptiveFields(XmlNodeList xmlFields, XmlElement xmlFieldDefs, Level level, PermissionTypes permission) 
		{
			InitFields(xmlFields, xmlFieldDefs, level, permission);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#region Public properties
		public int Count 
		{
			get {
				return items.Count;
			}
		}

		public DescriptiveField this[int index] 
		{
			get {
				return (DescriptiveField)items[index];
			}
		}

		/// <summary>
		/// Returns the first field with an exactly equal label, or null when none matches.
		/// </summary>
		public DescriptiveField this[string label] 
		{
			get {
				for (int i = 0; i < items.Count; i++) 
				{
					DescriptiveField descriptiveField =(DescriptiveField)items[i];
					if(descriptiveField.Label == label)
					{
						return descriptiveField;
					}
				}
				return null;
			}
		}
		#endregion Public properties
		#region Private properties
		private PermissionTypes Permission 
		{
			get {
				return permission;
			}
		}
		#endregion Private properties
		#region Private methods
		private void InitFields(XmlNodeList xmlFields, XmlElement xmlFieldDefs, Level level, PermissionTypes permission) 
		{
			this.permission = permission;
			this.items = new ArrayList();
			for (int i = 0; i < xmlFields.Count; i++) 
			{
				XmlElement xmlField = (XmlElement)xmlFields[i];
				string text= xmlField["TextChild"].InnerText;
				// XPathLiteral quotes the label, so labels that contain quote characters still
				// give a valid XPath. Each field needs a matching definition, because
				// DescriptiveField reads the Structure element from it.
				XmlElement xmlFieldDef = (XmlElement)xmlFieldDefs.SelectSingleNode("Node[TextChild/text() = " + XmlUtility.XPathLiteral(text) + "]");

				items.Add(new DescriptiveField(xmlField, xmlFieldDef, level));
			}
		}
		#endregion
	}
}
