/*
 * Modal window that embeds a spreadsheet in a web browser control, fills chosen cells from a
 * delimited text, and turns the edited cells back into text. ShowDialog(string, string, ref
 * string) parses the range string into m_LstRange and opens the form. Load sizes the window and
 * navigates the browser to a workbook, then NavigateComplete2 takes the hosted Excel application
 * and InitExcel writes the values in. On closing, the cells are read back into m_LstMsg and Excel
 * is shut down, after which ShowDialog joins the list into the caller's text. The range list,
 * value list and mismatch flags are shared by these steps, so parsing must happen before the sheet
 * loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using MELVOLIN.ZenvoTec;
using System.Reflection;
using MELVOLIN.ZenvoTec.Utils;
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    public class ExcelItemAdd : System.Windows.Forms.Form
    {




        /// <summary>
        /// Cell values in range order: filled from the item text before display and rebuilt from
        /// the sheet on close.
        /// </summary>
        System.Collections.Generic.List<string> m_LstMsg = new System.Collections.Generic.List<string>();
        /// <summary>
        /// One flag per value, true where the first and second comparison strings agree at that
        /// position; empty unless all three lists have the same length.
        /// </summary>
        System.Collections.Generic.List<bool> m_WithColor = new List<bool>();
        System.Collections.Generic.List<MakeRange> m_LstRange = new System.Collections.Generic.List<MakeRange>();


        /// <summary>
        /// Caller sets the saved geometry before showing the form and reads it back afterwards,
        /// since FormClosing overwrites it with the final position and size.
        /// </summary>
        public FormSize SetGetFormSize
        {

            set
            {
                m_FormSize = value;
            }
            get
            {
                return m_FormSize;
            }
        }


        public string DataFirst
        {

            set
            {
                m_DataFirst = value;
            }
        }
        public string DataSecond
        {

            set
            {
                m_DataSecond = value;
            }
        }

        FormSize m_FormSize = new FormSize();

        string m_DataFirst = "";
        string m_DataSecond = "";


        public ExcelItemAdd()
        {

            this.KeyPreview = true;

            InitializeComponent();

        }


        void ExcelItem_Load(object sender, EventArgs e)
        {

            this.Location = new Point(m_FormSize.posX, m_FormSize.posY);
            this.Size = new Size(m_FormSize.frmWidth, m_FormSize.frmHeight);

            // Escape closes the form even while the embedded browser has focus (KeyPreview).
            this.KeyDown += delegate(object s, KeyEventArgs k) { if (k.KeyCode == Keys.Escape) this.Close(); };


            // A blank workbook is created next to the executable on first use so the browser has a
            // file to open when no template path is given.
            string urlName = Application.StartupPath + "\\temp.xls";
            object nullobj = System.Reflection.Missing.Value;


            if (!System.IO.File.Exists(urlName))
            {
                this.CreateExcelWorkbook(urlName);
            }

            // An existing TempName file takes priority over the default workbook.
            if (System.IO.File.Exists(m_TempName))
                urlName = m_TempName;




            wbBrowser.Navigate(urlName, ref nullobj, ref nullobj, ref nullobj, ref nullobj);


        }





        /// <summary>
        /// Starts a hidden Excel instance, saves a new empty workbook in the classic .xls format
        /// with shared access, then closes Excel and releases its COM objects; any exception is
        /// swallowed, so Load navigates regardless.
        /// </summary>
        private void CreateExcelWorkbook(string spName)
        {
            try
            {
                GC.Collect();
                Excel.Application oExcel = new Excel.ApplicationClass();
                oExcel.Visible = false;
                Excel._Workbook oWb = (Excel._Workbook)oExcel.Workbooks.Add(
                    System.Reflection.Missing.Value);
                Excel._Worksheet oSt = (Excel._Worksheet)oWb.ActiveSheet;

                oExcel.Visible = false;
                oExcel.UserControl = false;


                oWb.SaveAs(spName, Excel.XlFileFormat.xlWorkbookNormal, null, null, false, false,
                Excel.XlSaveAsAccessMode.xlShared, false, false, null, null, null);
                oWb.Close(null, null, null);
                oExcel.Workbooks.Close();
                oExcel.Quit();


                System.Runtime.InteropServices.Marshal.ReleaseComObject(oExcel);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(oSt);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(oWb);



                oSt = null;
                oWb = null;
                oExcel = null;
                GC.Collect();
            }
            catch
            {

            }

        }


        string m_TempName = "";
        string m_DataRange = "";


        /// <summary>
        /// Returns false only if parsing or showing the form throws; otherwise true even when
        /// nothing was read back, in which case strItemText is left unchanged.
        /// </summary>
        public Boolean ShowDialog(string strTempName, string strDataRange, ref string strItemText)
        {
            m_TempName = strTempName;
            m_DataRange = strDataRange;
            m_ItemText = strItemText;

            try
            {
                // Must run before the form shows, because InitExcel, triggered by navigation,
                // writes cells using m_LstRange.
                ConvertStrToDataRange();
                this.ShowDialog();
            }
            catch
            {
                return false;
            }
            if (m_IfSuccess)
            {
                strItemText = convertListToStr();
            }

            return true;

        }

        void wbBrowser_NavigateComplete2(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateComplete2Event e)
        {
            object Browser = e.pDisp;



            // The navigated document is the hosted workbook; its Application property gives the
            // Excel instance that the sheet operations use.
            m_oDocument = Browser.GetType().InvokeMember("Document",
           BindingFlags.GetProperty, null, Browser, null);



            object oXL = m_oDocument.GetType().InvokeMember("Application",
            BindingFlags.GetProperty, null, m_oDocument, null);
            oApp = (Excel.Application)oXL;
            this.InitExcel();
        }

        void InitExcel()
        {

            if (oApp == null) return;
            // Uses the first open workbook's active sheet; Excel collections are 1-based.
            oBook = (Excel.Workbook)oApp.Workbooks[1];
            oSheet = (Excel.Worksheet)oBook.ActiveSheet;



            convertStrToList();
            ExcelData(true);



        }

        string m_ItemText = "";

        override protected void WndProc(ref System.Windows.Forms.Message m)
        {

            int id = m.WParam.ToInt32();


            switch (m.Msg)
            {
                // A WM_HOTKEY message with id 100 closes the form; every message is still passed
                // to the base handler.
                case WM_HOTKEY:
                    switch (id)
                    {

                        case 100:
                            this.Close();
                            break;


                    }
                    break;

            }
            base.WndProc(ref m);
        }



        private void convertStrToList()
        {

            m_LstMsg.Clear();
            m_WithColor.Clear();


            m_LstMsg = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr2(m_ItemText);
            List<String> ifst = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr2(m_DataFirst);
            List<String> issd = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr2(m_DataSecond);


            // Example: if the first and second strings split into [a, b] and [a, c] and the item
            // text into two values, the flags are true, false, so only the second cell gets
            // coloured.
            if (ifst.Count == issd.Count && ifst.Count == m_LstMsg.Count)
            {
                for (int i = 0; i < ifst.Count; i++)
                {
                    if (ifst[i].Equals(issd[i]))
                    {
                        m_WithColor.Add(true);
                    }
                    else
                    {
                        m_WithColor.Add(false);
                    }

                }
            }



        }


        private void ExcelItem_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_FormSize.posX = this.Location.X;
            m_FormSize.posY = this.Location.Y;
            m_FormSize.frmHeight = this.Height;
            m_FormSize.frmWidth = this.Width;

            // Reads the cells back only if a sheet was loaded; ExcelData(false) also returns false
            // when no ranges were parsed, leaving the caller's text untouched.
            m_IfSuccess = oSheet != null && ExcelData(false);
            if (oSheet != null) ExcelExit();
        }


        private string convertListToStr()
        {

            return ItemsStrUtil.combStrs2(m_LstMsg);
        }

        /// <summary>
        /// With setData true, writes m_LstMsg into the cells of every range in order, row by row
        /// within each range, blanking cells past the end of the list and colouring cells whose
        /// flag is false with palette index 3. With false, clears m_LstMsg and refills it with each
        /// cell's Formula in the same order. Example: ranges (1,1:2,2) then (5,2) visit (1,1),
        /// (1,2), (2,1), (2,2), (5,2) as indexes 0 to 4.
        /// </summary>
        private Boolean ExcelData(Boolean setData)
        {


            if (!setData)
            {
                m_LstMsg.Clear();
            }

            // No ranges means nothing to write or read; returning false here makes FormClosing
            // report no success.
            if (m_LstRange.Count < 1) return false;


            int c = 0;
            for (int i = 0; i < m_LstRange.Count; i++)
            {
                MakeRange m = m_LstRange[i];

                for (int r = m.rowStart; r <= m.rowEnd; r++)
                {
                    for (int s = m.colStart; s <= m.colEnd; s++)
                    {
                        if (setData)
                        {

                            if (c < m_WithColor.Count && !m_WithColor[c])
                            {
                                (oSheet.Cells[r, s] as Excel.Range).Interior.ColorIndex = 3;
                            }

                            if (c >= m_LstMsg.Count)
                            {
                                oSheet.Cells[r, s] = "";
                            }
                            else
                            {
                                oSheet.Cells[r, s] = m_LstMsg[c];
                            }

                            c++;
                        }
                        else
                        {
                            // Formula keeps what was typed, including formulas, rather than the
                            // computed value.
                            m_LstMsg.Add((oSheet.Cells[r, s] as Excel.Range).Formula.ToString());
                        }

                    }
                }


            }
            return true;
        }







        /// <summary>
        /// Parses m_DataRange such as "(1,1:2,3)(5,2)", accepting ASCII or full-width brackets,
        /// colons and commas, into row/column ranges. In that example the first part becomes rows 1
        /// to 2 and columns 1 to 3, and the second the single cell at row 5, column 2. On each side
        /// the first number is the row and the second the column. Returns false on the first
        /// malformed part, keeping any ranges added before it.
        /// </summary>
        private Boolean ConvertStrToDataRange()
        {


            m_LstRange.Clear();

            // Splitting on the closing-opening bracket pair leaves stray outer brackets on the
            // first and last parts, which the Trim below removes.
            string[] tmpStrs = m_DataRange.Split(new string[] { ")(", "）（" }, StringSplitOptions.RemoveEmptyEntries);
            if (tmpStrs.Length < 1) return false;


            for (int i = 0; i < tmpStrs.Length; i++)
            {
                string rangeStr = tmpStrs[i].Trim(new char[] { '(', ')', '（', '）' });
                string[] rangeStrs = rangeStr.Split(new string[] { ":", "：" }, StringSplitOptions.RemoveEmptyEntries);
                if (rangeStrs.Length == 2)
                {

                    string start = rangeStrs[0];
                    string end = rangeStrs[1];

                    string[] charsStart = start.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);

                    string[] charsEnd = end.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);

                    if (charsStart.Length == 2 && charsEnd.Length == 2)
                    {
                        try
                        {
                            int fmss = Convert.ToInt32(charsStart[0]);
                            int ends = Convert.ToInt32(charsEnd[0]);
                            int fmse = Convert.ToInt32(charsStart[1]);
                            int ende = Convert.ToInt32(charsEnd[1]);

                            MakeRange m = new MakeRange();
                            m.rowStart = fmss;
                            m.rowEnd = ends;
                            m.colStart = fmse;
                            m.colEnd = ende;

                            m_LstRange.Add(m);
                        }
                        catch
                        {
                            return false;
                        }

                    }
                    else
                    {
                        return false;
                    }

                }
                else if (rangeStrs.Length == 1)
                {


                    // A single pair names one cell, so start and end are the same.
                    string[] charsStart = rangeStrs[0].Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);

                    if (charsStart.Length == 2)
                    {
                        try
                        {
                            int fmss = Convert.ToInt32(charsStart[0]);
                            int ends = Convert.ToInt32(charsStart[0]);
                            int fmse = Convert.ToInt32(charsStart[1]);
                            int ende = Convert.ToInt32(charsStart[1]);

                            MakeRange m = new MakeRange();
                            m.rowStart = fmss;
                            m.rowEnd = ends;
                            m.colStart = fmse;
                            m.colEnd = ende;

                            m_LstRange.Add(m);
                        }
                        catch
                        {
                            return false;
                        }

                    }
                    else
                    {
                        return false;
                    }

                }



            }


            return true;
        }


        Boolean m_IfSuccess = false;
        /// <summary>
        /// Closes the workbook without arguments, quits Excel, drops every reference and runs two
        /// collect-and-finalize passes so the COM wrappers are released and the Excel instance can
        /// exit.
        /// </summary>
        private void ExcelExit()
        {
            oBook.Close(System.Type.Missing, System.Type.Missing, System.Type.Missing);
            oApp.Quit();


            oSheet = null;
            oBook = null;
            oApp = null;
            m_oDocument = null;

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();





        }






        const int WM_HOTKEY = 0x312;
        Excel.Application oApp;
        Excel.Workbook oBook;
        Excel.Worksheet oSheet;
        object m_oDocument;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private AxSHDocVw.AxWebBrowser wbBrowser;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExcelItemAdd));
            this.wbBrowser = new AxSHDocVw.AxWebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.wbBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // wbBrowser
            // 
            this.wbBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbBrowser.Enabled = true;
            this.wbBrowser.Location = new System.Drawing.Point(0, 0);
            this.wbBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("wbBrowser.OcxState")));
            this.wbBrowser.Size = new System.Drawing.Size(444, 332);
            this.wbBrowser.TabIndex = 1;
            this.wbBrowser.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(this.wbBrowser_NavigateComplete2);
            // 
            // ExcelItemAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 332);
            this.Controls.Add(this.wbBrowser);
            this.Name = "ExcelItem";
            this.Text = "ExcelItem";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExcelItem_FormClosing);
            this.Load += new System.EventHandler(this.ExcelItem_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wbBrowser)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
