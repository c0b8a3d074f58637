// Stand-in for the Excel COM interop assembly (namespace Excel): Excel itself, reached through COM,
// cannot be had here. It has only the members the spreadsheet plug-in's ExcelReader calls, and hands
// the reading of .xls and .xlsx workbooks to ExcelDataReader; a workbook is read whole when it opens.
using System;
using System.Collections;
using System.IO;
using ExcelDataReader;

namespace Excel
{
	public interface Application
	{
		Workbooks Workbooks { get; }
		string Version { get; }
	}

	public class ApplicationClass : Application
	{
		private Workbooks workbooks = new Workbooks();

		public Workbooks Workbooks
		{
			get { return workbooks; }
		}

		/// <summary>
		/// The Excel version whose files ExcelDataReader reads (.xlsx came with 12).
		/// </summary>
		public string Version
		{
			get { return "12.0"; }
		}
	}

	public class Workbooks
	{
		/// <summary>
		/// Only the file name is used; the other arguments are Excel's optional ones.
		/// </summary>
		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
			object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
			object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
		{
			return new Workbook(Filename);
		}

		public Workbook _Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
			object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
			object Notify, object Converter, object AddToMru)
		{
			return new Workbook(Filename);
		}
	}

	public class Workbook
	{
		private Sheets worksheets = new Sheets();

		internal Workbook(string fileName)
		{
			using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					ArrayList rows = new ArrayList();
					while (reader.Read())
					{
						object[] row = new object[reader.FieldCount];
						for (int column = 0; column < row.Length; column++)
							row[column] = reader.GetValue(column);
						rows.Add(row);
					}
					worksheets.Add(new Worksheet(rows));
				} while (reader.NextResult());
			}
		}

		public Sheets Worksheets
		{
			get { return worksheets; }
		}

		/// <summary>
		/// Nothing is ever written back, so there are no changes to save.
		/// </summary>
		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			worksheets = new Sheets();
		}
	}

	public class Sheets
	{
		private ArrayList items = new ArrayList();

		internal void Add(Worksheet worksheet)
		{
			items.Add(worksheet);
		}

		/// <summary>
		/// Sheets are numbered from 1, as in Excel.
		/// </summary>
		public object this[object Index]
		{
			get { return items[Convert.ToInt32(Index) - 1]; }
		}
	}

	public class Worksheet
	{
		private Range usedRange;

		/// <summary>
		/// The used range is the smallest block that holds every non-empty cell.
		/// </summary>
		internal Worksheet(ArrayList rows)
		{
			int top = -1, bottom = -1, left = int.MaxValue, right = -1;
			for (int row = 0; row < rows.Count; row++)
			{
				object[] values = (object[])rows[row];
				for (int column = 0; column < values.Length; column++)
				{
					if (values[column] == null || values[column] is DBNull || values[column].ToString() == "")
						continue;
					if (top == -1)
						top = row;
					bottom = row;
					left = Math.Min(left, column);
					right = Math.Max(right, column);
				}
			}
			if (top == -1)
				top = bottom = left = right = 0;
			usedRange = new Range(rows, top, left, bottom - top + 1, right - left + 1, Range.Kind.Cells);
		}

		public Range UsedRange
		{
			get { return usedRange; }
		}
	}

	/// <summary>
	/// A block of cells of one worksheet. Rows, Columns and Cells are the same block, counted by
	/// rows, by columns or by cells.
	/// </summary>
	public class Range
	{
		internal enum Kind { Cells, Rows, Columns }

		private ArrayList rows;
		private int top, left, rowCount, columnCount;
		private Kind kind;

		internal Range(ArrayList rows, int top, int left, int rowCount, int columnCount, Kind kind)
		{
			this.rows = rows;
			this.top = top;
			this.left = left;
			this.rowCount = rowCount;
			this.columnCount = columnCount;
			this.kind = kind;
		}

		public Range Rows
		{
			get { return new Range(rows, top, left, rowCount, columnCount, Kind.Rows); }
		}

		public Range Columns
		{
			get { return new Range(rows, top, left, rowCount, columnCount, Kind.Columns); }
		}

		public Range Cells
		{
			get { return new Range(rows, top, left, rowCount, columnCount, Kind.Cells); }
		}

		public int Count
		{
			get { return kind == Kind.Rows ? rowCount : kind == Kind.Columns ? columnCount : rowCount * columnCount; }
		}

		/// <summary>
		/// The cell at RowIndex, ColumnIndex, both from 1 and relative to this range's first cell.
		/// </summary>
		public object this[object RowIndex, object ColumnIndex]
		{
			get { return new Range(rows, top + Convert.ToInt32(RowIndex) - 1, left + Convert.ToInt32(ColumnIndex) - 1, 1, 1, Kind.Cells); }
		}

		/// <summary>
		/// The value of a one-cell range as Excel keeps it: a string, a double (dates too, as OLE
		/// automation dates) or a bool; null when the cell is empty.
		/// </summary>
		public object Value2
		{
			get
			{
				object[] row = top < rows.Count ? (object[])rows[top] : new object[0];
				object value = left < row.Length ? row[left] : null;
				if (value is DateTime)
					return ((DateTime)value).ToOADate();
				if (value is DBNull || (value is string && (string)value == ""))
					return null;
				return value;
			}
		}
	}
}
