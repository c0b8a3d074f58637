namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for SearchSort.
	/// </summary>
	public class SearchSort
	{
		/// <summary>
		/// HitTerms and TermbaseSorter read this same instance.
		/// </summary>
		public SearchSortType Type;
		public SortDirection Direction;
		
		internal SearchSort(SearchSortType type, SortDirection direction)
		{
			Type = type;
			Direction = direction;
		}
	}
}
