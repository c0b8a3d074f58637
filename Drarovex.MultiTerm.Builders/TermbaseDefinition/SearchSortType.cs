namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Sorting type.
	/// </summary>
	public enum SearchSortType : int
	{
		/// <summary>
		/// Doesn't neet to sort at all.
		/// </summary>
		None = 0,

		/// <summary>
		/// Sort by term.
		/// </summary>
		ByTerm = 1,

		/// <summary>
		/// Sort by score.
		/// </summary>
		ByScore = 2,

		/// <summary>
		/// Sort by termbase name.
		/// </summary>
		ByTermbaseName = 3
	}
}
