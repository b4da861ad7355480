// Stand-in: a small ASP.NET host for the ASMX stand-ins of the outside SOAP servers
// (EMMainCtrlSvr "Service" and WX_WebServiceHX "Service"); not part of the product.
// Usage: mono SoapHost.exe <site folder> http://127.0.0.1:PORT/
// The exe must also lie in <site folder>/bin (start.sh copies it there).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

public class SoapHost : MarshalByRefObject
{
    public static void Main(string[] args)
    {
        string dir = Path.GetFullPath(args[0]);
        SoapHost host = (SoapHost)ApplicationHost.CreateApplicationHost(typeof(SoapHost), "/", dir);
        host.Listen(args[1]);
    }

    /// <summary>
    /// A null lease keeps this object in the ASP.NET domain alive under remoting for as long as the
    /// process runs, instead of for the default lease time.
    /// </summary>
    public override object InitializeLifetimeService() { return null; }

    public void Listen(string prefix)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("listening on " + prefix + " for " + HttpRuntime.AppDomainAppPath);
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            ThreadPool.QueueUserWorkItem(delegate { HttpRuntime.ProcessRequest(new Request(ctx)); });
        }
    }

    // Hands one HttpListener request to ASP.NET and its answer back.
    class Request : SimpleWorkerRequest
    {
        HttpListenerContext m_ctx;

        public Request(HttpListenerContext ctx)
            : base(ctx.Request.Url.AbsolutePath.TrimStart('/'), ctx.Request.Url.Query.TrimStart('?'), null)
        {
            m_ctx = ctx;
        }

        public override string GetHttpVerbName() { return m_ctx.Request.HttpMethod; }
        public override string GetServerName() { return m_ctx.Request.Url.Host; }
        public override int GetLocalPort() { return m_ctx.Request.Url.Port; }
        public override string GetKnownRequestHeader(int index) { return m_ctx.Request.Headers[GetKnownRequestHeaderName(index)]; }
        public override string GetUnknownRequestHeader(string name) { return m_ctx.Request.Headers[name]; }
        public override int ReadEntityBody(byte[] buffer, int size) { return m_ctx.Request.InputStream.Read(buffer, 0, size); }
        /// <summary>
        /// Only the code is passed on. statusDescription is dropped, so HttpListener sends the
        /// standard text for the code.
        /// </summary>
        public override void SendStatus(int statusCode, string statusDescription) { m_ctx.Response.StatusCode = statusCode; }
        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (name == "Content-Type") m_ctx.Response.ContentType = value;
            else if (name != "Content-Length" && name != "Transfer-Encoding" && name != "Connection") m_ctx.Response.AddHeader(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length) { m_ctx.Response.OutputStream.Write(data, 0, length); }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { m_ctx.Response.Close(); }
    }
}

// Data files (stubs/soap/data) and stored state (stubs/soap/state) shared by both services.
// Each file: one record a line, fields separated by tabs, lines starting with '#' are comments.
public static class StubData
{
    static readonly object m_lock = new object();

    public static string Path(string name)
    {
        string dir = name.StartsWith("state") ? "" : "data/";
        return System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, "../" + dir + name);
    }

    public static List<string[]> Read(string name)
    {
        List<string[]> rows = new List<string[]>();
        lock (m_lock)
        {
            if (!File.Exists(Path(name))) return rows;
            foreach (string line in File.ReadAllLines(Path(name)))
                if (line.Trim() != "" && !line.StartsWith("#")) rows.Add(line.Split('\t'));
        }
        return rows;
    }

    public static void Add(string name, params string[] fields)
    {
        lock (m_lock) File.AppendAllText(Path(name), string.Join("\t", fields) + "\n");
    }

    public static void Write(string name, List<string[]> rows)
    {
        List<string> lines = new List<string>();
        foreach (string[] r in rows) lines.Add(string.Join("\t", r));
        lock (m_lock) File.WriteAllLines(Path(name), lines.ToArray());
    }

    // A committed buffer is kept as state/commit/<project>_<batch>_<work>.data, listed in state/commits.txt.
    public static int Commit(string user, string projectID, string batchID, string workName, int status, string actInfo, byte[] data)
    {
        string name = projectID + "_" + batchID + "_" + workName + ".data";
        Directory.CreateDirectory(Path("state/commit"));
        File.WriteAllBytes(Path("state/commit/" + name), data ?? new byte[0]);
        Add("state/commits.txt", user, projectID, batchID, workName, status.ToString(), actInfo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), name);
        return 0;
    }
}
