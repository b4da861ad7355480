/*
 * Holds the client's settings in a Hashtable loaded from a key=value text file and creates the web
 * service proxy from those settings. InitInfo must run first: it loads the file, or built-in
 * defaults when the file is absent, and then connects, since connectService reads ServerAddress
 * and ServerPort from the table. getConfigInfo and setConfigInfo work only in memory;
 * saveSysConfigInfo writes the table back after rereading the file, so only LocalVerNo keeps its
 * in-memory value.
 */
using System;
using System.Collections;
using System.IO;

namespace Melvolin.ZenvoTec.Login
{
    class InitIniInfo
    {

        public WebService.WebServiceMethod WebService;
        //系统配备文件位置
        private string SERVADDINFOPATH = ".\\config\\SysConfig.ini";
        /// <summary>
        /// Keys and values are trimmed strings from the file or strings passed to setConfigInfo.
        /// </summary>
        private Hashtable sysConfigInfo = new Hashtable();
        public bool InitInfo()
        {
            if (!loadSysConfigInfo())
                return false;
            if (!connectService())
                return false;
            return true;
        }



        ///<summary>读取系统配置信息</summary>
        private bool loadSysConfigInfo()
        {
            try
            {
                if (!File.Exists(SERVADDINFOPATH))
                {
                    // Defaults go only into the table; the file itself is first created by
                    // saveSysConfigInfo.
                    sysConfigInfo["LocalVerNo"] = "1";
                    sysConfigInfo["ServerAddress"] = "update.example";
                    sysConfigInfo["ServerPort"] = "81";
                    return true;
                }
                FileStream mystream = File.Open(SERVADDINFOPATH,
                    FileMode.Open, FileAccess.Read);
                StreamReader myreader = new StreamReader(mystream);
                sysConfigInfo.Clear();
                string line;
                while ((line = myreader.ReadLine()) != null)
                {
                    if (line.Equals(""))
                        continue;
                    // A line with no '=' or with more than one, e.g. "a=b=c", does not split into
                    // exactly two parts and is skipped.
                    string[] configInfo = line.Split(new char[] { '=' });
                    // Hashtable.Add throws on a duplicate key, and the catch below turns that into
                    // a false return with the table partly filled.
                    if (configInfo.Length == 2)
                        sysConfigInfo.Add(configInfo[0].Trim(), configInfo[1].Trim());
                }
                myreader.Close();
                mystream.Close();
            }
            catch { return false; }
            return true;
        }



        /// <summary>
        /// 检测服务端是否能成功连接
        /// </summary>
        /// <returns></returns>
        public bool connectService()
        {

            WebService = new WebService.WebServiceMethod(getServConnStr(),
                "EMMainCtrlSvr", "Service");
            return WebService.InvokeWebService(null);
        }

        ///<summary>保存/SysConfig.ini文件</summary>
        public bool saveSysConfigInfo()
        {
            try
            {
                // LocalVerNo is the only value carried across the reload; other in-memory changes
                // are replaced by file contents or defaults before writing, and a missing
                // LocalVerNo throws and yields false.
                string temp = sysConfigInfo["LocalVerNo"].ToString();
                loadSysConfigInfo();
                sysConfigInfo["LocalVerNo"] = temp;
                // File.Create truncates the existing file, and entries are written in Hashtable
                // enumeration order, which need not match the order read.
                FileStream mystream = File.Create(SERVADDINFOPATH);
                StreamWriter mywriter = new StreamWriter(mystream);
                foreach (DictionaryEntry de in sysConfigInfo)
                {
                    mywriter.WriteLine(de.Key.ToString().Trim() + "=" + de.Value.ToString().Trim());
                }
                mywriter.Close();
                mystream.Close();
            }
            catch { return false; }
            return true;
        }

        ///<summary>返回服务端连接地址</summary>
        ///<returns>连接字符串</returns>
        private string getServConnStr()
        {
            // A missing ServerAddress or ServerPort makes ToString throw, and connectService does
            // not catch it.
            string serverAddress = sysConfigInfo["ServerAddress"].ToString();
            string serverPort = sysConfigInfo["ServerPort"].ToString();
            if (serverPort.Trim().Equals(""))
                return "http://" + serverAddress + "/Service.asmx";
            return "http://" + serverAddress + ":" + serverPort + "/Service.asmx";
        }

        public void setConfigInfo(string key, string value)
        {
            if (sysConfigInfo.ContainsKey(key))
            {
                sysConfigInfo[key] = value;
                return;
            }
            sysConfigInfo.Add(key, value);
        }

        public object getConfigInfo(string key)
        {
            if (sysConfigInfo.ContainsKey(key))
                return sysConfigInfo[key];
            // Null marks an absent key; the version check turns it into -1.
            return null;
        }
    }
}
