/*
 * Describes a rectangular region with a control number and a sequence, which can be marked as a
 * head, a dock area or invalid, and serialises it through IReg. getValid and getXmlText filter
 * alike: an invalid or dock-area region reports invalid and produces an empty string, so
 * containers that check getValid before appending skip it. A head region writes only its control
 * number. Any other region writes its geometry and control number and may carry an extra EXP
 * attribute.
 */
namespace MELVOLIN.ZenvoTec.Utils
{
    public class Reg : IReg
    {
        private bool m_isValid = true;        
        private bool m_isDockArea = false;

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

        private int m_seq = 0;
        public int Seq
        {
            get { return m_seq; }
            set { m_seq = value; }
        }

        private int m_ctrlNo = 0;
        public int CtrlNo
        {
            get { return m_ctrlNo; }
            set { m_ctrlNo = value; }
        }

        private bool m_isHead = false;

        /// <summary>
        /// The loop this region is linked to, set from outside through curLoop.
        /// </summary>
        private RegLoop m_regLoop = null;

        private bool m_IsAdd = false;

        public bool IsAdd
        {
            get { return m_IsAdd; }
            set { m_IsAdd = value; }
        }

        public bool IsDockArea
        {
            get { return m_isDockArea; }
            set { m_isDockArea = value; }
        }

        public bool isValid
        {
            get { return m_isValid; }
            set { m_isValid = value; }
        }

        public RegLoop curLoop
        {
            get { return m_regLoop; }
            set { m_regLoop = value; }
        }

        public bool isHead
        {
            get { return m_isHead; }
            set { m_isHead = value; }
        }

        int IReg.getSeq()
        {
            return m_seq;
        }

        int IReg.getCtrlNo()
        {
            return m_ctrlNo;
        }
        
        bool IReg.isGroup()
        {
            return false;
        }

        bool IReg.getValid()
        { 
            // A dock area reports invalid whatever m_isValid holds.
            if(m_isDockArea)
                return false;

            return m_isValid;
        }

        /// <summary>
        /// When IsExp is set, getXmlText adds ExpMsg to a REG element as the EXP attribute; head
        /// regions ignore both fields.
        /// </summary>
        public bool IsExp = false;
        public string ExpMsg = "";

        string IReg.getXmlText()
        {
            // Both checks return an empty string, so a caller that serialises without calling
            // getValid first still gets nothing for such a region.
            if (!isValid) return "";            
            if (IsDockArea)    return "";

            string node;
            if (m_isHead)
            {
                node = string.Format("<HEAD CTRLNO=\"{0:G}\" />", CtrlNo);
            }
            else
            {
                node = string.Format("<REG W=\"{0:G}\" H=\"{1:G}\" X=\"{2:G}\" Y=\"{3:G}\" CTRLNO=\"{4:G}\" />",
                    width, height, X, Y, CtrlNo);

                // The built string is parsed again and the attribute is added through XmlDocument,
                // so OuterXml escapes quotes, ampersands and angle brackets in ExpMsg instead of
                // splicing it in raw.
                if (IsExp)
                {
                    // 加上額外的訊息
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                    doc.LoadXml(node);

                    System.Xml.XmlNode cn = doc.SelectSingleNode("//REG");

                    System.Xml.XmlAttribute att = doc.CreateAttribute("EXP");
                    att.Value = ExpMsg;
                    cn.Attributes.Append(att);

                    node = cn.OuterXml;
                }
            }

            return node;
        }
    }
}
