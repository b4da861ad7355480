/*
 * Abstract base for an entry task. Subclasses build and submit the answer table, either as web
 * controls or as a WinForms TableLayoutPanel, and produce error-report markup. The base class
 * supplies policy lookups that run only on the inner network, reading help paths, scoring rules
 * and time limits through SqlText. It also supplies RetSelItems, which stores one answer per image
 * in an EntryData record, builds a comma-separated activity string, and can commit both through
 * WxWebServiceHX.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Melvolin.ZenvoTec.ExamExer;
using MELVOLIN.ZenvoTec.Utils;

namespace PelmeVik
{
    public abstract class WXEntryBase
    {
        /// <summary>
        /// Read from Config on each access. Each lookup method below throws when it is false.
        /// </summary>
        public bool isInnerNetCall { get { return Config.isInnerNetCall; } }
        public string ExamExer_Token = "";
        public Melvolin.ZenvoTec.ExamExer.WebServiceMethod ExamExer_WebService;
        /// <summary>
        /// Static, so one setting applies to every instance.
        /// </summary>
        public static bool IsShowMixRedFrame = false;
        public string WXEntryCtrlParm = "";
        public string AnswerImage_2428 = "";
        public GetMixSandDelegate GetMixSandFun;

        public delegate byte[] GetMixSandDelegate(int workMode, int tempID, int ctrlNo, string ans, int rate, bool isRightSand);

        /// <summary>
        /// Web variant. Besides the table, it returns the submit-check script and two mix counts,
        /// which SubmitSolution takes back as inputs.
        /// </summary>
        public abstract System.Web.UI.WebControls.Table GenerateTableGUI(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out string WebJs_FunSubmitCheck_Code, out int FxMixNum, out int ZxMixNum);
        public abstract bool SubmitSolution(int pid, string bid, string[] imgNIndexList, string tableInnerHtml, string workName, string typistId, DateTime workBeginTime, DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, int FxMixNum, int ZxMixNum);
        
        public abstract void Get_MyErrReportInfo(string myErrProPici
                                                    , string myErrImgGID, string myErrImgSID
                                                    , string myErrCutID
                                                    , string myErrLrPiciID, string myErrPoiID, string myErrStepID
                                                    , string myErrKouChu, string myErrDataInfo
                                                    , string bodywidth
                                                    , out string htmlA, out string htmlB, out string lrTxt
                                                    , out string htmlA_IE7, out string htmlB_IE7);

        /// <summary>
        /// Desktop variant. It returns the panel along with check actions, a shortcut-key handler
        /// and the mix counts later passed to SubmitSolution_ForPC, which also returns job bytes
        /// and activity text.
        /// </summary>
        public abstract TableLayoutPanel GenerateTableGUI_ForPC(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out List<Action<TableLayoutPanel>> PC_ActionCheckFunList, List<byte[]> imgBytesInfo, out int FxMixNum, out int ZxMixNum, out Action<System.Windows.Forms.KeyEventArgs> DEF_ShortcutKey);
        public abstract bool SubmitSolution_ForPC(int pid, string bid, string[] imgNIndexList, TableLayoutPanel tableLayoutPanel, string workName, string token, DateTime workBeginTime, DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, EntryData ed, out byte[] JobBuffBytes, out string JobActInfo, int FxMixNum, int ZxMixNum, string typistId_NoRightVer);

        /// <summary>
        /// 获取规范助手页面Url
        /// </summary>
        /// <param name="poliID">策略代码</param>
        /// <param name="stepID">工序号</param>
        /// <returns>规范助手页面Url</returns>
        public string GetHelpHtmlPath(int poliID, int stepID)
        {
            // Returns the help page path that SqlText finds for the policy and step pair. The
            // catch only rethrows, so both lookup errors and the outside-network error reach the
            // caller.
            try
            {
                if (this.isInnerNetCall == true)
                {
                    string helpPath = SqlText.Get_HelpPathInfo(poliID.ToString(), stepID.ToString());
                    return helpPath;
                }
                else
                {
                    throw new Exception("GetHelpHtmlPath is InnerNetFun!");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds an HTML snippet of scoring rules from the first policy row. BM_BYIMG text must
        /// parse as a boolean and chooses which counting label is shown. The BM_WORK_FACTOR and
        /// BM_ERR_FACTOR values are shown on their own lines. For example, true, 1.5 and 2 give a
        /// heading and three &lt;br /&gt;-separated lines. When no row is found, it throws.
        /// </summary>
        public string GetJFHtml(int poliID, int stepID)
        {
            try
            {
                if (this.isInnerNetCall == true)
                {
                    DataTable dt = SqlText.Get_PoliDetailInfo(poliID.ToString(), stepID.ToString());
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        bool byImg = Convert.ToBoolean(dt.Rows[0]["BM_BYIMG"].ToString());
                        double work = Convert.ToDouble(dt.Rows[0]["BM_WORK_FACTOR"].ToString());
                        double err = Convert.ToDouble(dt.Rows[0]["BM_ERR_FACTOR"].ToString());
                        string str = "";
                        str += "<br />【微录入-内测】当前作业积分核算规则";
                        str += "<br />核算方式:每" + (byImg ? "\"图片\"" : "\"文字\"");
                        str += "<br />录入正确累积(" + work + ")积分";
                        str += "<br />录入错误扣减(" + err + ")积分";
                        return str;
                    }
                    else
                    {
                        throw new Exception("GetJFHtml 未知策略积分规则");
                    }
                }
                else
                {
                    throw new Exception("GetJFHtml is InnerNetFun!");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the step time limit from EW_LIMIT_TIME, or Config.WorkTimeLong when that column
        /// is blank. Every path returns a number or throws, so the nullable result is never null
        /// here. Non-numeric text fails in Convert.ToInt32.
        /// </summary>
        public int? GetWorkTimeLong(int poliID, int stepID)
        {
            try
            {
                if (this.isInnerNetCall == true)
                {
                    DataTable dt = SqlText.Get_PoliDetailInfo(poliID.ToString(), stepID.ToString());
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        int workTimeLong = 0;
                        if (dt.Rows[0]["EW_LIMIT_TIME"].ToString().Trim() == "")
                        {
                            workTimeLong = Config.WorkTimeLong;
                        }
                        else
                        {
                            workTimeLong = Convert.ToInt32(dt.Rows[0]["EW_LIMIT_TIME"].ToString());
                        }
                        return workTimeLong;
                    }
                    else
                    {
                        throw new Exception("GetWorkTimeLong 未知策略录入时长规则");
                    }
                }
                else
                {
                    throw new Exception("GetWorkTimeLong is InnerNetFun!");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 文后选项作业 提交
        /// </summary>
        /// <param name="pid">批次号</param>
        /// <param name="bid">名单号</param>
        /// <param name="imgNIndex_ResultList">图像文本化结果（选项序号串）</param>
        /// <param name="workName">作业人</param>
        /// <param name="typistId">作业人</param>
        /// <param name="workTime">作业耗时（以分钟为单位）</param>
        /// <param name="msg">返回的消息</param>
        /// <param name="finishTime">完成时间</param>
        /// <param name="act_pages">工作量计算（页数）</param>
        /// <param name="act_items">工作量计算（题目数）</param>
        /// <param name="ed">作业数据对象</param>
        /// <param name="SubmitSor">提交方式，1:经服务接口提交</param>
        /// <param name="token">java平台Token</param>
        /// <param name="JobBuffBytes">生作业录入记录3可变长，是EntryData对象的序列化，该对象封装了作业数据和行为数据(时间/字符数量等信息)</param> 
        /// <param name="JobActInfo">生作业录入记录4可变长，(转存到JOB_DATA_IMG，供统计代码或转存查询功能)</param>
        /// <returns>true/false</returns>
        public bool RetSelItems(int pid, string bid, string[] imgNIndex_ResultList, string workName, string typistId, int workTime, string finishTime, out string msg, int act_pages, int act_items, EntryData ed, int SubmitSor, string token, out  byte[] JobBuffBytes, out string JobActInfo, int MixNum, int act_charCnt)
        {
            // Both outputs get values before the first return, so every failure path still leaves
            // them assigned.
            JobBuffBytes = null;
            JobActInfo = "";
            // A negative result means an entry step already exists for this batch, so the
            // submission is refused before any data is added.
            if (ed.addEntryStep(workName, typistId) < 0)//作业前检查作业记录
            {
                msg = "提交失败(已录入该批次作业)";
                return false;
            }
            else
            {
                string[] results = imgNIndex_ResultList;

                // Exactly one answer per image is required. A mismatch returns false after
                // addEntryStep has already run.
                if (ed.getImgsCnt() != results.Length)
                {
                    msg = "答案数量不对";
                    return false;
                }
                // Answer i is stored against image i, with an empty final argument on every call.
                for (int i = 0; i < ed.getImgsCnt(); i++)
                {
                    ed.addData(i, workName, results[i].ToString(), "");
                }

                // Taken only after all answers are added, so the buffer holds every one of them.
                // It is both sent and returned as JobBuffBytes.
                byte[] jRec = ed.GetDataBuf();
                string submitTimeAct;
                {
                    // finishTime is parsed with the current culture and reformatted as a 14-digit
                    // timestamp. Text that cannot be parsed throws out of this method.
                    DateTime submitTimeParse = Convert.ToDateTime(finishTime);
                    submitTimeAct = submitTimeParse.ToString("yyyyMMddHHmmss");
                }

                // Page and item counts come straight from act_pages and act_items, and the word
                // count from act_charCnt; ikc stays 0.
                int pc = 0;//pageCount Y
                int ic = 0;//itemCount Y
                int wc = 0;//wordCount N
                int ikc = 0;
                int wkc = 0;
                pc = act_pages;
                ic = act_items;
                wc = act_charCnt;
                ikc = 0;
                wkc = 0;

                #region 执行作业提交
                // Fields in order: time, pages, items, characters, ikc, MixNum, timestamp, three
                // zeros, two empty fields, then act_charCnt again. Example: workTime 5, 2 pages,
                // 10 items, 300 characters and MixNum 1 give
                // "5,2,10,300,0,1,<timestamp>,0,0,0,,,300".
                string join = workTime + "," + pc + "," + ic + "," + wc + "," + ikc + "," + MixNum + "," + submitTimeAct + ",0,0,0,,," + act_charCnt + "";

                //执行经服务接口录数据库
                int rt = -1;
                // Only SubmitSor 1 sends anything. Any other value leaves rt at -1; the caller
                // submits the returned job data itself.
                if (SubmitSor == 1)
                {
                    WxWebServiceHX svcsHx = new WxWebServiceHX();
                    // Sends typistId, the batch, the list number, the worker name and the fixed
                    // value 9, together with the activity string and the record buffer.
                    rt = svcsHx.CommitData(typistId, pid.ToString(), bid, workName, 9, join, jRec);//作业提交
                }
                else
                {
                }
                #endregion

                // Both outputs are set whether or not the service was called.
                JobBuffBytes = jRec;
                JobActInfo = join;

                // The service's zero return counts as success; -1 (a failed call) or any other
                // value counts as failure.
                if (SubmitSor != 1 || rt == 0)
                {
                    msg = "提交成功";
                    return true;
                }
                else
                {
                    msg = "提交失败";
                    return false;
                }
            }
        }
    }

}
