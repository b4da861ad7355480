/*
 * Holds one certificate's ID, its name and description in Chinese or Japanese, its pass state, a
 * level value and its exam list. IsJp decides which language's fields SetInfo writes and which
 * ones CertName and CertDesp read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class BaseCertInfo
    {
        public int CertID = 0;
        private string m_CnName = "";
        private string m_JpName = "";
        private string m_CnDesp = "";
        private string m_JpDesp = "";
        private Boolean m_IsJp = false;
        private Boolean m_IsPass = false;
        private int m_LoveLev = 0;
        public List<CertTestInfo> ExamList = new List<CertTestInfo>();

        public string CertName
        {
            get
            {
                if (IsJp)
                    return m_JpName;
                else
                    return m_CnName;
            }
        }
        public string CertDesp
        {
            get
            {
                if (IsJp)
                    return m_JpDesp;
                else
                    return m_CnDesp;
            }
        }
        public Boolean IsPass
        {
            get { return m_IsPass; }
        }
        public String PassPrompt
        {
            get
            {
                // The prompt text is looked up in StrDic by key: BC001 when the certificate is
                // passed, BC002 otherwise.
                if (IsPass)
                    return StrDic.GetStr("BC001");
                else
                    return StrDic.GetStr("BC002");
            }
        }
        public Boolean IsJp
        {
            get
            {
                return m_IsJp;
            }
            set
            {
                m_IsJp = value;
            }
        }
        public int LoveLev
        {
            get { return m_LoveLev; }
        }

        /// <summary>
        /// IsJp must be set before SetInfo, because the name and description go only into the
        /// current language's fields. If IsJp is flipped afterwards, CertName and CertDesp return
        /// the other language's fields, which are empty by default.
        /// </summary>
        public void SetInfo(int bcid, string name, string desp, Boolean ispass, int love)
        {
            CertID = bcid;
            if (IsJp)
            {
                m_JpName = name;
                m_JpDesp = desp;
            }
            else
            {
                m_CnName = name;
                m_CnDesp = desp;
            }
            m_IsPass = ispass;
            m_LoveLev = love;
        }

    }
}
