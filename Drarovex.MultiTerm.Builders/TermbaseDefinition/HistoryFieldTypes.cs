/*
 * The four kinds of history field, covering creation and modification.
 */
namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	public enum HistoryFieldTypes
	{	
		CreationDate,
		CreationUser,
		ModificationDate,
		ModificationUser
	}

}
