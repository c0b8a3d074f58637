/*
 * Reads one entry class from an entryClass element: its numeric id attribute, its name, and read
 * and write flags combined into a PermissionTypes value.
 */
using System.Xml;

namespace Drarovex.MultiTerm.Client
{
	public class EntryClass
	{
		private string name;
		private PermissionTypes permission;
		private int id;

		internal EntryClass(XmlElement xmlEntryClass) 
		{
			Init(xmlEntryClass);
		}

		public int Id 
		{
			get {
				return id;
			}
		}

		public string Name
		{
			get 
			{
				return name;
			}
		}

		public PermissionTypes Permission 
		{
			get 
			{
				return permission;
			}
		}
		#region Private method
		private void Init(XmlElement xmlEntryClass) 
		{
			// A missing or non-numeric id attribute makes int.Parse throw.
			id = int.Parse(xmlEntryClass.GetAttribute("id"));
			name = xmlEntryClass["name"].InnerText;
			// The flags are true only for the text 1.
			bool read = xmlEntryClass["read"].InnerText == "1" ? true : false;
			bool write = xmlEntryClass["write"].InnerText == "1" ? true : false;
			permission = DataTypes.GetPermissionType(read, write);
		}
		#endregion Private methods
	}
}
