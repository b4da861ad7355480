/*
 * Holds a line's position and size and implements IReg, so a line can be serialised next to
 * regions. Its sequence and control numbers are fixed at 0, it is never a group, it always reports
 * valid, and it emits a single self-closing LINE element.
 */
namespace MELVOLIN.ZenvoTec.Utils
{
    public class Line : IReg
    {
        private int m_X = 0;
        private int m_Y = 0;
        private int m_width = 0;
        private int m_height = 0;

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

        // IReg物件        
        int IReg.getSeq()
        {
            return 0;
        }

        int IReg.getCtrlNo()
        {
            return 0;
        }

        /// <summary>
        /// Defaults to 1 and is written out as the IsV attribute. Any int is accepted, so values
        /// other than 0 and 1 pass straight through.
        /// </summary>
        private int m_IsVLine = 1;
        public int IsVLine
        {
            get { return m_IsVLine; }
            set { m_IsVLine = value; }
        }

        bool IReg.isGroup()
        {
            return false;
        }

        bool IReg.getValid()
        {
            return true;
        }

        /// <summary>
        /// Format placeholder 4 (IsVLine) comes first in the template so IsV leads the element. For
        /// example, width 64, height 64, X 0, Y 21 and IsVLine 1 give the sample shown below.
        /// </summary>
        string IReg.getXmlText()
        {
            //<LINE IsV="1" W="64" H="64" X="0" Y="21" />
            string node = string.Format("<LINE IsV=\"{4:G}\" W=\"{0:G}\" H=\"{1:G}\" X=\"{2:G}\" Y=\"{3:G}\" />",
                    width, height, X, Y, IsVLine);
            return node;
        }
    }
}
