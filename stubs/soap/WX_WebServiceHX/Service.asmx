<%@ WebService Language="C#" Class="Service" %>
<%@ Assembly Name="SoapHost" %>
<%@ Assembly Name="System.Data" %>
// Stand-in for the WX_WebServiceHX "Service" server, answering from stubs/soap/data (wxtasks.txt,
// errrpt.txt) and the state earlier calls stored in stubs/soap/state.
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;

[WebService(Namespace = "http://tempuri.org/")]
public class Service : WebService
{
    // wxtasks.txt 的行为 项目ID, 批次ID, 作业名, 工作模式, 作业参数；state/taken.txt 记录 录入员, 项目ID, 批次ID
    [WebMethod]
    public string[] GetWebEntryWorkFromSG(string typist, int mode)
    {
        List<string[]> commits = StubData.Read("state/commits.txt");
        List<string[]> taken = StubData.Read("state/taken.txt");
        string[] task = null;
        foreach (string[] t in StubData.Read("wxtasks.txt"))
        {
            bool done = commits.Exists(delegate(string[] c) { return c[1] == t[0] && c[2] == t[1]; });
            bool mine = commits.Exists(delegate(string[] c) { return c[0] == typist && c[1] == t[0] && c[2] == t[1]; });
            bool held = taken.Exists(delegate(string[] k) { return k[1] == t[0] && k[2] == t[1]; });
            bool heldByMe = taken.Exists(delegate(string[] k) { return k[0] == typist && k[1] == t[0] && k[2] == t[1]; });
            // 首次：先给自己未完成的任务，否则给第一个空闲任务；修改：给自己最后提交的任务
            if (mode == 0 && !done && (heldByMe || !held && task == null)) task = t;
            if (mode == 1 && mine) task = t;
        }
        if (task == null) return new string[0];
        if (!IsMyDoingWork(typist, task[0], task[1])) StubData.Add("state/taken.txt", typist, task[0], task[1]);
        return task;
    }

    [WebMethod]
    public bool CancelEntryWork(string typist, string projectID, string batch)
    {
        List<string[]> taken = StubData.Read("state/taken.txt");
        if (taken.RemoveAll(delegate(string[] k) { return k[0] == typist && k[1] == projectID && k[2] == batch; }) == 0) return false;
        StubData.Write("state/taken.txt", taken);
        return true;
    }

    [WebMethod]
    public bool IsMyDoingWork(string typist, string projectID, string batchID)
    {
        return StubData.Read("state/taken.txt").Exists(delegate(string[] k) { return k[0] == typist && k[1] == projectID && k[2] == batchID; });
    }

    // 当月工作量：按 作业名、日期 汇总 state/commits.txt 的提交次数
    [WebMethod]
    public DataTable GetWebWorkload(string typist)
    {
        DataTable dt = new DataTable("Workload");
        dt.Columns.Add("录入员");
        dt.Columns.Add("流程名");
        dt.Columns.Add("日期");
        dt.Columns.Add("数量", typeof(int));
        foreach (string[] c in StubData.Read("state/commits.txt"))
        {
            string day = c[6].Substring(0, 10);
            if (c[0] != typist || !day.StartsWith(DateTime.Now.ToString("yyyy-MM"))) continue;
            DataRow[] rows = dt.Select("流程名 = '" + c[3].Replace("'", "''") + "' AND 日期 = '" + day + "'");
            if (rows.Length > 0) rows[0]["数量"] = (int)rows[0]["数量"] + 1;
            else dt.Rows.Add(typist, c[3], day, 1);
        }
        return dt;
    }

    [WebMethod]
    public int CommitData(string userID, string projectID, string batchID, string workName, int status, string actInfo, byte[] data)
    {
        CancelEntryWork(userID, projectID, batchID);
        return StubData.Commit(userID, projectID, batchID, workName, status, actInfo, data);
    }

    // errrpt.txt 的行为 录入员, 错误键, 然后 项目批次, 图组ID, 图ID, 切图ID, 录入批次ID, 流程ID, 步骤ID, 扣除, 数据信息
    // state/errfinished.txt 与 state/complaints.txt 记录已完成、已申诉的错误报告
    static List<string[]> Reports(string typist, bool open)
    {
        List<string[]> done = StubData.Read("state/errfinished.txt");
        return StubData.Read("errrpt.txt").FindAll(delegate(string[] r)
        {
            return r[0] == typist && !(open && done.Exists(delegate(string[] d) { return d[0] == typist && d[1] == r[1]; }));
        });
    }

    [WebMethod]
    public int GetErrRptCnt(string typist)
    {
        return Reports(typist, true).Count;
    }

    [WebMethod]
    public string[] GetErrRpt(string typist)
    {
        return Reports(typist, true).ConvertAll(delegate(string[] r) { return r[1]; }).ToArray();
    }

    [WebMethod]
    public string[] GetErrRptDetail(string typist, string errKeyInfo)
    {
        string[] r = Reports(typist, false).Find(delegate(string[] e) { return e[1] == errKeyInfo; });
        if (r == null) return new string[0];
        string[] ret = new string[r.Length - 2];
        Array.Copy(r, 2, ret, 0, ret.Length);
        return ret;
    }

    [WebMethod]
    public string[] GetComplaintItem(string typist)
    {
        List<string[]> done = StubData.Read("state/complaints.txt");
        return Reports(typist, true).FindAll(delegate(string[] r) { return !done.Exists(delegate(string[] d) { return d[0] == typist && d[1] == r[1]; }); })
            .ConvertAll(delegate(string[] r) { return r[1]; }).ToArray();
    }

    [WebMethod]
    public bool ComplaintErr(string typist, string errKeyInfo, string appealInfo)
    {
        if (Array.IndexOf(GetComplaintItem(typist), errKeyInfo) < 0) return false;
        StubData.Add("state/complaints.txt", typist, errKeyInfo, appealInfo.Replace('\t', ' ').Replace('\n', ' '));
        return true;
    }

    [WebMethod]
    public bool FinishErrRpt(string typist, string[] keys)
    {
        List<string> open = new List<string>(GetErrRpt(typist));
        foreach (string k in keys)
            if (!open.Contains(k)) return false;
        foreach (string k in keys)
            StubData.Add("state/errfinished.txt", typist, k);
        return true;
    }
}
