// 004 ExamExer 的宿主示例：用 Loginfrm 登录，把样本文件夹（参数，默认 samples/004）中的测试、练习、认证和
// 自检批次交给 004 的画面。第2个参数为帮助文件名时，帮助按钮下载并打开该帮助文件（否则显示演示图）。
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Melvolin.ZenvoTec.ExamExer;

namespace ExamExerHost
{
    public static class Program
    {
        /// <summary>
        /// The sample folder and help file name come from the first two arguments, and WorkDir in
        /// the temp folder receives every copied data file.
        /// </summary>
        public static string SampleDir = Path.Combine("samples", "004");
        public static string WorkDir = Path.Combine(Path.GetTempPath(), "ExamExerHost");
        public static string HelpFile = "";
        /// <summary>
        /// Holds the certification ids passed during this run. PrepCerts reads it, so a passed
        /// certification shows as passed when certifications are prepared again, until the program
        /// exits.
        /// </summary>
        static List<int> m_PassedCerts = new List<int>();

        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                SampleDir = args[0];
            }
            if (args.Length > 1)
            {
                HelpFile = args[1];
            }
            Loginfrm login = new Loginfrm();
            login.ConfigFilePath = Path.Combine(Application.StartupPath, "ServerConfig.ini");
            // Cancelling login ends the program before any menu is built.
            if (login.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // One EEProc is built after login and shared by the test and plan buttons, whose
            // delegates capture it.
            EEProc proc = NewEEProc(login.WebSvr, login.Token);

            Form menu = new Form();
            menu.Text = "ExamExer 示例";
            FlowLayoutPanel pnl = new FlowLayoutPanel();
            pnl.Dock = DockStyle.Fill;
            menu.Controls.Add(pnl);
            AddButton(pnl, "测试与练习", delegate { proc.Show(); });
            AddButton(pnl, "作业计划", delegate { ShowPlan(proc); });
            AddButton(pnl, "认证", delegate { NewBCProc().Show(); });
            AddButton(pnl, "自检", delegate { NewSelConfirmFrm().ShowDialog(); });
            Application.Run(menu);
        }

        static void AddButton(FlowLayoutPanel pnl, string text, EventHandler click)
        {
            Button btn = new Button();
            btn.Text = text;
            btn.Width = 120;
            btn.Click += click;
            pnl.Controls.Add(btn);
        }

        public static EEProc NewEEProc(WebServiceMethod svr, string token)
        {
            EEProc proc = new EEProc();
            proc.WebSvr = svr;
            proc.Token = token;
            // Test 1 is an exam and test 2 a practice; NewTest gives both a speed of 600 and zero
            // allowed errors.
            proc.AddCertTest(NewTest(1, "数字录入测试", true));
            proc.AddCertTest(NewTest(2, "数字录入练习", false));
            // 帮助：第1组的演示图，指定了帮助文件时为帮助文件
            proc.GroupID = HelpFile == "" ? 1 : 0;
            proc.HelpFile = HelpFile;
            // Help images for group 1 are the entries of exam.imgs, in the order the dictionary
            // enumerates its values.
            EEProc.HelpImgDic[1] = new List<byte[]>(ReadImgs(Path.Combine(SampleDir, "exam.imgs")).Values);
            proc.DoPrepData += PrepData;
            proc.DoExamPass += delegate (bool ispass) { Console.WriteLine("结业考试" + (ispass ? "通过" : "未通过")); };
            return proc;
        }

        static CertTestInfo NewTest(int id, string name, bool isExam)
        {
            CertTestInfo cti = new CertTestInfo();
            cti.ExamID = id;
            cti.Name = name;
            cti.IsExam = isExam;
            cti.Speed = 600;
            cti.MaxErr = 0;
            return cti;
        }

