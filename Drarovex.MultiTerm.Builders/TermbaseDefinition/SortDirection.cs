namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Direction of sorting.
	/// </summary>
	public enum SortDirection : int
	{
		/// <summary>
		/// Sort from smallest to largest.
		/// </summary>
		Ascedent = 0,

		/// <summary>
		/// Sort from largest to smallest.
		/// </summary>
		Descedent = 1
	}
}
