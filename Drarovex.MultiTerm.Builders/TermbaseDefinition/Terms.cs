using System.Collections;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Represents a collection of terms
	/// </summary>
	public class Terms
	{
		private ArrayList items;
		/// <summary>
		/// Separate from each Term's own Fields. The entry builder reads the per-term Fields.
		/// </summary>
		private DescriptiveFields fields;

		/// <summary>
		/// Constructor
		/// </summary>
		public Terms()
		{
			items = new ArrayList();
		}

		/// <summary>
		/// Add a term to the collection
		/// </summary>
		/// <param name="value">Term value</param>
		/// <returns>The position into which the new element was inserted</returns>
		public int Add(string value)
		{
			// The new term's Fields is null until it is assigned.
			return items.Add(new Term(value));
		}

		/// <summary>
		/// Add a term to the collecion
		/// </summary>
		/// <param name="term">Term</param>
		/// <returns>The position into which the new element was inserted</returns>
		public int Add(Term term)
		{
			return items.Add(term);
		}

		/// <summary>
		/// Remove a term from the collection
		/// </summary>
		/// <param name="term">Term</param>
		public void Remove(Term term)
		{
			// Matches by reference, since Term does not override Equals. Only the first occurrence
			// is removed.
			items.Remove(term);
		}

		/// <summary>
		/// Remove the term at the specified index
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
		/// Gets the number of terms in the collection
		/// </summary>
		public int Count
		{
			get { return items.Count; }
		}

		/// <summary>
		/// Gets a term by index
		/// </summary>
		public Term this[int index]
		{
			// Index 0 is read by the definition builder, so the collection must hold at least one
			// term.
			get { return (Term)items[index];}
		}

		/// <value>
		/// Gets or sets the collection of fields for this collection of terms
		/// </value>
		public DescriptiveFields Fields
		{
			get { return fields; }
			set	{ fields = value; }
		}
	}
}
