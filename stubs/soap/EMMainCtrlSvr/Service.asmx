<%@ WebService Language="C#" Class="Service" %>
<%@ Assembly Name="SoapHost" %>
<%@ Assembly Name="System.Drawing" %>
// Stand-in for the EMMainCtrlSvr "Service" server, answering from stubs/soap/data and the state
// earlier calls stored in stubs/soap/state. Keep DataSet/DataTable out: the clients' run-time proxy
// compile references only System, System.Xml and System.Web.Services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Services;

[WebService(Namespace = "http://tempuri.org/")]
public class Service : WebService
{
    // 客户端程序包：files.txt 的行为 token, 版本, 0下载/其他删除, 相对路径
    [WebMethod]
    public int GetClientVerByToken(string token)
    {
        int ver = -1;
        foreach (string[] r in StubData.Read("client/files.txt"))
            if (r[0] == token) ver = Math.Max(ver, Convert.ToInt32(r[1]));
        return ver;
    }

    [WebMethod]
    public string[] GetFileServer(string token)
    {
        foreach (string[] r in StubData.Read("fileserver.txt"))
            if (r[0] == token) return new string[] { "1", r[1], r[2], r[3], r[4], r[5] };
        return new string[] { "" };
    }

    [WebMethod]
    public string[][] GetWebClientDirInfo(string localVerNo, string token)
    {
        List<string[]> list = new List<string[]>();
        foreach (string[] r in StubData.Read("client/files.txt"))
            if (r[0] == token && Convert.ToInt32(r[1]) > Convert.ToInt32(localVerNo)) list.Add(new string[] { r[3], r[2], r[1] });
        return list.ToArray();
    }

    [WebMethod]
    public byte[] GetClientFile(string relPath, int version)
    {
        foreach (string[] r in StubData.Read("client/files.txt"))
            if (Norm(r[3]) == Norm(relPath) && Convert.ToInt32(r[1]) == version)
                return File.ReadAllBytes(StubData.Path("client/" + r[0] + "/" + r[3].Replace('\\', '/')));
        throw new Exception("文件不存在: " + relPath + " " + version);
    }

    static string Norm(string path) { return path.Replace('\\', '/').ToLower(); }

    // users.txt 的行为 用户, 密码, 每日最少时段, 每日最多时段
    [WebMethod]
    public string DoLogin(string user, string password)
    {
        foreach (string[] r in StubData.Read("users.txt"))
        {
            if (r[0] != user || r[1] != password) continue;
            foreach (string[] t in StubData.Read("state/tokens.txt"))
                if (t[0] == user) return "1";
            string token = Guid.NewGuid().ToString("N");
            StubData.Add("state/tokens.txt", user, token);
            return token;
        }
        return "";
    }

    static string User(string token)
    {
        foreach (string[] t in StubData.Read("state/tokens.txt"))
            if (t[1] == token) return t[0];
        throw new Exception("Token无效");
    }

    static string[] UserRow(string user)
    {
        foreach (string[] r in StubData.Read("users.txt"))
            if (r[0] == user) return r;
        return null;
    }

