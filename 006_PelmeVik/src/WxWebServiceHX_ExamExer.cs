/*
 * Calls named operations on a WebServiceMethod supplied by the caller, passing the token first and
 * the other arguments in order as an object array. Each reply is converted to the expected type.
 * Any exception is swallowed: GetModeImgSize and GetWXEntryModeParam then return null and
 * CommitWXData returns -1.
 */
using System;
using System.Windows.Forms;
using System.Web.Services;
using System.Web.Services.Protocols;
using Melvolin.ZenvoTec.ExamExer;
using MELVOLIN.ZenvoTec.Utils;

namespace PelmeVik
{
    /// <summary>
    /// 此子类做为WxWebServiceHX中针线录入组件，ZZ录入，多页答卷录入三种模式服务扩展补充
    /// </summary>
    public class WxWebServiceHX_ExamExer
    {
        public int[] GetModeImgSize(WebServiceMethod WebSvr, string token,int pid,int nbid,int nfid,int nimgSeq,int isCut,int cutX,int cutY,int cutW,int cutH,int isBinV)
        {
            int[] imgSizes = null;
            try
            {
                object objRet = WebSvr.GetResult("GetModeImgSize", new object[] { token, pid, nbid, nfid, nimgSeq, isCut, cutX, cutY, cutW, cutH, isBinV });

                // as yields null when the reply is not an int[], so a reply of the wrong type
                // looks the same as a failed call.
                imgSizes = objRet as int[];
            }
            catch
            {
            }
            return imgSizes;
        }

        public string[] GetWXEntryModeParam(WebServiceMethod WebSvr, string token, int tempID, int ctrlNo,  int mode)
        {
            string[] msgRet = null;
            try
            {
                object objRet = WebSvr.GetResult("GetWXEntryModeParam", 
                    new object[] { token,tempID,ctrlNo,mode});

                // As above, a reply that is not a string[] becomes null.
                msgRet = objRet as string[];
            }
            catch
            {
            }
            return msgRet;
        }
        


        //提交异机录入组件数据
        public int CommitWXData(WebServiceMethod WebSvr, string token,
            string projectID,
            string batchID,
            string workName,
            int status,
            string actInfo,
            byte[] data)
        {
            int CommitSta = -1;
            try
            {
                object objRet = WebSvr.GetResult("CommitWXData", 
                    new object[] 
                    { token,projectID,batchID,workName,status,actInfo,data});

                // Convert.ToInt32 turns a null reply into 0 and throws on a non-numeric one, which
                // the catch turns into -1.
                CommitSta = Convert.ToInt32(objRet);
            }
            catch
            {
            }
            return CommitSta;
        }
    }
}