        // 准备测试文件：把样本复制到作业文件夹（代替下载），图像交给 ImgDic
        public static void PrepData(List<CertTestInfo> exams)
        {
            foreach (CertTestInfo cti in exams)
            {
                try
                {
                    Directory.CreateDirectory(WorkDir);
                    cti.DataFile = Path.Combine(WorkDir, "exam" + cti.ExamID + ".data");
                    // Every test copies the same exam.data under its own name, exam{ID}.data,
                    // overwriting any earlier copy, and the images are read again for each test.
                    File.Copy(Path.Combine(SampleDir, "exam.data"), cti.DataFile, true);
                    cti.ImgsFile = Path.Combine(SampleDir, "exam.imgs");
                    cti.ImgDic = ReadImgs(cti.ImgsFile);
                    cti.EWInfos["EW_PROMPT"] = "请输入图像中的数字";
                    cti.IsReady = true;
                }
                catch
                {
                    // A failure for one test only marks that test not ready; the remaining tests
                    // are still prepared.
                    cti.IsReady = false;
                }
            }
        }

        static Dictionary<string, byte[]> ReadImgs(string imgsFile)
        {
            Dictionary<string, byte[]> dic = new Dictionary<string, byte[]>();
            using (ZipArchive zip = new ZipArchive(File.OpenRead(imgsFile)))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = entry.Open())
                    {
                        s.CopyTo(ms);
                    }
                    // Entries are keyed by file name without their folder, so of two entries with
                    // the same name in different folders, only the later one remains.
                    dic[entry.Name] = ms.ToArray();
                }
            }
            return dic;
        }

        public static void ShowPlan(EEProc proc)
        {
            Form frm = new Form();
            UCPlan plan = new UCPlan();
            plan.MyProc = proc;
            frm.Text = "作业计划";
            frm.ClientSize = plan.Size;
            frm.Controls.Add(plan);
            // ShowBooking waits for Shown, so it runs once the form is on screen.
            frm.Shown += delegate { plan.ShowBooking(); };
            frm.ShowDialog();
        }

        public static BCProc NewBCProc()
        {
            BCProc bc = new BCProc();
            bc.DoPrepCerts += PrepCerts;
            bc.DoPrepData += PrepData;
            bc.DoExamPass += delegate (int bcid) { m_PassedCerts.Add(bcid); };
            return bc;
        }

        // 类型0：基础认证，类型1：分类数据认证
        static List<BaseCertInfo> PrepCerts(string tid, int type, bool isjp)
        {
            BaseCertInfo bci = new BaseCertInfo();
            bci.IsJp = isjp;
            // Type 0 gives certification id 10 and type 1 gives 11, and the id is also used as the
            // test's ExamID.
            int id = 10 + type;
            bci.SetInfo(id, type == 0 ? "基础数字认证" : "分类数字认证", "录入图像中的四位数字，速度和错误数达到要求即通过。",
                m_PassedCerts.Contains(id), type);
            bci.ExamList.Add(NewTest(id, bci.CertName + "测试", true));
            return new List<BaseCertInfo>(new BaseCertInfo[] { bci });
        }

        public static SelConfirmFrm NewSelConfirmFrm()
        {
            SelConfirmFrm frm = new SelConfirmFrm();
            // 每批8项：项目类型、政策、工序、批次组、更新日、表单、表单更新日、件数
            frm.SetTypeInfo(new string[] { "数字录入", "1", "E", "B001", "20240506", "F1", "20240506", "2",
                "数字录入", "1", "E", "B002", "20240507", "F1", "20240506", "2" });
            frm.DoPrepSelfC += PrepSelfC;
            frm.DoCommitSelfC += CommitSelfC;
            return frm;
        }

        static void PrepSelfC(SelfConType sct)
        {
            Directory.CreateDirectory(WorkDir);
            // The data file is named after the batch group, so B001 and B002 get separate files.
            sct.DataFile = Path.Combine(WorkDir, sct.BatGroup + ".data");
            File.Copy(Path.Combine(SampleDir, "selfc.data"), sct.DataFile, true);
            sct.ImgDic = ReadImgs(Path.Combine(SampleDir, "selfc.imgs"));
        }

        // 提交：完成的批次(Status 99)放到 commit 文件夹
        public static void CommitSelfC(SelfConType sct)
        {
            // Only batches with status 99 are copied, and submitting the same batch again
            // overwrites the earlier copy in the commit folder.
            if (sct.Status == 99)
            {
                Directory.CreateDirectory(Path.Combine(WorkDir, "commit"));
                File.Copy(sct.DataFile, Path.Combine(WorkDir, "commit", sct.BatGroup + ".data"), true);
            }
        }
    }
}
