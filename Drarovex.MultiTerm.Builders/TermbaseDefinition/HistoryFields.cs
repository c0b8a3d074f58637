using System;
using System.Collections;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Represents the collection of history fields for a termbase
	/// </summary>
	public class HistoryFields
	{
		/// <summary>
		/// Insertion order is kept. Duplicate labels or types are allowed, and lookups return the
		/// first match.
		/// </summary>
		private ArrayList items;

		/// <summary>
		/// Constructor
		/// </summary>
		public HistoryFields()
		{
			items = new ArrayList();
		}

		/// <summary>
		/// Adds a history field to the collection
		/// </summary>
		/// <param name="label">The label of the field</param>
		/// <param name="type">The type of field field</param>
		/// <returns>The position into which the new element was inserted</returns>
		public int Add(string label, HistoryFieldTypes type)
		{
			return items.Add(new HistoryField(label, type));
		}

		/// <summary>
		/// Add a history field to the collection
		/// </summary>
		/// <param name="field">The history field</param>
		/// <returns>The position into which the new element was inserted</returns>
		public int Add(HistoryField field)
		{
			return items.Add(field);
		}

		/// <summary>
		/// Remove a field from the collection
		/// </summary>
		/// <param name="field">History field</param>
		public void Remove(HistoryField field)
		{
			// Matches by reference, since HistoryField does not override Equals. Only the first
			// occurrence is removed, and an absent field is ignored.
			items.Remove(field);
		}

		/// <summary>
		/// Remove the field at the specified index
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
			// Changing the collection while enumerating makes the enumerator throw.
			return items.GetEnumerator();
		}

		/// <summary>
		/// Gets the number of fields in the collection
		/// </summary>
		public int Count
		{
			get { return items.Count; }
		}

		/// <summary>
		/// Gets a history field by index
		/// </summary>
		public HistoryField this[int index]
		{
			get { return (HistoryField)items[index];}
		}

		/// <summary>
		/// Gets a history field by label
		/// </summary>
		public HistoryField this[string label]
		{
			get
			{
				// A linear, case-sensitive match on Label, not RenamedLabel. Returns null when
				// nothing matches.
				for(int i = 0 ; i < items.Count ; i++)
				{
					HistoryField field = (HistoryField)items[i];
					if(field.Label == label)
						return field;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets a history field by type
		/// </summary>
		public HistoryField this[HistoryFieldTypes type]
		{
			get
			{
				// Returns the first field of that type, or null when there is none.
				for(int i = 0 ; i < items.Count ; i++)
				{
					HistoryField field = (HistoryField)items[i];
					if(field.Type == type)
						return field;
				}
				return null;
			}
		}
	}
}
