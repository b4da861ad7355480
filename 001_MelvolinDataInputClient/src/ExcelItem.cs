/*
 * Input item whose value is edited in a spreadsheet window instead of being typed. Pressing Ctrl
 * opens an ExcelItemAdd dialog that loads the stored text into configured cells and returns the
 * edited cells as new text. The item shows the fixed label in m_Name, while the actual value lives
 * in m_ExcelText. SetProperties supplies the cell ranges and workbook path, and SetEnable supplies
 * two comparison strings. The dialog's window position and size are kept in m_FormSize between
 * openings.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;



namespace Melvolin.DataInput.Client
{
    public class ExcelItem : AbstractItemView
    {
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        string m_Name = "Excel";
        /// <summary>
        /// Holds the real value; ItemText reads and writes this field, and the dialog updates it by
        /// reference.
        /// </summary>
        string m_ExcelText = "";



        public ExcelItem()
        {


            ReadOnly
                = true;

        }
        public int m_maxlength = 7;

        public override int MaxLength
        {
            get
            {

                return base.MaxLength;
            }
            set
            {
                base.MaxLength = value;
                m_maxlength = value;
                this.Invalidate();
            }
        }


        protected override void AbstractItemView_KeyDown(object sender, KeyEventArgs e)
        {
            base.AbstractItemView_KeyDown(sender, e);
            if (e.KeyCode == Keys.ControlKey)
            {
                ExcelItemAdd excelItem = new ExcelItemAdd();

                // A zero height means no geometry has been saved yet, so the first placement
                // copies the geometry of the item's third ancestor; later openings reuse the
                // geometry saved when the dialog last closed.
                if (m_FormSize.frmHeight == 0)
                {
                    m_FormSize.posX = this.Parent.Parent.Parent.Location.X;
                    m_FormSize.posY = this.Parent.Parent.Parent.Location.Y;
                    m_FormSize.frmHeight = this.Parent.Parent.Parent.Height;
                    m_FormSize.frmWidth = this.Parent.Parent.Parent.Width;
                }
                excelItem.DataFirst = m_Data1;
                excelItem.DataSecond = m_Data2;
                excelItem.SetGetFormSize = m_FormSize;


                // Passes m_ExcelText by reference; it is replaced only when the dialog reports
                // that the cells were read back.
                excelItem.ShowDialog(m_TempName, m_DataRange, ref m_ExcelText);
                m_FormSize = excelItem.SetGetFormSize;
                excelItem.Dispose();


                this.Text = m_Name;


            }


            // Enter validates the item and moves focus to the next one unless a validating handler
            // sets Cancel.
            if (e.KeyCode == Keys.Return)
            {
                CancelEventArgs ce = new CancelEventArgs(false);
                RaiseOnValidatingEvent(sender, ce);

                if (!ce.Cancel)
                    RaiseOnNextItem(new NextItemEventArgs(this));
            }



        }





        public override string ItemText
        {
            get
            {
                return m_ExcelText;
            }
            set
            {
                m_ExcelText = value;
                this.Text = m_Name;
            }
        }


        private string itemType = "ExcelItem";
        public override string ItemType
        {
            get
            {
                return itemType;
            }
            set
            {
                itemType = value;
            }
        }




        string m_DataRange = "";
        string m_TempName = "";



        FormSize m_FormSize = new FormSize();

        string m_Data1 = "";
        string m_Data2 = "";


        public override void SetProperties(Dictionary<string, string> properties)
        {
            if (properties == null) { return; }
            // DataRange is the cell-range string parsed by ExcelItemAdd, for example "(1,1:2,3)";
            // TempName is a workbook path used instead of the default temp.xls when that file
            // exists.
            if (properties.ContainsKey("DataRange")) { m_DataRange = properties["DataRange"].ToString(); }
            if (properties.ContainsKey("TempName")) { m_TempName = properties["TempName"].ToString(); }

        }


        public override void SetEnable(string data1, string data2, string ques1, string ques2)
        {
            m_Data1 = data1;
            m_Data2 = data2;
        }
    }
}
