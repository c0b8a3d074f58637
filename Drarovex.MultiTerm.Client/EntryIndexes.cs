/*
 * Read-only list of an entry's language groups, reachable by position or by termbase index label.
 */
using System.Xml;
using System.Collections;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for EntryIndexes.
	/// </summary>
	public class EntryIndexes : IEnumerable
	{
		private EntryIndex[] items;

		internal EntryIndexes(Entry entry, XmlElement xmlParent)
		{
			this.Init(entry, xmlParent);
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		public int Count
		{
			get { return this.items.Length; }
		}

		/// <summary>
		/// Throws IndexOutOfRangeException outside 0 to Count - 1.
		/// </summary>
		public EntryIndex this[int index]
		{
			get { return this.items[index]; }
		}

		/// <summary>
		/// Linear search that returns the first group whose index label matches exactly, or null if
		/// none does.
		/// </summary>
		public EntryIndex this[string label]
		{
			get
			{
				for (int i=0; i < this.items.Length; i++)
				{
					// A language group without a termbase index has no label to match.
					if (this.items[i].TermbaseIndex != null && this.items[i].TermbaseIndex.Label == label)
						return this.items[i];
				}
				return null;
			}
		}

		private void Init(Entry entry, XmlElement xmlParent)
		{
			// Only direct languageGrp children count, in document order; an entry without any
			// gives an empty list.
			XmlNodeList xmlLanguages = xmlParent.SelectNodes("languageGrp");
			this.items = new EntryIndex[xmlLanguages.Count];
			
			for (int i=0; i < xmlLanguages.Count; i++)
			{
				XmlElement xmlIndex = (XmlElement)xmlLanguages[i];
				this.items[i] = new EntryIndex(entry, xmlIndex);
			}
		}
	}
}
