/*
 * Groups Reg items stacked either vertically (Mode 1) or horizontally (any other Mode) and keeps
 * the group's width and height equal to the stacked extent of its members. addReg appends an item
 * and recomputes the size from the whole list, so Mode should be set before items are added;
 * changing it later has no effect until the next addReg. IsExp and ExpMsg combine the members'
 * values. getXmlText wraps each valid member's XML in a REGGROUP element that records the mode,
 * control number and dock area.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class RegGroup : IReg
    {
        /// <summary>
        /// 1 selects vertical stacking; addReg and getXmlText treat every other value as
        /// horizontal.
        /// </summary>
        private int m_mode = 1; // 1: v , 0 : h

        private int m_X = 0;
        private int m_Y = 0;
        private int m_width = 0;
        private int m_height = 0;
     
        /// <summary>
        /// True when at least one non-null member has IsExp set; an empty list gives false.
        /// </summary>
        public bool IsExp
        {
            get
            {
                for (int i = 0; i < m_regList.Count; i++)
                {
                    if (m_regList[i] != null)
                    {
                        if (m_regList[i].IsExp)
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Joins the ExpMsg of each non-null flagged member in list order with no separator. For
        /// example, messages "a" and "b" give "ab".
        /// </summary>
        public string ExpMsg
        {
            get
            {
                string ret = "";
                for (int i = 0; i < m_regList.Count; i++)
                {
                    if (m_regList[i] != null)
                    {
                        if (m_regList[i].IsExp)
                            ret+= m_regList[i].ExpMsg;
                    }
                }

                return ret;
            }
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

        private int m_seq = 0;
        public int Seq
        {
            get { return m_seq; }
            set { m_seq = value; }
        }

        //-- dock区域
        private int m_dockArea = 0;

        public int DockArea
        {
            get { return m_dockArea; }
            set { m_dockArea = value; }
        }

        public int Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }

        private List<Reg> m_regList = new List<Reg>();
        /// <summary>
        /// Returns the live list, so items added through it bypass addReg and do not update width
        /// or height.
        /// </summary>
        public List<Reg> getRegList()
        {
            return m_regList;
        }

        private int m_ctrlNo = 0;
        public int CtrlNo
        {
            get { return m_ctrlNo; }
            set { m_ctrlNo = value; }
        }

        int IReg.getSeq()
        {
            return m_seq;
        }

        private bool m_IsAdd = false;
        public bool IsAdd
        {
            get { return m_IsAdd; }
            set { m_IsAdd = value; }
        }
        bool IReg.getValid()
        {
            return true;
        }

        int IReg.getCtrlNo()
        {
            return m_ctrlNo;
        }

        bool IReg.isGroup()
        {
            return true;
        }

        /// <summary>
        /// Width and height are reset and rebuilt from every member on each call, not adjusted by
        /// the new item alone. Members must not be null, because the loops read each one's size.
        /// </summary>
        public void addReg(Reg r)
        {
            m_regList.Add(r);

            m_width  = 0;
            m_height = 0;

            // 對齊行列
            if (m_mode == 1) // 垂直
            {
                // Vertical: heights add up and the width is the widest member. For example, 40x20
                // and 60x30 give 60x50.
                for (int i = 0; i < m_regList.Count; i++)
                {
                    Reg reg = m_regList[i];

                    m_height += reg.height;

                    if (reg.width > m_width)
                        m_width = reg.width;
                }
            }
            else // 水平
            {
                // Horizontal: widths add up and the height is the tallest member. For example,
                // 40x20 and 60x30 give 100x30.
                for (int i = 0; i < m_regList.Count; i++)
                {
                    Reg reg = m_regList[i];

                    m_width += reg.width;

                    if (reg.height > m_height)
                        m_height = reg.height;
                }
            }                        
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        public Reg getRow(int idx)
        { 
            if((idx < 0) || (idx >= m_regList.Count))
                return null;

            return m_regList[idx];
        }

        public int getItemCnt()
        {
            return m_regList.Count;
        }

        private RegLoop m_regLoop = null;
        public RegLoop curLoop
        {
            get { return m_regLoop; }
            set { m_regLoop = value; }
        }

        string IReg.getXmlText()
        {
            StringBuilder sb = new StringBuilder();

            string mode = "";
           
            // The MODE attribute holds the Chinese word for vertical or horizontal, not the
            // numeric mode.
            if (Mode == 1)
                mode = "垂直";
            else
                mode = "水平";

            sb.AppendLine(string.Format("<REGGROUP MODE=\"{0:G}\" CTRLNO=\"{1:G}\" DockArea=\"{2:G}\">",
            mode , CtrlNo , DockArea));

            for (int i = 0; i < m_regList.Count; i++)
            {
                IReg reg = m_regList[i];

                // Members that report invalid, whether through the invalid flag or as a dock area,
                // are left out entirely.
                if (reg.getValid())
                {
                    sb.AppendLine(reg.getXmlText());
                }
            }

            sb.Append("</REGGROUP>");
            
            return sb.ToString();
        }
    }
}
