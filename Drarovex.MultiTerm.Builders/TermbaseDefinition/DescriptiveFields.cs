using System.Collections;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Represents a collection of DescriptiveField's
	/// </summary>
	public class DescriptiveFields
	{
		/// <summary>
		/// Insertion order is kept and duplicate labels are allowed. Label lookup returns the first
		/// match.
		/// </summary>
		private ArrayList items;
		/// <summary>
		/// Add and Remove never maintain this. It changes only through ParentField.
		/// </summary>
		private DescriptiveField parentField = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public DescriptiveFields()
		{
			items = new ArrayList();
		}

		/// <summary>
		/// Add a field to the collection
		/// </summary>
		/// <param name="label">Title of the field</param>
		/// <returns>The position into which the new element was inserted</returns>
		public int Add(string label)
		{
			// The new field takes the DescriptiveField defaults: Entry level and Text type.
			return items.Add(new DescriptiveField(label));
		}

		/// <summary>
		/// Add a field to the collection
		/// </summary>
		/// <param name="field">Descriptive field</param>
		/// <returns>The position into which the new element was inserted</returns>
		public int Add(DescriptiveField field)
		{
			return items.Add(field);
		}

		/// <summary>
		/// Remove a field from the collection
		/// </summary>
		/// <param name="field">Descriptive field</param>
		public void Remove(DescriptiveField field)
		{
			// Matches by reference, since DescriptiveField does not override Equals. Only the
			// first occurrence is removed, and an absent field is ignored.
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
		/// Gets a DescriptiveField by index
		/// </summary>
		public DescriptiveField this[int index]
		{
			get { return (DescriptiveField)items[index];}
		}

		/// <summary>
		/// Gets a DescriptiveField by label
		/// </summary>
		public DescriptiveField this[string label]
		{
			get
			{
				// A linear, case-sensitive match on Label, not RenamedLabel. Returns null when
				// nothing matches.
				for(int i = 0 ; i < items.Count ; i++)
				{
					DescriptiveField field = (DescriptiveField)items[i];
					if(field.Label == label)
						return field;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the parent field for this collection
		/// </summary>
		public DescriptiveField ParentField
		{
			get { return parentField; }
			set { parentField = value; }
		}
	}
}
