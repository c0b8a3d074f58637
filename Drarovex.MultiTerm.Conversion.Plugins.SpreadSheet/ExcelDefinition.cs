/*
 * Spreadsheet definition for workbook input; it adds nothing to the base class.
 */
namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet
{
	public class ExcelDefinition : SpreadSheetDefinition
	{
		public ExcelDefinition(SpreadSheetToMtiX parent) : base(parent)
		{
		}
	}
}
