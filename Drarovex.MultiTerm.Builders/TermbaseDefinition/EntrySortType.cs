/*
 * Two ways entries can be ordered: by term or by entry id.
 */
namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	public enum EntrySortType
	{
		ByTerm,
		ByEntryId
	}
}
