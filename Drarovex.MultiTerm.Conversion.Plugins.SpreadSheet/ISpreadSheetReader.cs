/*
 * Row reader contract: the converter reads the header fields once, then calls GetNextLine until it
 * returns null.
 */
namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet
{
	public interface ISpreadSheetReader
	{
		void Reset();
		void Close();
		string[] GetHeaderFields();
		string[] GetHeaderFields(bool markDuplicates);
		string[] GetNextLine();
		string FileName
		{
			get;
		}
		int CurrentPosition
		{
			get;
		}
	}
}
