using System;
namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Indicates the level of a concept entry
	/// </summary>
	public enum Level
	{
		/// <summary>
		/// Saved as integers by DescriptiveField, so the member order is persisted.
		/// </summary>
		Entry,
		Index,
		Term,
		Field
	}
}
