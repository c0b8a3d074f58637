using System;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using Excel;
using System.Collections;
using System.Globalization;


namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet
{
	/// <summary>
	/// Reads data from Excel files line by line.
	/// </summary>
	public class ExcelReader : ISpreadSheetReader
	{
		private Workbook workbook;
		private Excel.Range usedRange;
		private string fileName;
		private int rowIndex;
		private int columnCount;
		private Excel.Application excelApp;

		/// <summary>
		/// Initializes a new instance of the ExcelReader class.
		/// </summary>
		/// <param name="fileName">The path of the file to open for reading.</param>
		public ExcelReader(string fileName)
		{
			this.fileName = fileName;
			// -1 means the width is unknown. Until GetHeaderFields sets it, a row is read only up
			// to its first empty cell.
			columnCount = -1;
			InitReader();
		}

		/// <summary>
		/// Closes the file.
		/// </summary>
		public void Close()
		{
			// The workbook is closed without saving. Each COM reference is released so the
			// application instance is not kept alive.
			workbook.Close(false, Missing.Value, Missing.Value);
			if (Marshal.IsComObject(usedRange)) Marshal.ReleaseComObject(usedRange);
			if (Marshal.IsComObject(workbook)) Marshal.ReleaseComObject(workbook);
			// Release, otherwise the next call of our own function will have troubles...
			if (Marshal.IsComObject(excelApp)) Marshal.ReleaseComObject(excelApp);
		}

		/// <summary>
		/// Returns the header fields. 
		/// </summary>
		/// <returns>Returns the header fields. If there is an empty value in the first line, a suffix is added automatically.</returns>
		public string[] GetHeaderFields()
		{
			return GetHeaderFields(true);
		}

		/// <summary>
		/// Returns the header fields. 
		/// </summary>
		/// <param name="markDuplicates">If true, identical header fields are marked.
		/// If false, returns the header fields as set in the source file.</param>
		/// <returns></returns>
		public string[] GetHeaderFields (bool markDuplicates)  
		{
			Reset();
			string[] fields = GetNextLine();

			if (markDuplicates)
			{
				Drarovex.MultiTerm.Builders.TermbaseDefinition.Builder.MakeDuplicateMarks (fields);
			}

			// header line specifies the amount of columns...
			columnCount = fields.Length;
			return fields;
		}
	

		/// <summary>
		/// Returns the next line as string[].
		/// </summary>
		/// <returns></returns>
		public string[] GetNextLine()
		{
			//end of file
			Excel.Range range = usedRange.Rows;			
			int count = range.Count;
			if (Marshal.IsComObject(range)) Marshal.ReleaseComObject(range);			
			// rowIndex is 1-based within the used range, so it passes the last row at count+1.
			if (rowIndex == count+1 ) 
				return null;
			
			// distinguish between calling by ConversionPlugin or from GUI
			// GUI calls GetHeaderFields, whcih sets columnCount in order to loop over all fields even if there are empty (leaving out last ones)
			range = usedRange.Columns;
			ArrayList values = new ArrayList();
			
			int rangeColumnCount = columnCount != -1 ? columnCount : range.Count;
			if (Marshal.IsComObject(range)) Marshal.ReleaseComObject(range);
			
			
			for (int i = 1 ; i <= rangeColumnCount ; i++) 
			{
				Excel.Range cells = usedRange.Cells;
				// Cell indexes are relative to the used range: if the data starts at C3, [1,1] is
				// C3.
				Excel.Range cell = (Excel.Range)cells[rowIndex, i];
				string term = null;

				if (cell.Value2 != null)
					term = cell.Value2.ToString(); 
				else
					term = "" ; 
				if (Marshal.IsComObject(cell)) Marshal.ReleaseComObject(cell);
				if (Marshal.IsComObject(cells)) Marshal.ReleaseComObject(cells);
				
				// if no header info is available (value2 not initialised) break. 
				if (columnCount == -1 && term == "")
					break;
				
				values.Add(term);
			}
			rowIndex++;
			// can only return string[] if not dimensified...(ArrayList does not...)
			return (string[])values.ToArray(typeof(string));
		}

		/// <summary>
		/// Resets the sheet pointer.
		/// </summary>
		public void Reset()
		{
			// This only rewinds the row pointer; the workbook stays open.
			rowIndex = 1;
		}

		/// <summary>
		/// The filename.
		/// </summary>
		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// Gets the current position in percent with respect to the whole file.
		/// </summary>
		public int CurrentPosition
		{
			get
			{
				// After 50 of 200 rows, rowIndex is 51 and this gives 25.
				Excel.Range rows = usedRange.Rows;
				int count = rows.Count;
				if (Marshal.IsComObject(rows)) Marshal.ReleaseComObject(rows);
				return (int)((double)(rowIndex-1)*100/count);
			}
		}

		/// <summary>
		/// Initializes a new reader.
		/// </summary>
		private void InitReader()
		{
			// object's not required by excel
			Object missing = Missing.Value;
			excelApp = null;
				
			try 
			{
				// problem in german OS....
				Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");

				// first approach - get an excel instance.
				excelApp = new Excel.ApplicationClass();
			}
			catch (Exception ) 
			{
				// exception caught - could not get an instance
			}

			try
			{								
				Workbooks wbs = excelApp.Workbooks;

				// Version 10 and later are called through Open with 15 arguments, older ones
				// through _Open with 13.
				if (IsVersion10OrHigher (excelApp))
					workbook = wbs.Open(fileName,missing, missing, missing,missing, missing, missing, missing, missing, missing, missing, missing, missing, missing,missing);
				else
					workbook = wbs._Open(fileName,missing, missing, missing,missing, missing, missing, missing, missing, missing, missing, missing, missing);
				if (Marshal.IsComObject(wbs)) Marshal.ReleaseComObject(wbs);
				Sheets sheets = workbook.Worksheets;
				// Only the first worksheet is read.
				Excel.Worksheet wks = (Excel.Worksheet)sheets[1];
				usedRange = wks.UsedRange;
				if (Marshal.IsComObject(wks)) Marshal.ReleaseComObject(wks);
				if (Marshal.IsComObject(sheets)) Marshal.ReleaseComObject(sheets);
			}
			catch (Exception ) 
			{}
			
			if (usedRange == null) 
			{
				// exception caught - could not get an instance
				throw new Exception("Excel can not be started.");
			}

			
		}

		private bool IsVersion10OrHigher(Excel.Application application)
		{
			return GetVersion(application) >= 10;
		}

		private int GetVersion (Excel.Application application)
		{
			// The fraction is truncated: "9.0" gives 9.
			return (int)float.Parse(application.Version);
		}
           


		    

	}
}
