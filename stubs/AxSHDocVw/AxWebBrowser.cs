// Stand-in for AxSHDocVw, the wrapper of Internet Explorer's WebBrowser ActiveX control: no IE and
// no COM here. Only what ExcelItemAdd uses. Navigate opens the workbook at the address through the
// Excel stand-in (Microsoft.Office.Interop.Excel), raises NavigateComplete2 with this control as
// e.pDisp (its Document is the workbook), then shows the workbook's active sheet in a grid of
// 100 rows and columns A-Z, where cells are typed and their fill colours shown.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace AxSHDocVw
{
    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);

    public class DWebBrowserEvents2_NavigateComplete2Event
    {
        public object pDisp;
        public object uRL;

        public DWebBrowserEvents2_NavigateComplete2Event(object pDisp, object uRL)
        {
            this.pDisp = pDisp;
            this.uRL = uRL;
        }
    }

    public class AxWebBrowser : Control, ISupportInitialize
    {
        private DataGridView m_Grid = new DataGridView();
        private Excel.Workbook m_Book;

        public AxWebBrowser()
        {
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.VirtualMode = true;
            m_Grid.AllowUserToAddRows = false;
            m_Grid.ColumnCount = 26;
            for (int c = 0; c < 26; c++) m_Grid.Columns[c].HeaderText = ((char)('A' + c)).ToString();
            m_Grid.RowCount = 100;
            for (int r = 0; r < 100; r++) m_Grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
            m_Grid.CellValueNeeded += delegate(object s, DataGridViewCellValueEventArgs e)
            {
                if (m_Book != null) e.Value = Cell(e.RowIndex, e.ColumnIndex).Formula;
            };
            m_Grid.CellValuePushed += delegate(object s, DataGridViewCellValueEventArgs e)
            {
                if (m_Book != null) Sheet().Cells[e.RowIndex + 1, e.ColumnIndex + 1] = e.Value;
            };
            m_Grid.CellFormatting += delegate(object s, DataGridViewCellFormattingEventArgs e)
            {
                if (m_Book != null && e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    e.CellStyle.BackColor = ColorTranslator.FromOle(Convert.ToInt32(Cell(e.RowIndex, e.ColumnIndex).Interior.Color));
            };
            Controls.Add(m_Grid);
        }

        public AxHost.State OcxState { get; set; }
        /// <summary>The workbook navigated to.</summary>
        public object Document { get { return m_Book; } }
        public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            object m = Missing.Value;
            m_Book = new Excel.ApplicationClass().Workbooks.Open(URL, m, m, m, m, m, m, m, m, m, m, m, m, m, m);
            if (NavigateComplete2 != null)
                NavigateComplete2(this, new DWebBrowserEvents2_NavigateComplete2Event(this, URL));
            m_Grid.Invalidate();
        }

        void ISupportInitialize.BeginInit()
        {
        }
        void ISupportInitialize.EndInit()
        {
        }

        private Excel.Worksheet Sheet()
        {
            return (Excel.Worksheet)m_Book.ActiveSheet;
        }
        private Excel.Range Cell(int row, int col)
        {
            return (Excel.Range)Sheet().Cells[row + 1, col + 1];
        }
    }
}
