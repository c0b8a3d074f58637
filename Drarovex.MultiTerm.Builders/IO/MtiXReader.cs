/*
 * Declares a reader type whose constructor takes a file name and stores nothing.
 */
namespace Drarovex.MultiTerm.Builders.IO
{
	public class MtiXReader
	{
		public MtiXReader(string fileName)
		{

		}
	}
}
