/*
 * Read-only list of the descriptive fields directly under one XML element, each matched to its
 * termbase definition.
 */
using System.Xml;
using System.Collections;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for EntryDescriptiveFields.
	/// </summary>
	public class EntryDescriptiveFields : IEnumerable
	{
		private EntryDescriptiveField[] items;

		internal EntryDescriptiveFields(XmlElement xmlParent, DescriptiveFields termbaseFields)
		{
			this.Init(xmlParent, termbaseFields);
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		public int Count
		{
			get { return this.items.Length; }
		}

		public EntryDescriptiveField this[int index]
		{
			get { return this.items[index]; }
		}

		/// <summary>
		/// Only direct descripGrp children count, in document order, and none gives an empty list.
		/// Each must contain a descrip element, whose type attribute selects the definition from
		/// termbaseFields.
		/// </summary>
		private void Init(XmlElement xmlParent, DescriptiveFields termbaseFields)
		{
			XmlNodeList xmlFields = xmlParent.SelectNodes("descripGrp");
			this.items = new EntryDescriptiveField[xmlFields.Count];

			for (int i=0; i < xmlFields.Count; i++)
			{
				XmlElement xmlField = (XmlElement)xmlFields[i];
				XmlElement xmlDescrip = xmlField["descrip"];
				DescriptiveField termbaseField = termbaseFields[xmlDescrip.GetAttribute("type")];
				this.items[i] = new EntryDescriptiveField(xmlField, termbaseField);
			}
		}
	}
}
