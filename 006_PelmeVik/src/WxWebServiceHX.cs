/*
 * A thin client over the WX_WebServiceHX.Service proxy covering entry tasks, rework, workload,
 * data commits and error reports. Each method creates a new proxy, forwards its arguments
 * unchanged and returns the reply. Any exception is swallowed and replaced by a fixed value: null
 * for arrays and tables, false for bool and -1 for int. A null or false result can therefore mean
 * either a real reply or a failed call.
 */
using System.Data;

namespace PelmeVik
{
    public class WxWebServiceHX
    {
        #region 获取作业任务  作业修改

        /// <summary>
        /// 获取作业任务信息
        /// </summary>
        /// <param name="typist">录入员openid</param>
        /// <param name="mode">0,首次； 1,修改</param>
        /// <returns></returns>
        public string[] GetWebEntryWorkFromSG(string typist, int mode)
        {
            // Stays null if the proxy cannot be created or the call throws. mode is passed on as
            // given; the summary lists 0 and 1.
            string[] ret = null;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                ret = sv.GetWebEntryWorkFromSG(typist, mode);
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// 录入返工
        /// </summary>
        /// <param name="typistid">openid</param>
        /// <returns></returns>
        public bool CancelEntryWork(string typistid, string projectid, string batch)
        {
            // false covers both a refusal from the service and a failed call.
            bool ret = false;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                ret = sv.CancelEntryWork(typistid, projectid, batch);
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// 当前任务是否有主
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="batchID"></param>
        /// <returns></returns>
        public bool IsMyDoingWork(string typistid, string projectID, string batchID)
        {
            // false on any exception, the same as the service answering no.
            bool ret = false;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                ret = sv.IsMyDoingWork(typistid,projectID,batchID);
            }
            catch
            {
            }
            return ret;

        }
        #endregion


        #region 工作量 
        /// <summary>
        /// 获取录入员当月工作量
        /// </summary>
        /// <param name="typistid">录入员openid</param>
        /// <returns>返回录入员,流程名,日期,数量 信息</returns>
        public DataTable GetWebWorkload(string typistid)
        {
            // null on failure. The table's columns come from the service reply as they are.
            DataTable ret = null;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                ret = sv.GetWebWorkload( typistid);
            }
            catch
            {
            }
            return ret;
        }

        #endregion

        #region
        /// <summary>
        /// 提交数据
        /// </summary>
        /// <param name="userID">用户id（录入员身份证）</param>
        /// <param name="projectID">任务id</param>
        /// <param name="batchID">批次id</param>
        /// <param name="workName">操作项名</param>
        /// <param name="status">状态</param>
        /// <param name="actInfo">附加信息</param>
        /// <param name="data">二进制数据</param>
        /// <returns></returns>
        public int CommitData(
            string userID,
            string projectID,
            string batchID,
            string workName,
            int status,
            string actInfo,
            byte[] data)
        {
            // -1 marks a failed call; any other number is the service's own return value, passed
            // through.
            int ret = -1;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                ret = sv.CommitData(userID, projectID, batchID, workName, status, actInfo, data);
            }
            catch
            {

            }
            return ret;
        }
        #endregion

        #region 错误报告


        public int GetErrRptCnt(string typist)
        {
            // -1 marks a failed call, which a caller can tell apart from a real count of 0.
            int Cnt = -1;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                Cnt = sv.GetErrRptCnt(typist);
            }
            catch
            {
            }
            return Cnt;
        }

        public string[] GetErrRpt(string typist)
        {
            // null when the call fails.
            string[] Items = null;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                Items = sv.GetErrRpt(typist);
            }
            catch
            {
            }
            return Items;
        }

        public string[] GetErrRptDetail(string typist, string errkeyinfo)
        {
            // null when the call fails, as with GetErrRpt.
            string[] Items = null;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                Items = sv.GetErrRptDetail(typist,errkeyinfo);
            }
            catch
            {
            }
            return Items;
        }

        public string[] GetComplaintItem(string typist)
        {
            // null when the call fails.
            string[] Items = null;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                Items = sv.GetComplaintItem(typist);
            }
            catch
            {
            }
            return Items;
        }

        public bool ComplaintErr(string typist, string ErrKeyInfo, string AppealInfo)
        {
            // false when the call fails, the same as a false reply.
            bool ret = false;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                ret = sv.ComplaintErr(typist,ErrKeyInfo,AppealInfo);
            }
            catch
            {
            }
            return ret;
        }

        public bool FinishErrRpt(string typist, string[] keys)
        {
            // keys is forwarded as given; false when the call fails.
            bool ret = false;
            try
            {
                PelmeVik.WX_WebServiceHX.Service sv = new WX_WebServiceHX.Service();
                ret = sv.FinishErrRpt(typist, keys);
            }
            catch
            {
            }
            return ret;
        }

        #endregion 错误报告
    }
}
