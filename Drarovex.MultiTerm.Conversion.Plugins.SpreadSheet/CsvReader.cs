using System;
using System.IO;
using System.Collections;

namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet
{
	/// <summary>
	/// Reads data from CSV files line by line.
	/// </summary>
	public class CsvReader : ISpreadSheetReader
	{
		private StreamReader reader;
		private string fileName;
		private char[] separator;
		private int columnCount;
		private bool consecutiveAsOne;

		/// <summary>
		/// Initializes a new instance of the CsvReader class.
		/// </summary>
		/// <param name="fileName">The path of the file to open for reading.</param>
		public CsvReader(string fileName)
		{
			this.fileName = fileName;
			// The file is opened at once, so the constructor throws if it cannot be opened.
			reader = new StreamReader(fileName);
		}

		/// <summary>
		/// Closes the file.
		/// </summary>
		public void Close()
		{
			reader.Close();
		}

		/// <summary>
		/// Returns the header fields. 
		/// </summary>
		/// <returns>Returns the header fields. If there is an empty value in the first line, a suffix is added automatically.</returns>
		public string[] GetHeaderFields()
		{
			return GetHeaderFields (true);
		}
		/// <summary>
		/// Returns the header fields. 
		/// </summary>
		/// <param name="markDuplicates">If true, identical header fields are marked.
		/// If false, returns the header fields as set in the source file.</param>
		/// <returns></returns>
		public string[] GetHeaderFields (bool markDuplicates)  
		{
			// Reopening makes the header always come from the first line, however far reading had
			// got.
			Reset();
			string[] fields = GetNextLine();

			if (markDuplicates)
			{
				Drarovex.MultiTerm.Builders.TermbaseDefinition.Builder.MakeDuplicateMarks (fields);
			}
			return fields;
		}

		/// <summary>
		/// Returns the next line as string[].
		/// </summary>
		/// <returns></returns>
		public string[] GetNextLine()
		{			
			string line = reader.ReadLine();
			
			// aldready eof ?
			if (line == null)
				return null;
			
			// A line yields at most columnCount fields, and the last one keeps the rest of the
			// line. With ',' and 3, "a,b,c,d" gives "a", "b", "c,d". A ColumnCount of 0 yields an
			// empty array for every line. Consecutive separators are dropped before the count, so
			// "a,,b,c,d" gives the same.
			string[] values = line.Split(separator, columnCount, consecutiveAsOne ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);

			// process consecutive separators as one?
			if (consecutiveAsOne)
				values = RemoveEmptyFields(values);

			return values;
		}

	

		/// <summary>
		/// Resets the stream position to the beginning of the underlying Stream.
		/// </summary>
		public void Reset()
		{
			reader.Close();
			// The file is reopened instead of sought, because StreamReader buffers ahead of the
			// stream position.
			reader = new StreamReader(fileName);
		}

	

		/// <summary>
		/// Gets or sets an array of characters that delimit the substrings.
		/// </summary>
		public char[] Separator
		{
			get { return separator; }
			set { separator = value; }
		}

		/// <summary>
		/// Gets or sets the maximum number of fields each line can have.
		/// </summary>
		public int ColumnCount
		{
			get { return columnCount; }
			set { columnCount = value; }
		}

		/// <summary>
		/// The filename.
		/// </summary>
		public string FileName
		{
			get { return fileName; }
		}

	

		/// <summary>
		/// Gets or sets a value indicating whether Separator should be 
		/// considered as one if it occurs more than one time together.
		/// </summary>
		public bool ConsecutiveAsOne
		{
			get { return consecutiveAsOne; }
			set { consecutiveAsOne = value; }
		}

		/// <summary>
		/// Gets the current position in percent with respect to the whole file.
		/// </summary>
		public int CurrentPosition
		{
			get
			{
				// position 0-type dependents on chars / unicode
				return (int)((double)reader.BaseStream.Position*100/reader.BaseStream.Length);
			}
		}




		/// <summary>
		/// removes empty fields from an array. Only used if the file is considered to 
		/// have empty fiels between each field.
		/// </summary>
		/// <param name="fields">Fields to remove the empty fields from.</param>
		/// <returns>String array without empty fields.</returns>
		private string[] RemoveEmptyFields (string[] fields)
		{
			ArrayList list = new ArrayList();
			for (int i = 0; i < fields.Length; i++)
			{
				if (fields[i] != "")
				{
					list.Add (fields[i]);
				}
			}
			return (string[])list.ToArray(Type.GetType("System.String"));
		}
		
	}
}
