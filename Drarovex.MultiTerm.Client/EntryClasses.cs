/*
 * Builds a fixed array of EntryClass objects from the entryClass children of the given element, in
 * document order. Callers can look entries up by id or by name.
 */
using System.Collections;
using System.Xml;

namespace Drarovex.MultiTerm.Client
{
	public class EntryClasses : IEnumerable
	{
		private EntryClass[] items;

		internal EntryClasses(XmlElement xmlEntryClasses) 
		{
			Init(xmlEntryClasses);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#region Public properties
		public int Count 
		{
			get {
				return items.Length;
			}
		}

		/// <summary>
		/// Despite the int parameter, this looks up by Id, not by position. With ids 3 and 7,
		/// this[7] returns the second item and this[1] returns null.
		/// </summary>
		public EntryClass this[int entryClassId] 
		{
			get {
				for (int i = 0; i < items.Length; i++) 
				{
					if(items[i].Id == entryClassId)
					{
						return items[i];
					}
				}
				return null;
			}
		}

		public EntryClass this[string name] 
		{
			get 
			{
				for (int i = 0; i < items.Length; i++) 
				{
					if(items[i].Name == name)
					{
						return items[i];
					}
				}
				return null;
			}
		}
		#endregion Public properties
		#region Private method
		private void Init(XmlElement xmlEntryClasses) 
		{
			XmlNodeList xmlEntryClassList = xmlEntryClasses.SelectNodes("entryClass");
			items = new EntryClass[xmlEntryClassList.Count];
			for (int i = 0; i < xmlEntryClassList.Count; i++) 
			{
				XmlElement xmlEntryClass = (XmlElement)xmlEntryClassList[i];
				items[i] = new EntryClass(xmlEntryClass);
			}
		}
		#endregion Private methods
	}
}
