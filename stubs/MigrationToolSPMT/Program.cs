// Stand-in for MigrationToolSPMT.exe, the MultiTerm 5 converter tool that Mt5Reader.ConvertMtwToXml
// starts. The real tool reads a MultiTerm 5 database and writes its MT5 export text; that tool
// cannot be had, so this one takes an input that is already MT5 export text and writes it as the
// tool's output: one tag per line, ending right after the last entry.
// Argument (as the reader passes it): "<input>,<definition .mdx>,<output text file>".
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace MigrationToolSPMT
{
	class Program
	{
		static int Main( string[] args )
		{
			// The reader passes one comma-separated argument.
			string[] files = String.Join( " ", args ).Split( ',' );
			if ( files.Length != 3 )
			{
				Console.Error.WriteLine( "usage: MigrationToolSPMT <input>,<mdx>,<output>" );
				return 1;
			}

			// Latin-1 keeps every byte as it is: the values stay in the code pages of their locales.
			Encoding bytes = Encoding.GetEncoding( 28591 );
			ArrayList lines = new ArrayList( File.ReadAllLines( files[0], bytes ) );
			if ( lines.Count == 0 || ((string)lines[0]).Trim() != "<fontGrp>" )
			{
				Console.Error.WriteLine( files[0]+" is not MultiTerm 5 export text." );
				return 2;
			}

			// The export ends right after the last entry: no blank lines after it.
			while ( ((string)lines[lines.Count-1]).Trim() == "" ) lines.RemoveAt( lines.Count-1 );

			File.WriteAllLines( files[2], (string[])lines.ToArray( typeof( string ) ), bytes );
			return 0;
		}
	}
}
