namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Search type of matching terms.
	/// </summary>
	public enum SearchType : int
	{
		/// <summary>
		/// Exact match.
		/// </summary>
		Exact = 0,

		/// <summary>
		/// Normal match.
		/// </summary>
		Normal = 1, 

		/// <summary>
		/// Fuzzy match.
		/// </summary>
		Fuzzy  = 2,

		/// <summary>
		/// Incomplete match.
		/// </summary>
		Incomplete = 3,

		/// <summary>
		/// Homonyms match.
		/// </summary>
		Homonyms = 4
	}
}
