using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using MELVOLIN.ZenvoTec.Utils;
using Xunit;

namespace MelvolinZenvoTec.Tests
{
    // Needs the SQL Server stand-in (stubs/sqlserver/sqlserver.py) on 127.0.0.1 at the port in
    // SQLSERVER_PORT (default 14330), with its sample data.
    public class SqlServerTests
    {
        internal static string ConnStr(string db)
        {
            string port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "14330";
            return "Data Source=127.0.0.1," + port + ";Initial Catalog=" + db + ";User ID=sa;Password=standin";
        }

        static readonly DBAccess MainDB = new DBAccess(ConnStr("MainDB"));

        static DataTable Query(DBAccess db, string sql)
        {
            DataTable dt = new DataTable();
            Assert.True(db.getDataFromDb(sql, dt) >= 0, db.getLastError());
            return dt;
        }

        // checkName looks the name up in LASTNAME_INFO / FIRSTNAME_INFO (InfoDBConnStr setting)
        [Fact]
        public void CheckName_FindsListedName_WarnsOnUnknown()
        {
            // checkFuncs reads InfoDBConnStr once; the launcher tests' RefreshSection can have dropped it by then
            typeof(checkFuncs).GetField("infoDB", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DBAccess(ConnStr("InfoDB")));
            string msg = "";
            Assert.Equal(0, checkFuncs.checkName(ItemsStrUtil.combStrs(new List<string> { "ヤマダ タロウ", "山田　太郎" }), 0, ref msg));
            Assert.Equal(2, checkFuncs.checkName(ItemsStrUtil.combStrs(new List<string> { "ヤマダ ジロウ", "山田　次郎" }), 0, ref msg));
            Assert.Equal("名的假名发音数据库不存在，请确认", msg);
            // 佐藤 is listed but not valid
            Assert.Equal(2, checkFuncs.checkName(ItemsStrUtil.combStrs(new List<string> { "サトウ ハナコ", "佐藤　花子" }), 0, ref msg));
            Assert.Equal("姓的假名发音数据库不存在，请确认", msg);
        }

        // the image DB of a project with its own server, the common one otherwise, the data DB
        [Fact]
        public void DBUtils_FindsProjectDataAndImageDB()
        {
            int type;
            string img = DBUtils.GetImgDBConnStr(MainDB, "1", out type);
            Assert.Equal(1, type);
            Assert.Contains("Initial Catalog=PDImgDB01;", img);
            Assert.Equal(2, Query(new DBAccess(img), "Select BATCH_ID, FILE_ID From ORGIMG_1 Order By BATCH_ID, FILE_ID").Rows.Count);
            Assert.Equal(DBUtils.GetImgDBConnStr(MainDB), DBUtils.GetImgDBConnStr(MainDB, "2", out type));
            Assert.Equal(0, type);

            DataTable data = Query(new DBAccess(DBUtils.GetDataDBConnStr(MainDB)), "Select DATA From DATA_1 Where BATCH_ID=1");
            Assert.Equal(0x11, ((byte[])data.Rows[0][0])[0]);
        }

        // a new project id, then its deadline from the ET_DEF_INFO rule, logged in the log DB
        [Fact]
        public void ETUtils_CreatesProjectDeadline()
        {
            int pid = DBUtils.GetNewPID(MainDB, "MainDB", "TEST");
            Assert.Equal(pid + 1, DBUtils.GetNewPID(MainDB, "MainDB", "TEST"));
            Assert.True(ETUtils.CreateETPrj("TEST", pid, MainDB));
            DataTable et = Query(MainDB, "Select FINISH_TIME From ET_PROJECT_INFO Where PROJECT_ID=" + pid);
            double mins = ((DateTime)et.Rows[0][0] - DateTime.Now).TotalMinutes;
            Assert.InRange(mins, 58, 60);
            DBAccess logDB = new DBAccess(DBUtils.GetLogDBConnStr(MainDB));
            Assert.Single(Query(logDB, "Select * From ET_PRJ_LOG Where PROJECT_ID=" + pid).Rows);

            // an unknown rule name writes nothing
            Assert.False(ETUtils.CreateETPrj("BAD", pid + 1, MainDB));
            Assert.Empty(Query(MainDB, "Select * From ET_PROJECT_INFO Where PROJECT_ID=" + (pid + 1)).Rows);

            // hour and day rules with a time left unpaired are refused (their message answered)
            MainDB.UpdateData("Insert ET_DEF_INFO Values('ODDH', 'ETDefHour', '0900,1200,1500')");
            MainDB.UpdateData("Insert ET_DEF_INFO Values('ODDD', 'ETDefDay', '010900,011200,020900')");
            foreach (string type in new[] { "ODDH", "ODDD" })
            {
                bool made = true;
                DataInputTests.OnUi(delegate
                {
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                    timer.Tick += delegate
                    {
                        foreach (System.Windows.Forms.Form f in new System.Collections.ArrayList(System.Windows.Forms.Application.OpenForms))
                            if (f.GetType().Name == "MessageBoxForm") f.DialogResult = System.Windows.Forms.DialogResult.OK;
                    };
                    timer.Start();
                    try { made = ETUtils.CreateETPrj(type, pid + 1, MainDB); }
                    finally { timer.Dispose(); }
                });
                Assert.False(made);
            }
        }

