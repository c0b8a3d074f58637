/*
 * Holds the inner text of each picklist value node as a string array, in node order. The array
 * cannot be changed after construction.
 */
using System.Xml;
using System.Collections;

namespace Drarovex.MultiTerm.Client
{
	public class PicklistValues  : IEnumerable 
	{
		private string[] items = null;

		internal PicklistValues(XmlNodeList xmlPicklistValues) 
		{
			Init(xmlPicklistValues);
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
		/// Positional access; an out-of-range index throws as it does for any array.
		/// </summary>
		public string this[int index] 
		{
			get {
				return items[index];
			}
		}
		#endregion Public properties

		#region Private methods
		private void Init(XmlNodeList xmlValues) 
		{
			items = new string[xmlValues.Count];
			for (int i = 0; i < xmlValues.Count; i++)
			{
				items[i] = xmlValues[i].InnerText;
			}
		}
		#endregion Private methods
	}
}