    [WebMethod]
    public string[] WPGetMyTime(string token)
    {
        string user = User(token);
        string[] u = UserRow(user);
        List<string> ret = new List<string>(new string[] { DateTime.Now.ToString("yyyyMMdd"), u[2], u[3] });
        foreach (string[] h in StubData.Read("state/hours.txt"))
            if (h[0] == user) ret.AddRange(h[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        return ret.ToArray();
    }

    [WebMethod]
    public bool WPSaveMyTime(string token, int profType, string hours)
    {
        string user = User(token);
        string[] f = hours.Split(',');
        if (f[0].Length != 8 || (f.Length - 1) % 3 != 0) return false;
        List<string[]> rows = StubData.Read("state/hours.txt");
        rows.RemoveAll(delegate(string[] h) { return h[0] == user; });
        rows.Add(new string[] { user, profType.ToString(), string.Join(",", f, 1, f.Length - 1) });
        StubData.Write("state/hours.txt", rows);
        return true;
    }

    // 预约：plan.txt 的行为 开始HHmm, 结束HHmm, 人数；每天相同，预约日为明天
    static string WorkDay() { return DateTime.Now.AddDays(1).ToString("yyyyMMdd"); }

    static int Booked(string user, string day, string start)
    {
        int n = 0;
        foreach (string[] b in StubData.Read("state/bookings.txt"))
            if ((user == null || b[0] == user) && b[1] == day && (start == null || b[2] == start)) n++;
        return n;
    }

    [WebMethod]
    public string[] WPGetNewPlan(string token)
    {
        string user = User(token);
        string day = WorkDay();
        List<string> ret = new List<string>(new string[] { day });
        foreach (string[] s in StubData.Read("plan.txt"))
        {
            int left = Convert.ToInt32(s[2]) - Booked(null, day, s[0]);
            string status = Booked(user, day, s[0]) > 0 ? "2" : left > 0 ? "0" : "3";
            ret.AddRange(new string[] { status, s[0], s[1], Math.Max(left, 0).ToString(), s[3] });
        }
        return ret.ToArray();
    }

    [WebMethod]
    public string WPSaveBooking(string token, string workDay, string times)
    {
        string user = User(token);
        if (workDay != WorkDay()) return "预约日期已过期，请刷新";
        string[] t = times.Split(',');
        for (int i = 0; i + 1 < t.Length; i += 2)
        {
            string[] slot = StubData.Read("plan.txt").Find(delegate(string[] s) { return s[0] == t[i] && s[1] == t[i + 1]; });
            if (slot == null) return "没有" + t[i] + "开始的作业时段";
            if (Booked(user, workDay, t[i]) > 0) return t[i] + "开始的时段已经预约";
            if (Booked(null, workDay, t[i]) >= Convert.ToInt32(slot[2])) return t[i] + "开始的时段已预约满";
        }
        for (int i = 0; i + 1 < t.Length; i += 2)
            StubData.Add("state/bookings.txt", user, workDay, t[i], t[i + 1]);
        return "";
    }

    [WebMethod]
    public string WPCancelBooking(string token, string workDay, string reason)
    {
        string user = User(token);
        List<string[]> rows = StubData.Read("state/bookings.txt");
        if (rows.RemoveAll(delegate(string[] b) { return b[0] == user && b[1] == workDay; }) == 0) return "没有可以取消的预约";
        StubData.Write("state/bookings.txt", rows);
        StubData.Add("state/cancels.txt", user, workDay, reason.Replace('\t', ' ').Replace('\n', ' '));
        return "";
    }

    // worklog.txt 的行为 用户, 日期yyyyMMdd, 作业小时, 积分(空:未统计), 字符数
    [WebMethod]
    public string[] WPGetMonthStat(string token, string yyyyMM)
    {
        string user = User(token);
        SortedDictionary<string, string[]> days = new SortedDictionary<string, string[]>();
        List<string> users = new List<string>();
        int all = 0;
        foreach (string[] b in StubData.Read("state/bookings.txt"))
        {
            if (!b[1].StartsWith(yyyyMM)) continue;
            all++;
            if (!users.Contains(b[0])) users.Add(b[0]);
            if (b[0] == user) days[b[1]] = new string[] { "0", "", "0" };
        }
        foreach (string[] w in StubData.Read("worklog.txt"))
            if (w[0] == user && w[1].StartsWith(yyyyMM)) days[w[1]] = new string[] { w[2], w[3], w[4] };
        if (days.Count == 0) return null;
        int capacity = 0, mine = 0;
        double hours = 0;
        foreach (string[] s in StubData.Read("plan.txt")) capacity += Convert.ToInt32(s[2]);
        List<string> ret = new List<string>();
        foreach (KeyValuePair<string, string[]> d in days)
        {
            int my = Booked(user, d.Key, null), total = Booked(null, d.Key, null);
            mine += my;
            hours += Convert.ToDouble(d.Value[0]);
            ret.AddRange(new string[] { d.Key, my.ToString(), total.ToString(), capacity > total ? (capacity - total).ToString() : "", d.Value[0], d.Value[1], d.Value[2] });
        }
        ret.InsertRange(0, new string[] { mine.ToString(), hours.ToString(), (users.Count == 0 ? 0 : all / users.Count).ToString() });
        return ret.ToArray();
    }

    // 图像：images/<pid>_<nbid>_<nfid>_<nimgSeq>.png
    [WebMethod]
    public int[] GetModeImgSize(string token, int pid, int nbid, int nfid, int nimgSeq, int isCut, int cutX, int cutY, int cutW, int cutH, int isBinV)
    {
        User(token);
        using (System.Drawing.Image img = System.Drawing.Image.FromFile(StubData.Path("images/" + pid + "_" + nbid + "_" + nfid + "_" + nimgSeq + ".png")))
        {
            if (isCut == 0) return new int[] { img.Width, img.Height };
            return new int[] { Math.Min(cutW, img.Width - cutX), Math.Min(cutH, img.Height - cutY) };
        }
    }

    // wxmode.txt 的行为 模板ID, 控制号, 工作模式, 逗号分隔的设定
    [WebMethod]
    public string[] GetWXEntryModeParam(string token, int tempID, int ctrlNo, int mode)
    {
        User(token);
        foreach (string[] r in StubData.Read("wxmode.txt"))
            if (r[0] == tempID.ToString() && r[1] == ctrlNo.ToString() && r[2] == mode.ToString()) return r[3].Split(',');
        throw new Exception("No Find WXEntryModeParam!");
    }

    [WebMethod]
    public int CommitWXData(string token, string projectID, string batchID, string workName, int status, string actInfo, byte[] data)
    {
        return StubData.Commit(User(token), projectID, batchID, workName, status, actInfo, data);
    }
}