        // a raw scan fetched for a new project, then one stored for it: the store finds its tables
        [Fact]
        public void FileServer_RawImageOfANewProject()
        {
            CSFileUtil fu = new CSFileUtil(Path.Combine(Path.GetTempPath(), "cs" + Guid.NewGuid().ToString("N")));
            fu.InitByDB(ConnStr("MainDB"));
            int pid = DBUtils.GetNewPID(MainDB, "MainDB", "TEST");
            Assert.Equal(0, fu.DownloadRawimgFile("", pid, 1, "1.png"));
            Assert.Equal(1, fu.UploadRawimgFile(pid, 1, "1.png", new byte[] { 1, 2 }));
            Assert.Equal(1, fu.DownloadRawimgFile("", pid, 1, "1.png"));
        }

        // DELETE only for 管理; a typist with forbid rows may only use the listed ids
        [Fact]
        public void TypistInfo_PermitsAndRefuses()
        {
            string cs = ConnStr("MainDB");
            Assert.True(new TypistInfo("T001", "", "", cs).IsPermit("100", "SEND", "DELETE"));
            TypistInfo t2 = new TypistInfo("T002", "", "", cs);
            Assert.False(t2.IsPermit("100", "SEND", "DELETE"));
            Assert.True(t2.IsPermit("100", "SEND", "EDIT"));
            Assert.True(t2.IsPermit("100", "SEND", "EDIT"));
            Assert.False(t2.IsPermit("200", "SEND", "EDIT"));
            Assert.False(t2.IsPermit("abc", "SEND", "EDIT"));
            Assert.True(new TypistInfo("T003", "", "", cs).IsPermit("200", "SEND", "EDIT"));
            Assert.False(new TypistInfo("T999", "", "", cs).IsPermit("100", "SEND", "DELETE"));
            // one log row a day per typist, op, type and id
            Assert.Single(Query(MainDB, "Select * From FORBIDDEB_LOG_INFO Where TYPIST_ID='T002' And CL_ID=100").Rows);
        }

        // the output files of a batch are saved in one transaction; a failing file rolls all back
        [Fact]
        public void FileFactory_SavesInOneTransaction()
        {
            string dm = DateTime.Now.ToString("yyyyMMddHHmmss");
            DBAccess dataDB = new DBAccess(DBUtils.GetDataDBConnStr(MainDB));
            FileFactory ff = new FileFactory(Path.GetTempPath(), dm) { DataDB = dataDB, ProjectID = 1 };
            CSVFile a = ff.CreateCSVFile("A");
            a.addLine();
            a.setItemValue(1, 2, "x");
            ff.CreateCSVFile("B");
            Assert.Equal("", ff.SaveAllFiles());
            string sql = "Select FILE_NAME, FILE_DATA From RELEASE_FILE Where PROJECT_ID=1 And FILE_DIR='" + dm + "' Order By FILE_NAME";
            DataTable saved = Query(dataDB, sql);
            Assert.Equal(2, saved.Rows.Count);
            Assert.Equal("A.csv", saved.Rows[0][0]);
            Assert.Equal(",x", Encoding.ASCII.GetString((byte[])saved.Rows[0][1]));

            // C goes in first, then A clashes with the saved A: C is rolled back with it
            FileFactory ff2 = new FileFactory(Path.GetTempPath(), dm) { DataDB = dataDB, ProjectID = 1 };
            ff2.CreateCSVFile("C");
            ff2.CreateCSVFile("A");
            Assert.Equal("A", ff2.SaveAllFiles());
            Assert.Equal(2, Query(dataDB, sql).Rows.Count);
        }
    }
}
