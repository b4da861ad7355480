/*
 * Holds one row of IReg items (regions, groups or lines) with its own geometry and validity flag.
 * The lookups map an index or a control number to a member's sequence. getXmlText wraps the XML of
 * each member that reports valid in a REGROW element.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class RegLoopRow
    {
        private List<IReg> m_ireg = new List<IReg>();

        private bool m_isValid = false;
        public bool IsValid
        {
            get { return m_isValid; }
            set { m_isValid = value; }
        }

        public void addReg(IReg r)
        {
            m_ireg.Add(r);
        }

        public List<IReg> getRegList()
        {
            return m_ireg;
        }

        /// <summary>
        /// Returns -1 for an out-of-range index, while GetSeqByCtrlNo returns 0 when nothing
        /// matches.
        /// </summary>
        public int GetSeqById(int idx)
        {
            if ((idx < 0) || (idx >= m_ireg.Count))
                return -1;

            return m_ireg[idx].getSeq();
        }

        /// <summary>
        /// The first match in insertion order wins. Line members report control number 0, so a
        /// lookup for 0 can hit a line and return its fixed sequence 0.
        /// </summary>
        public int GetSeqByCtrlNo(int ctrlNo)
        {
            foreach (IReg reg in m_ireg)
            { 
                if(reg.getCtrlNo() == ctrlNo)
                    return reg.getSeq();
            }

            return 0;
        }

        public string getXmlText()
        {
            StringBuilder sb = new StringBuilder();
            // ISVALID is written as 1 or 0, and the row is serialised whatever that flag holds.
            sb.Append(string.Format("<REGROW W=\"{0:G}\" H=\"{1:G}\" X=\"{2:G}\" Y=\"{3:G}\" ISVALID=\"{4:G}\">\r\n",
                width, height, X, Y , m_isValid ? 1 : 0));

            for (int i = 0; i < m_ireg.Count; i++)
            {
                IReg reg = m_ireg[i];

                if(reg.getValid())
                    sb.AppendLine(reg.getXmlText());
            }
            sb.Append("</REGROW>");
            return sb.ToString();
        }

        private int m_X = 0;
        public int X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        private int m_Y = 0;
        public int Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        private int m_width = 0;
        public int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        private int m_height = 0;
        public int height
        {
            get { return m_height; }
            set { m_height = value; }
        }
    }
}
