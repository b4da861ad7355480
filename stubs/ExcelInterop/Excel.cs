// Stand-in for Microsoft Excel's COM interop assembly (Microsoft.Office.Interop.Excel): no Excel
// and no COM here. Only the types and members the product (and the WebBrowser stand-in) calls,
// doing the work with NPOI: .xls through HSSF, .xlsx through XSSF. It answers as Excel 2003
// (Version "11.0"), so a new workbook is an .xls one; an opened workbook is saved in its own
// format. No process, no window.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
    public enum XlFileFormat { xlWorkbookNormal = -4143 }

    public class Application
    {
        private Workbooks m_Workbooks;

        public Application()
        {
            m_Workbooks = new Workbooks(this);
            Calculation = XlCalculation.xlCalculationAutomatic;
        }
        public string Version { get { return "11.0"; } }
        public bool Visible { get; set; }
        public bool EnableEvents { get; set; }
        public bool UserControl { get; set; }
        public XlCalculation Calculation { get; set; }
        /// <summary>No window: 0.</summary>
        public int Hwnd { get { return 0; } }
        public Workbooks Workbooks { get { return m_Workbooks; } }
        /// <summary>
        /// Closes every workbook without saving, whereas Excel's Quit would ask about unsaved
        /// changes while alerts are on.
        /// </summary>
        public void Quit()
        {
            m_Workbooks.Close();
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        internal Application m_App;
        internal List<Workbook> m_Books = new List<Workbook>();

        internal Workbooks(Application app)
        {
            m_App = app;
        }
        /// <summary>
        /// Only a number counted from 1 is taken here. Excel also takes a workbook name, which
        /// throws here.
        /// </summary>
        public Workbook this[object Index] { get { return m_Books[Convert.ToInt32(Index) - 1]; } }

        /// <summary>A blank .xls workbook with one sheet.</summary>
        public Workbook Add(object Template)
        {
            // Template is ignored, whereas Excel would base the new workbook on it.
            IWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");
            return Keep(book);
        }
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            // Only Filename is used. Unlike Excel, ReadOnly, Password and the other options are
            // ignored.
            using (FileStream fs = File.OpenRead(Filename))
            {
                return Keep(WorkbookFactory.Create(fs));
            }
        }
        public void Close()
        {
            while (m_Books.Count > 0) m_Books[0].Close(false, null, null);
        }
        private Workbook Keep(IWorkbook book)
        {
            Workbook wb = new Workbook();
            wb.m_Book = book;
            wb.m_Owner = this;
            m_Books.Add(wb);
            return wb;
        }
    }

    public class _Workbook
    {
        internal IWorkbook m_Book;
        internal Workbooks m_Owner;

        public Application Application { get { return m_Owner.m_App; } }
        public Sheets Worksheets { get { return new Sheets(m_Book); } }
        public object ActiveSheet { get { return new Worksheet(m_Book.GetSheetAt(m_Book.ActiveSheetIndex)); } }

        /// <summary>Writes the workbook in its own format; the other arguments change nothing here.</summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            // Under automatic calculation the formulas are worked out again when the file is opened.
            for (int i = 0; i < m_Book.NumberOfSheets; i++)
                m_Book.GetSheetAt(i).ForceFormulaRecalculation = Application.Calculation == XlCalculation.xlCalculationAutomatic;
            using (FileStream fs = new FileStream((string)Filename, FileMode.Create))
            {
                m_Book.Write(fs, false);
            }
        }
        /// <summary>Closes without saving.</summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            m_Owner.m_Books.Remove((Workbook)this);
            m_Book.Close();
        }
    }

    public class Workbook : _Workbook
    {
    }

    public class Sheets
    {
        private IWorkbook m_Book;

        internal Sheets(IWorkbook book)
        {
            m_Book = book;
        }
        public int Count { get { return m_Book.NumberOfSheets; } }
        public object get_Item(object Index)
        {
            // Only a number counted from 1 is taken here, whereas Excel also takes a sheet name.
            return new Worksheet(m_Book.GetSheetAt(Convert.ToInt32(Index) - 1));
        }
        /// <summary>As Excel: a new sheet "SheetN" after the sheet given as After, else before the active sheet, and it becomes the active one.</summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            // Before, Count and Type are ignored, so exactly one worksheet is added. Excel adds
            // Count sheets and honours Before.
            int n = m_Book.NumberOfSheets + 1;
            while (m_Book.GetSheet("Sheet" + n) != null) n++;
            int pos = After is Worksheet ? m_Book.GetSheetIndex(((Worksheet)After).m_Sheet) + 1 : m_Book.ActiveSheetIndex;
            ISheet sheet = m_Book.CreateSheet("Sheet" + n);
            m_Book.SetSheetOrder(sheet.SheetName, pos);
            m_Book.SetActiveSheet(pos);
            m_Book.SetSelectedTab(pos);
            return new Worksheet(sheet);
        }
    }

    public class _Worksheet
    {
        internal ISheet m_Sheet;

        public string Name
        {
            get { return m_Sheet.SheetName; }
            set { m_Sheet.Workbook.SetSheetName(m_Sheet.Workbook.GetSheetIndex(m_Sheet), value); }
        }
        public Range Cells
        {
            get { return new Range(m_Sheet, 1, 1, m_Sheet.Workbook.SpreadsheetVersion.MaxRows, m_Sheet.Workbook.SpreadsheetVersion.MaxColumns); }
        }
        public Range get_Range(object Cell1, object Cell2)
        {
            // Both corners must be Range objects. Excel also takes address text such as "A1",
            // which fails the cast here.
            Range a = (Range)Cell1;
            Range b = (Range)Cell2;
            return new Range(m_Sheet, Math.Min(a.m_Row1, b.m_Row1), Math.Min(a.m_Col1, b.m_Col1),
                Math.Max(a.m_Row2, b.m_Row2), Math.Max(a.m_Col2, b.m_Col2));
        }
    }

    public class Worksheet : _Worksheet
    {
        internal Worksheet(ISheet sheet)
        {
            m_Sheet = sheet;
        }
    }

    /// <summary>A block of cells, rows and columns counted from 1 as in Excel.</summary>
    public class Range
    {
        internal ISheet m_Sheet;
        internal int m_Row1, m_Col1, m_Row2, m_Col2;

        internal Range(ISheet sheet, int row1, int col1, int row2, int col2)
        {
            m_Sheet = sheet;
            m_Row1 = row1;
            m_Col1 = col1;
            m_Row2 = row2;
            m_Col2 = col2;
        }

        /// <summary>The cell at (row, column) counted from this range's corner; set gives it a value.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = m_Row1 + Convert.ToInt32(RowIndex) - 1;
                int c = m_Col1 + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(m_Sheet, r, c, r, c);
            }
            set
            {
                ICell cell = ((Range)this[RowIndex, ColumnIndex]).Cells()[0];
                // A bool or DateTime reaches the cell as its text and is kept as a string, where
                // Excel stores a logical value or a date.
                string s = Convert.ToString(value, CultureInfo.CurrentCulture);
                double d;
                // As Excel takes typed text: kept as text in a text-format cell, else "=" starts a
                // formula and a number becomes a number.
                if (s == "")
                    cell.SetBlank();
                else if (cell.CellStyle.GetDataFormatString().Contains("@"))
                    cell.SetCellValue(s);
                else if (s.StartsWith("="))
                    cell.SetCellFormula(s.Substring(1));
                else if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                    cell.SetCellValue(d);
                else
                    cell.SetCellValue(s);
            }
        }

        /// <summary>The first cell as typed: "=" and the formula, or the value's text.</summary>
        public object Formula
        {
            get
            {
                IRow row = m_Sheet.GetRow(m_Row1 - 1);
                ICell cell = row == null ? null : row.GetCell(m_Col1 - 1);
                if (cell == null) return "";
                // An error cell gives "" here, whereas Excel's Formula gives the error's text.
                switch (cell.CellType)
                {
                    case CellType.Formula: return "=" + cell.CellFormula;
                    case CellType.Numeric: return cell.NumericCellValue.ToString(CultureInfo.CurrentCulture);
                    case CellType.String: return cell.StringCellValue;
                    case CellType.Boolean: return cell.BooleanCellValue ? "TRUE" : "FALSE";
                    default: return "";
                }
            }
        }

        public string NumberFormatLocal
        {
            set
            {
                // The format code goes to NPOI as given, whereas Excel reads NumberFormatLocal in
                // the user's language.
                short fmt = m_Sheet.Workbook.CreateDataFormat().GetFormat(value);
                foreach (ICell cell in Cells()) CellUtil.SetCellStyleProperty(cell, CellUtil.DATA_FORMAT, fmt);
            }
        }
        public Interior Interior { get { return new Interior(this); } }
        public Borders Borders { get { return new Borders(this); } }
        public Range EntireColumn
        {
            get { return new Range(m_Sheet, 1, m_Col1, m_Sheet.Workbook.SpreadsheetVersion.MaxRows, m_Col2); }
        }
        public object AutoFit()
        {
            for (int c = m_Col1; c <= m_Col2; c++) m_Sheet.AutoSizeColumn(c - 1);
            return true;
        }
        /// <summary>The first cell's note, null when it has none.</summary>
        public Comment Comment
        {
            get { return Cells()[0].CellComment == null ? null : new Comment(Cells()[0]); }
        }
        public Comment AddComment(object Text)
        {
            ICell cell = Cells()[0];
            ICreationHelper helper = m_Sheet.Workbook.GetCreationHelper();
            IClientAnchor anchor = helper.CreateClientAnchor();
            anchor.Col1 = cell.ColumnIndex + 1;
            anchor.Col2 = cell.ColumnIndex + 3;
            anchor.Row1 = cell.RowIndex;
            anchor.Row2 = cell.RowIndex + 4;
            IDrawing drawing = m_Sheet.DrawingPatriarch ?? m_Sheet.CreateDrawingPatriarch();
            IComment note = drawing.CreateCellComment(anchor);
            note.String = helper.CreateRichTextString((string)Text);
            cell.CellComment = note;
            return new Comment(cell);
        }

        /// <summary>Every cell of the range, made where missing.</summary>
        internal List<ICell> Cells()
        {
            List<ICell> cells = new List<ICell>();
            for (int r = m_Row1; r <= m_Row2; r++)
                for (int c = m_Col1; c <= m_Col2; c++)
                    cells.Add(CellUtil.GetCell(CellUtil.GetRow(r - 1, m_Sheet), c - 1));
            return cells;
        }
    }

    /// <summary>Cell fill: ColorIndex is Excel's palette number (1-56), -4142 for none.</summary>
    public class Interior
    {
        private Range m_Range;

        internal Interior(Range range)
        {
            m_Range = range;
        }
        public object ColorIndex
        {
            get
            {
                ICellStyle style = m_Range.Cells()[0].CellStyle;
                return style.FillPattern == FillPattern.SolidForeground ? style.FillForegroundColor - 7 : -4142;
            }
            set
            {
                // Excel's palette number n is NPOI's indexed colour n + 7.
                Dictionary<string, object> props = new Dictionary<string, object>();
                // -4142 is not taken as "no fill" here: it gives index -4135 with a solid pattern,
                // where Excel removes the fill.
                props[CellUtil.FILL_FOREGROUND_COLOR] = (short)(Convert.ToInt32(value) + 7);
                props[CellUtil.FILL_PATTERN] = FillPattern.SolidForeground;
                foreach (ICell cell in m_Range.Cells()) CellUtil.SetCellStyleProperties(cell, props);
            }
        }
        /// <summary>The fill as Excel gives it: an OLE (BGR) colour number, white when unfilled.</summary>
        public object Color
        {
            get
            {
                int idx = Convert.ToInt32(ColorIndex);
                if (idx < 0) return 0xFFFFFF;
                byte[] rgb = HSSFColor.GetIndexHash()[idx + 7].RGB;
                return rgb[0] | rgb[1] << 8 | rgb[2] << 16;
            }
        }
    }

    /// <summary>All the lines of every cell in the range.</summary>
    public class Borders
    {
        private Range m_Range;

        internal Borders(Range range)
        {
            m_Range = range;
        }
        /// <summary>Excel's XlLineStyle number.</summary>
        public object LineStyle
        {
            set
            {
                BorderStyle line;
                switch (Convert.ToInt32(value))
                {
                    case 1: line = BorderStyle.Thin; break;
                    case -4115: line = BorderStyle.Dashed; break;
                    case -4118: line = BorderStyle.Dotted; break;
                    case -4119: line = BorderStyle.Double; break;
                    case 4: line = BorderStyle.DashDot; break;
                    case 5: line = BorderStyle.DashDotDot; break;
                    case 13: line = BorderStyle.SlantedDashDot; break;
                    case -4142: line = BorderStyle.None; break;
                    default: throw new ArgumentException("LineStyle " + value);
                }
                Dictionary<string, object> props = new Dictionary<string, object>();
                props[CellUtil.BORDER_TOP] = line;
                props[CellUtil.BORDER_BOTTOM] = line;
                props[CellUtil.BORDER_LEFT] = line;
                props[CellUtil.BORDER_RIGHT] = line;
                foreach (ICell cell in m_Range.Cells()) CellUtil.SetCellStyleProperties(cell, props);
            }
        }
    }

    public class Comment
    {
        private ICell m_Cell;

        internal Comment(ICell cell)
        {
            m_Cell = cell;
        }
        public void Delete()
        {
            m_Cell.RemoveCellComment();
        }
    }
}
