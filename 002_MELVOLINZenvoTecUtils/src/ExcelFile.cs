/*
 * Queues cell values, text formats, colours, borders, notes and column auto-fit requests per sheet
 * in memory, then writes them all to a real workbook through Excel automation in one SaveFile
 * call. Callers set the output directory and name parts with SetDMInfo or SetOutFile, choose a
 * sheet with SetCurSheet (SetDMInfo selects sheet 1), and queue work on that current sheet; Excel
 * is not touched until saving. SaveFile opens the template or a new workbook, adds sheets up to
 * the highest index used, lets each SheetInfo replay its queue, applies sheet names, and saves
 * under the directory with an extension taken from the template or the Excel version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class ExcelFile : IDMFile
    {
        /// <summary>
        /// Full path of the template workbook; an empty value means SaveFile starts from a new
        /// workbook.
        /// </summary>
        private string m_Template = "";
        /// <summary>
        /// SaveFile may replace this default from the template or the Excel version, so a file name
        /// built before a save can differ from one built after it.
        /// </summary>
        private string m_Ext = "xls";
        /// <summary>
        /// Keyed by 1-based worksheet index; the highest key decides how many sheets SaveFile makes
        /// sure exist.
        /// </summary>
        private Dictionary<int, SheetInfo> m_Sheets = new Dictionary<int, SheetInfo>();
        private Dictionary<int, string> m_SheetNames = new Dictionary<int, string>();
        /// <summary>
        /// Every queueing and reading method works on this sheet, so it is null until SetDMInfo or
        /// SetCurSheet has been called.
        /// </summary>
        private SheetInfo m_CurSheet;
        private string m_dir = "";
        private string m_dmTime = "";
        private string m_fileKey = "";

        #region public Func

        /// <summary>
        /// 设置文件DM信息：
        /// </summary>
        /// <param name="dir">路径名</param>
        /// <param name="dmTime">文件碎片（时间）</param>
        /// <param name="fileKey">文件特征key</param>
        public void SetDMInfo(string dir, string dmTime, string fileKey)
        {
            // Creates the directory if needed and keeps its absolute path.
            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            if (!dirInfo.Exists) dirInfo.Create();
            m_dir = dirInfo.FullName;
            m_dmTime = dmTime;
            m_fileKey = fileKey;

            // Dropping every queued sheet and name starts each new output empty, and
            // SetCurSheet(1) then gives the queueing calls a target.
            m_Sheets.Clear();
            m_SheetNames.Clear();
            SetCurSheet(1);
        }
        /// <summary>
        /// 设置无DM数据的文件DM信息：
        /// </summary>
        /// <param name="dir">路径名</param>
        /// <param name="key">文件特征key</param>
        public void SetOutFile(string dir, string key)
        {
            // Unlike SetDMInfo, the directory is stored as given and not created, and queued
            // sheets are kept; with the empty time part, the key alone forms the file name.
            m_dir = dir;
            m_dmTime = "";
            m_fileKey = key;
        }

        /// <summary>
        /// 获取文件名
        /// </summary>
        public string GetFileName()
        {
            // For example, time part "T1", key "K" and extension "xls" give "T1K.xls".
            return m_dmTime + m_fileKey + "." + m_Ext;
        }
        /// <summary>
        /// 文件中的记录数
        /// </summary>
        public int GetRecCnt()
        {
            // Counts rows from the lowest to the highest row written on the current sheet, gaps
            // included: rows 2 and 5 give 4. With no cell written, both bounds are 0, so the
            // result is 1.
            return m_CurSheet.MaxRow - m_CurSheet.MinRow + 1;
        }

        /// <summary>
        /// 修改Key
        /// </summary>
        public void RenameKey(string newKey)
        {
            m_fileKey = newKey;
        }

        /// <summary>
        /// 设置区域-文本格式
        /// </summary>
        public void SetTextFormat(int StartRow, int EndRow, int StartCol, int EndCol)
        {
            // Rect keeps rows in x and columns in y; this range is given text format when saved,
            // before any value is written.
            Rect rect = new Rect();
            rect.x1 = StartRow;
            rect.y1 = StartCol;
            rect.x2 = EndRow;
            rect.y2 = EndCol;
            m_CurSheet.Rects.Add(rect);
        }
        public void SetRangeColor(int StartRow, int EndRow, int StartCol, int EndCol, int colorIdx)
        {
            Rect rect = new Rect();
            rect.x1 = StartRow;
            rect.y1 = StartCol;
            rect.x2 = EndRow;
            rect.y2 = EndCol;
            rect.ColorIdx = colorIdx;
            // SetRangeColor, SetRangeBorder, SetColAutoFit and SetMark all add to ColorRects, and
            // SaveValue applies one action per Rect by checking colour, then border, then note,
            // then auto-fit, so each Rect carries a single setting.
            m_CurSheet.ColorRects.Add(rect);
        }
        public void SetRangeBorder(int StartRow, int EndRow, int StartCol, int EndCol, int borderIdx)
        {
            Rect rect = new Rect();
            rect.x1 = StartRow;
            rect.y1 = StartCol;
            rect.x2 = EndRow;
            rect.y2 = EndCol;
            rect.BorderIdx = borderIdx;
            m_CurSheet.ColorRects.Add(rect);
        }
        public void SetColAutoFit(int StartCol, int EndCol)
        {
            Rect rect = new Rect();
            // Only the column span matters here, since SaveValue widens the whole columns of this
            // one-row range.
            rect.x1 = 1;
            rect.y1 = StartCol;
            rect.x2 = 1;
            rect.y2 = EndCol;
            rect.IsAutoFit = true;
            m_CurSheet.ColorRects.Add(rect);
        }

        public void SetMark(int row,int col, string mark)
        {
            Rect rect = new Rect();
            rect.x1 = row;
            rect.y1 = col;
            rect.x2 = row;
            rect.y2 = col;
            rect.Mark = mark;
            m_CurSheet.ColorRects.Add(rect);
        }

        /// <summary>
        /// 保存文件,返回：0/成功；-1/失败
        /// </summary>
        public int SaveFile()
        {
            return SaveFile(null);
        }

        public string GetOutFile()
        {
            // Saves only when no file by this name exists yet, and returns an empty string if that
            // save fails.
            string fileName = m_dir + "\\" + GetFileName();
            if (!File.Exists(fileName))
            {
                if (SaveFile() < 0) return "";
                // The name is rebuilt because SaveFile may change the extension, for example from
                // the default xls to xlsx, so the earlier name can point at a file that was never
                // written.
                fileName = m_dir + "\\" + GetFileName();
            }
            return fileName;
        }

        public void SetSheetName(int sheetid, string sheetName)
        {
            // Names are kept per sheet index and applied after values are written; a repeated
            // index keeps the latest name.
            if (m_SheetNames.ContainsKey(sheetid))
                m_SheetNames[sheetid] = sheetName;
            else
                m_SheetNames.Add(sheetid, sheetName);
        }
        /// <summary>
        /// Returns 0 on success; a failure inside shows an error box and returns -1, and Excel is
        /// quit on both paths.
        /// </summary>
        public int SaveFile(Stream stream)
        {
            Excel.Application theExcel = new Excel.Application();//泄露进程
            theExcel.EnableEvents = false;

            // With no template, the output is xlsx when the Excel version is 12.0 or newer and xls
            // otherwise.
            if (m_Template == "")
            {
                // Takes the major version from a string such as "12.0", which gives 12.
                if (int.Parse(theExcel.Version.Split('.')[0]) >= 12)
                    m_Ext = "xlsx";
                else
                    m_Ext = "xls";
            }
            else
            {
                // pos > 0 needs a dot after the first character, so "C:\t\book.xlsm" gives "xlsm";
                // with no usable dot, the version rule applies.
                int pos = m_Template.LastIndexOf('.');
                if(pos>0)
                    m_Ext = m_Template.Substring(pos+1);
                else
                {
                    if (int.Parse(theExcel.Version.Split('.')[0]) >= 12)
                        m_Ext = "xlsx";
                    else
                        m_Ext = "xls";
                }
            }
            try
            {
                theExcel.Visible = false;
                Excel.Workbook xlBook;
                if (m_Template == "")
                {
                    xlBook = theExcel.Workbooks.Add(true);
                }
                else
                {
                    xlBook = theExcel.Workbooks.Open(m_Template, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,Missing.Value, Missing.Value, Missing.Value);
                    // Manual calculation stops the template's formulas from recalculating on each
                    // written cell; it is set back to automatic just before saving.
                    theExcel.Calculation = Excel.XlCalculation.xlCalculationManual; //计算修改
                }

                Excel.Sheets sheets = xlBook.Worksheets;

                int MaxSheetIdx = 1;
                int idx;
                Excel.Worksheet sheet;

                foreach (int key in m_Sheets.Keys)
                {
                    idx = key;
                    if (idx > MaxSheetIdx) MaxSheetIdx = idx;
                }

                // Sheets are appended after the last one until the highest queued index exists, so
                // get_Item below finds every queued sheet; keys 1 and 3 on a one-sheet book add
                // two sheets.
                while (MaxSheetIdx > sheets.Count)
                {
                    sheets.Add(Missing.Value, sheets.get_Item(sheets.Count), Missing.Value, Missing.Value);
                }

                foreach (int key in m_Sheets.Keys)
                {
                    idx = key;
                    sheet = (Excel.Worksheet)sheets.get_Item(idx);
                    m_Sheets[idx].SaveValue(sheet);
                }

                // A named index above the sheet count makes get_Item throw, which ends in the
                // error box and the -1 return.
                foreach (int key in m_SheetNames.Keys)
                {
                    idx = key;
                    sheet = (Excel.Worksheet)sheets.get_Item(idx);
                    sheet.Name = m_SheetNames[idx];
                }

                string fileName = m_dir + "\\" + GetFileName();
                // Any earlier file of the same name is removed first, so SaveAs writes to a free
                // path.
                if (File.Exists(fileName)) File.Delete(fileName);

                if (m_Template != "")
                    theExcel.Calculation = Excel.XlCalculation.xlCalculationAutomatic; //计算修改
                xlBook.SaveAs(fileName, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                xlBook.Close(false, Missing.Value, Missing.Value);
                theExcel.UserControl = false;
                // The saved file is read back and copied to the stream; the file itself stays in
                // the directory.
                if (stream != null )
                {
                    byte[] fileBytes = File.ReadAllBytes(m_dir + "\\" + GetFileName());
                    stream.Write(fileBytes, 0, fileBytes.Length);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("输出Excel文件时异常！("+e.Message+")", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            finally//泄露进程
            {
                // Runs both on success and on the -1 return, so the Excel instance created above
                // is quit and passed to Kill however the try ends.
                theExcel.Quit();
                EMUtils.CommonClass.Utils.Kill(theExcel);
                theExcel = null;
            }
            return 0;

        }

        /// <summary>
        /// 设置文件模板
        /// </summary>
        /// <param name="fileTemplate">excel文件模板</param>
        public bool SetTemplate(string fileTemplate)
        {
            // Only an existing file replaces the template, stored as its full path; otherwise the
            // previous template stays and false is returned.
            FileInfo fileInfo = new FileInfo(fileTemplate);
            if (fileInfo.Exists)
            {
                m_Template = fileInfo.FullName;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 设置工作Sheet
        /// </summary>
        public void SetCurSheet(int idx)
        {
            // A sheet index used for the first time gets an empty SheetInfo, and returning to an
            // index continues with its earlier queue.
            if (m_Sheets.ContainsKey(idx))
                m_CurSheet = m_Sheets[idx];
            else
            {
                m_CurSheet = new SheetInfo();
                m_Sheets.Add(idx, m_CurSheet);
            }
        }

        /// <summary>
        /// 设置单元格值
        /// </summary>
        public void SetCellValue(int x, int y, string value)
        {

            // x is the column and y the row, because CellInfo writes Cells[y, x]; only zero is
            // rejected here, and the message shows the row and then the column.
            if (x == 0 || y == 0)
                throw new Exception("单元格输出坐标错误(" + y + "," + x + ")");

            // Writes are appended, not replaced, so the same cell can appear more than once; on
            // save they are written in order, so the last one is what shows.
            CellInfo cell = new CellInfo(x, y, value);
            m_CurSheet.Values.Add(cell);
            // MinRow and MaxRow start at 0, meaning no row yet, so the first cell sets both.
            if (m_CurSheet.MinRow == 0 || m_CurSheet.MinRow > y) m_CurSheet.MinRow = y;
            if (m_CurSheet.MaxRow == 0 || m_CurSheet.MaxRow < y) m_CurSheet.MaxRow = y;
        }

        /// <summary>
        /// 获取单元格值
        /// </summary>
        public string GetCellValue(int x, int y)
        {
            // Scans from the start and returns the first value queued for the cell, or an empty
            // string when none was queued.
            foreach (CellInfo cell in m_CurSheet.Values)
            {
                if (cell.X == x && cell.Y == y)
                    return cell.Value;
            }
            return "";
        }

        public bool GetCellValue(int x, int y, ref string value)
        {
            // Scans from the end, so it returns the most recently queued value, which is the one
            // that ends up in the sheet; value is left unchanged when the cell is absent.
            for(int i=m_CurSheet.Values.Count;i>0;i--)
            {
                CellInfo cell = m_CurSheet.Values[i-1];
                if (cell.X == x && cell.Y == y)
                {
                    value = cell.Value;
                    return true;
                }
            }
            return false;
        }
        #endregion

    }

    /// <summary>
    /// A block of cells from (x1, y1) to (x2, y2), where x is the row and y the column, the reverse
    /// of CellInfo; settings that are not set keep their zero or empty defaults.
    /// </summary>
    internal class Rect
    {
        public int x1;
        public int y1;
        public int x2;
        public int y2;
        public int ColorIdx = 0; //颜色0/无色
        public int BorderIdx = 0; //边框0/无边框
        public string Mark = ""; //修饰批注
        public bool IsAutoFit = false; //列宽自适应
    }

    /// <summary>
    /// Sheet 信息
    /// </summary>
    class SheetInfo
    {
        /// <summary>
        /// Kept in insertion order, which SaveValue follows when writing.
        /// </summary>
        public List<CellInfo> Values = new List<CellInfo>();
        public int MinRow = 0;
        public int MaxRow = 0;
        public List<Rect> Rects = new List<Rect>();
        public List<Rect> ColorRects = new List<Rect>();

        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveValue(Excel.Worksheet oSheet)
        {
            Rect rect;
            Excel.Range oRange;

            foreach (Rect r in Rects)
            {
                rect = r;
                oRange = oSheet.get_Range(oSheet.Cells[rect.x1, rect.y1], oSheet.Cells[rect.x2, rect.y2]);
                // This text format is applied before any value is written, so entries such as
                // "007" stay text instead of becoming numbers.
                oRange.NumberFormatLocal = "@ ";
            }
            foreach (Rect r in ColorRects)
            {
                rect = r;
                if (rect.ColorIdx>0)
                {
                    oRange = oSheet.get_Range(oSheet.Cells[rect.x1, rect.y1], oSheet.Cells[rect.x2, rect.y2]);
                    oRange.Interior.ColorIndex = rect.ColorIdx;
                }
                else if(rect.BorderIdx>0)
                {
                    oRange = oSheet.get_Range(oSheet.Cells[rect.x1, rect.y1], oSheet.Cells[rect.x2, rect.y2]);
                    oRange.Borders.LineStyle = rect.BorderIdx;
                }
                else if (rect.Mark != "")
                {
                    oRange = oSheet.get_Range(oSheet.Cells[rect.x1, rect.y1], oSheet.Cells[rect.x2, rect.y2]);
                    // Any existing note is deleted first, so the new text replaces it rather than
                    // being added next to it.
                    if (oRange.Comment != null)
                    {
                        oRange.Comment.Delete();
                    }
                    oRange.AddComment(rect.Mark);
                }
                else if(rect.IsAutoFit)
                {
                    oRange = oSheet.get_Range(oSheet.Cells[rect.x1, rect.y1], oSheet.Cells[rect.x2, rect.y2]);
                    oRange.EntireColumn.AutoFit();
                }
            }
            // A failing cell stops the save with a message giving its row, column and value.
            foreach (CellInfo v in Values)
            {
                try
                {
                    v.SetValue(oSheet);
                }
                catch
                {
                    throw new Exception("输出单元时错误"+v.Y+","+v.X+","+v.Value);
                }
            }
            // Auto-fit runs again after values are written, so column widths follow the written
            // contents; the pass in the first loop ran before any value was written.
            foreach (Rect r in ColorRects)
            {
                rect = r;
                if (rect.IsAutoFit)
                {
                    oRange = oSheet.get_Range(oSheet.Cells[rect.x1, rect.y1], oSheet.Cells[rect.x2, rect.y2]);
                    oRange.EntireColumn.AutoFit();
                }
            }

        }

    }
    /// <summary>
    /// 单元格信息
    /// </summary>
    class CellInfo
    {
        int m_X;
        int m_Y;
        string m_V;

        public CellInfo(int x,int y,string value)
        {
            m_X = x;
            m_Y = y;
            m_V = value;

        }
        /// <summary>
        /// 设置值
        /// </summary>
        public void SetValue(Excel.Worksheet sheet)
        {
            // Cells takes the row first and then the column, so Y is the row and X the column.
            sheet.Cells[m_Y, m_X] = m_V;
        }
        public string Value
        {
            get
            {
                return m_V;
            }
        }
        public int X
        {
            get
            {
                return m_X;
            }
        }
        public int Y
        {
            get
            {
                return m_Y;
            }
        }
    }
}
