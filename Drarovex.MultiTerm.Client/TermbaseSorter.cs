/*
 * Orders Termbase objects by name, ascending or descending according to the SearchSort given at
 * construction. Search uses it to order its termbase list when sorting by termbase name.
 */
using System;
using System.Collections;

namespace Drarovex.MultiTerm.Client
{

	/// <summary>
	/// Summary description for TermbaseSorter.
	/// </summary>
	internal class TermbaseSorter : IComparer
	{
		private SearchSort sort;

		internal TermbaseSorter(SearchSort sort)
		{
			this.sort = sort;
		}
 
		public int Compare(object termbase1, object termbase2)
		{
			string termbase1Name = ((Termbase) termbase1).Information.Name;
			string termbase2Name = ((Termbase) termbase2).Information.Name;
			
			// Descending just swaps the operands.
			if (sort.Direction == SortDirection.Ascedent)
				return termbase1Name.CompareTo(termbase2Name);
			else
				return termbase2Name.CompareTo(termbase1Name);
		}
	}
}
