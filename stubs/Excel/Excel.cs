// Stand-in for the Excel interop assembly (Microsoft.Office.Interop.Excel), written from the program's callers
// (ImportToExcel.cs). Excel itself is not driven: Workbooks.Open reads the workbook file (.xls or .xlsx) with
// ExcelDataReader, and the worksheet's cells hold the file's values. Nothing is ever written back.
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }

    /// <summary>Excel's application members (the interop's _Application interface).</summary>
    public abstract class _Application
    {
        protected _Application()
        {
            Workbooks = new Workbooks();
        }

        public Workbooks Workbooks { get; private set; }

        public Application Application { get { return (Application)this; } }

        public void Quit() { }
    }

    public class Application : _Application { }

    public class Workbooks
    {
        private readonly List<Workbook> _open = new List<Workbook>();

        /// <summary>Reads the workbook at Filename; the other arguments are Excel's and are not used.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            Workbook book = Workbook.Read(Filename);
            _open.Add(book);
            return book;
        }

        public void Close()
        {
            _open.Clear();
        }
    }

    public class Workbook
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        /// <summary>The first visible sheet of the file.</summary>
        public Worksheet ActiveSheet { get; private set; }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null) { }

        internal static Workbook Read(string path)
        {
            Workbook book = new Workbook();
            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    int columns = 0;
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int i = 0; i < reader.FieldCount; i++) row[i] = reader.GetValue(i);
                        columns = Math.Max(columns, row.Length);
                        rows.Add(row);
                    }
                    Worksheet sheet = new Worksheet(reader.Name, rows, columns);
                    book._sheets.Add(sheet);
                    if (book.ActiveSheet == null && reader.VisibleState == "visible") book.ActiveSheet = sheet;
                } while (reader.NextResult());
            }
            if (book.ActiveSheet == null && book._sheets.Count > 0) book.ActiveSheet = book._sheets[0];
            return book;
        }
    }

    public class Worksheet
    {
        private readonly List<object[]> _rows;

        internal Worksheet(string name, List<object[]> rows, int columns)
        {
            Name = name;
            _rows = rows;
            ColumnCount = columns;
            Cells = new Range(this, 1, 1, rows.Count, columns);
        }

        public string Name { get; private set; }

        internal int ColumnCount { get; private set; }

        internal int RowCount { get { return _rows.Count; } }

        /// <summary>All cells; Cells[row, column] (1-based) is one cell.</summary>
        public Range Cells { get; private set; }

        /// <summary>The cells from A1 to the last row and column that hold data.</summary>
        public Range UsedRange { get { return Cells; } }

        /// <summary>A cell by its address ("B3").</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            int row, column;
            Range.ParseAddress(Convert.ToString(Cell1), out row, out column);
            return new Range(this, row, column, row, column);
        }

        internal object Read(int row, int column)
        {
            if (row < 1 || row > _rows.Count) return null;
            object[] values = _rows[row - 1];
            return column >= 1 && column <= values.Length ? values[column - 1] : null;
        }
    }

    public class Range
    {
        private readonly Worksheet _sheet;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            _sheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        private int LastRow { get; set; }
        private int LastColumn { get; set; }

        /// <summary>The cell at (row, column), counted from this range's first cell.</summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Row + Convert.ToInt32(RowIndex) - 1;
                int column = Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(_sheet, row, column, row, column);
            }
        }

        /// <summary>The first cell's value (number, text, date or bool; null when empty).</summary>
        public object Value2 { get { return _sheet.Read(Row, Column); } }

        public object Value { get { return Value2; } }

        public object Text { get { return Convert.ToString(Value2) ?? string.Empty; } }

        public int Count { get { return Math.Max(0, LastRow - Row + 1) * Math.Max(0, LastColumn - Column + 1); } }

        /// <summary>The range's rows (Rows.Count is the number of rows).</summary>
        public Range Rows { get { return new Range(_sheet, Row, 1, LastRow, 1); } }

        /// <summary>The range's columns (Columns.Count is the number of columns).</summary>
        public Range Columns { get { return new Range(_sheet, 1, Column, 1, LastColumn); } }

        internal static void ParseAddress(string address, out int row, out int column)
        {
            address = address.Replace("$", "").ToUpperInvariant();
            int i = 0;
            column = 0;
            while (i < address.Length && char.IsLetter(address[i])) column = column * 26 + (address[i++] - 'A' + 1);
            row = int.Parse(address.Substring(i));
        }
    }
}
