/*
 * Read-only list of the terms in one language group, in the order of its direct termGrp children.
 */
using System.Xml;
using System.Collections;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for Terms.
	/// </summary>
	public class Terms : IEnumerable
	{
		private Term[] items = null;

		internal Terms(EntryIndex index, XmlElement xmlParent)
		{
			this.Init(index, xmlParent);
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		public int Count
		{
			get { return this.items.Length; }
		}

		public Term this[int index]
		{
			get { return this.items[index]; }
		}

		/// <summary>
		/// A group without termGrp children gives an empty list, so Count is 0 and enumeration
		/// yields nothing.
		/// </summary>
		private void Init(EntryIndex index, XmlElement xmlParent)
		{
			XmlNodeList xmlTerms = xmlParent.SelectNodes("termGrp");
			this.items = new Term[xmlTerms.Count];
			
			for (int i=0; i < xmlTerms.Count; i++)
			{
				XmlElement xmlTerm = (XmlElement)xmlTerms[i];
				this.items[i] = new Term(index, xmlTerm);
			}
		}
	}
}
