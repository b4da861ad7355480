/*
 * Holds the typist ID, language flag and certificate list for a modal BaseCertFrm. It passes the
 * form's requests out to the host through three events: DoPrepCerts fills BCList, DoPrepData hands
 * over exam lists, and DoExamPass reports a finished exam by certificate ID.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class BCProc
    {
        public delegate List<BaseCertInfo> PrepCerts(string tid, int type, Boolean isjp);
        public delegate void PrepData(List<CertTestInfo> exams);
        public delegate void ExamPass(int bcid);
        public event PrepCerts DoPrepCerts;
        public event PrepData DoPrepData;
        public event ExamPass DoExamPass;

        public String TypistID = "";
        public Boolean IsJp = false;
        public List<BaseCertInfo> BCList = null;

        public void Show()
        {
            StrDic.InitStr();
            BaseCertFrm bcForm = new BaseCertFrm();
            bcForm.MyProc = this;
            bcForm.ShowDialog();
        }

        //根据类型取得和输入员有关的认定资格信息
        public void GetBCInfo(int type)
        {
            // With no DoPrepCerts handler, BCList keeps its previous value, which is null until a
            // handler has filled it.
            if (DoPrepCerts != null)
                BCList = DoPrepCerts(TypistID, type, IsJp);
        }

        //将相应的练习题目列表转移给主程序
        public void RunPrepData(List<CertTestInfo> exams)
        {
            DoPrepData(exams);
        }

        //结业考试完成之后
        public void FinishExam(int bcid)
        {
            if (DoExamPass != null)
                DoExamPass(bcid);
        }
    }
}
