using System;
using System.Collections;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Represents a collection of termbase indexes
	/// </summary>
	public class Indexes
	{
		/// <summary>
		/// Insertion order is kept and duplicate labels are allowed. Label lookup returns the first
		/// match.
		/// </summary>
		private ArrayList items;

		/// <summary>
		/// Constructor
		/// </summary>
		public Indexes()
		{
			items = new ArrayList();
		}

		/// <summary>
		/// Adds a index to the collection
		/// </summary>
		/// <param name="label">The label of the index</param>
		/// <param name="locale">The locale of the index</param>
		/// <returns>The position into which the new element was inserted</returns>
		public int Add(string label, string locale)
		{
			// The new index has null Fields and Terms until they are assigned.
			return items.Add(new Index(label, locale));
		}

		/// <summary>
		/// Add a index to the collection
		/// </summary>
		/// <param name="index">The index</param>
		/// <returns>The position into which the new element was inserted</returns>
		public int Add(Index index)
		{
			return items.Add(index);
		}

		/// <summary>
		/// Remove a index from the collection
		/// </summary>
		/// <param name="index">Index</param>
		public void Remove(Index index)
		{
			// Matches by reference, since Index does not override Equals. Only the first
			// occurrence is removed.
			items.Remove(index);
		}

		/// <summary>
		/// Remove the index at the specified index
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove</param>
		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		/// <summary>
		/// Gets an enumerator for the collection
		/// </summary>
		/// <returns>An IEnumerator for the entire collection</returns>
		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		/// <summary>
		/// Gets the number of indexes in the collection
		/// </summary>
		public int Count
		{
			get { return items.Count; }
		}

		/// <summary>
		/// Gets a index by index
		/// </summary>
		public Index this[int index]
		{
			get { return (Index)items[index]; }
		}

		/// <summary>
		/// Gets a index by label
		/// </summary>
		public Index this[string label]
		{
			get
			{
				// A linear, case-sensitive match on Label, not RenamedLabel. Returns null when
				// nothing matches.
				for(int i = 0 ; i < items.Count ; i++)
				{
					Index index = (Index)items[i];
					if(index.Label == label)
						return index;
				}
				return null;
			}
		}
	}
}
