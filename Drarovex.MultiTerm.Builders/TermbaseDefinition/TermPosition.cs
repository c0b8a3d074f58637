namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Position of delimiter in string.
	/// </summary>
	public enum TermPosition : int
	{
		/// <summary>
		/// Delimiter is at the start of a string.
		/// </summary>
		Start = 0,

		/// <summary>
		/// Delimiter is at the middle of a string.
		/// </summary>
		Middle = 1,

		/// <summary>
		/// Delimiter is at the end of a string.
		/// </summary>
		End = 2
	}
}
