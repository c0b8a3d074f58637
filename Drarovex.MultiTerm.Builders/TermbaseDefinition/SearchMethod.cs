namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Searching method.
	/// </summary>
	public enum SearchMethod : int
	{
		/// <summary>
		/// Searching will end when finding the first match term. This is the default method.
		/// </summary>
		Sequential = 0,

		/// <summary>
		/// Searching will end when finding the first match term for each language. This is more time-consuming.
		/// </summary>
		Parallel = 1
	}
}
