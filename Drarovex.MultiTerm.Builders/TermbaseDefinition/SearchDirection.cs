/*
 * Two directions a search can move: down or up.
 */
namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	public enum SearchDirection
	{
		Down,
		Up
	}
}
