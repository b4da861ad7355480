/*
 * Holds an ordered list of RegLoopRow rows plus a control number, a declared row number, geometry
 * and a dock area, and serialises them as a REGLOOP element that contains each row's XML.
 * GetCtrlSeq looks up, within one row, the sequence of the member with a given control number.
 * RowNo, written as ROWNUM, is set on its own and is not derived from the number of rows added.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class RegLoop
    {
        // 旋鈕號碼
        private int m_CtrlNo = 0;

        public int CtrlNo
        {
            get { return m_CtrlNo; }
            set { m_CtrlNo = value; }
        }

        private int m_RowNo = 0;

        public int RowNo
        {
            get { return m_RowNo; }
            set { m_RowNo = value; }
        }

        /// <summary>
        /// Counts the rows actually added, unlike RowNo.
        /// </summary>
        public int getRowCnt()
        {
            return m_rows.Count;
        }
        
        private List<RegLoopRow> m_rows = new List<RegLoopRow>();
        public void addRow(RegLoopRow row)
        {
            m_rows.Add(row);
        }

        public RegLoopRow getRow(int idx)
        {
            if((idx < 0) || (idx >= m_rows.Count))
                return null;

            return m_rows[idx];       
        }

        /// <summary>
        /// Returns the live list; rows added through it are counted and serialised the same as rows
        /// added through addRow.
        /// </summary>
        public List<RegLoopRow> getRowList()
        {
            return m_rows;
        }

        private int m_X = 0;
        private int m_Y = 0;

        /// <summary>
        /// Returns 0 both for an out-of-range row index and when the row has no member with that
        /// control number, so a result of 0 cannot be told apart from a real sequence of 0.
        /// </summary>
        public int GetCtrlSeq(int ctrlNo , int rowidx)
        {
            if ((rowidx < 0) || (rowidx >= m_rows.Count))
                return 0;

            RegLoopRow row = m_rows[rowidx];

            return row.GetSeqByCtrlNo(ctrlNo);
        }

        /// <summary>
        /// Xml 格式
        /// </summary>
        public string getXmlText()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("<REGLOOP W=\"{0:G}\" H=\"{1:G}\" X=\"{2:G}\" Y=\"{3:G}\""
                + " CTRLNO=\"{4:G}\" ROWNUM=\"{5:G}\" DockArea=\"{6:G}\">", width, height, X, Y , CtrlNo, m_RowNo, DockArea));
            
            // Each row's XML is followed by CRLF. Rows are written whatever their IsValid flag
            // holds.
            for (int i = 0; i < m_rows.Count; i++)
            {
                RegLoopRow regrow = m_rows[i];
                sb.Append(regrow.getXmlText());
                sb.Append("\r\n");
            }
            sb.Append("</REGLOOP>");
            return sb.ToString();
        }

        public int getCtrlNo()
        {
            return m_CtrlNo;
        }

        public int X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public int Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        private int m_width = 0;
        private int m_height = 0;

        public int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public int height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        private int m_dockarea = 0;

        public int DockArea
        {
            get { return m_dockarea; }
            set { m_dockarea = value; }
        }

    }
}
