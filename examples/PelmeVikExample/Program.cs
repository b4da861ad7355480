// 006 PelmeVik 的宿主示例：登录 EMMainCtrlSvr（外网），按各工作模式生成 PC 选择面板，显示并提交；
// 把 2419/2426/2427 的网页表格写到 PelmeVikWeb.html；再在内网（SQL Server）上查规范助手、积分规则、
// 录入时长，生成错误报告并作网页提交。
// 用法: PelmeVikExample.exe 用户 密码 [EMMainCtrlSvr 的 URL]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.Windows.Forms;
using Melvolin.ZenvoTec.ExamExer;
using MELVOLIN.ZenvoTec.Utils;
using PelmeVik;

namespace PelmeVikExample
{
    public static class Program
    {
        /// <summary>
        /// Project id: the first argument of the PC and web table calls, and the prefix of every
        /// sample image path that ImgFile builds.
        /// </summary>
        const int PID = 1001;
        /// <summary>
        /// Main sets these before any entry is made. New copies m_Svr and m_Token into each entry,
        /// so it must run after the login.
        /// </summary>
        static string m_User, m_Token;
        static WebServiceMethod m_Svr;

        [STAThread]
        static void Main(string[] args)
        {
            // User and password are required, or indexing args throws. The service URL falls back
            // to a local address when there is no third argument.
            m_User = args[0];
            m_Svr = new WebServiceMethod(args.Length > 2 ? args[2] : "http://127.0.0.1:8081/Service.asmx", "EMMainCtrlSvr", "Service");
            m_Token = m_Svr.InvokeWebService(null) ? m_Svr.GetResult("DoLogin", args[0], args[1]) as string : null;
            // A null answer counts as a failed login, as does one shorter than two characters.
            // Null comes back when InvokeWebService returns false or the result is not a string.
            // The message adds the service's LastErr.
            if (m_Token == null || m_Token.Length < 2)
            {
                Console.WriteLine("登录失败 " + m_Token + m_Svr.LastErr);
                return;
            }
            WXEntryBase.IsShowMixRedFrame = true;   // 示例：混入的校验图标红框
            // ImgFile keeps only the third to fifth parts of a name, so "13_1_3_1_1" opens
            // images/1001_3_1_1.png.
            string[] forms = { "13_1_3_1_1", "13_1_3_1_2" };
            string[] chars = { "11_1_2_1_1", "11_1_2_1_2", "11_1_2_1_3", "11_1_2_1_4" };
            string[] answers = { "1_1_2_1_1", "1_1_2_1_2", "2_1_2_1_3", "2_1_2_1_4" };
            string[] last = { "永", "永", "永", "氷" };
            // This entry is made apart from the others because AnswerImage_2428 must hold the
            // Base64 of images/1001_2_1_1.png before its panel is built.
            WXEntrySelectByPic byPic = New(new WXEntrySelectByPic(), "");
            byPic.AnswerImage_2428 = Convert.ToBase64String(File.ReadAllBytes(ImgFile("0_0_2_1_1")));

            // ShowPC shows a modal dialog, so the panels open one at a time, each after the
            // previous one is closed.
            ShowPC("2419", New(new WXEntrySelectItem(), ""), forms, null);
            ShowPC("2419 全图", New(new WXEntrySelectItem(), "F"), forms, null);
            ShowPC("2426", New(new WXEntrySelectDiff(), "?,?,100,200"), answers, last);
            ShowPC("2427", New(new WXEntrySelectByRule(), "100,200"), chars, null);
            ShowPC("2428", byPic, answers, null);

            StringWriter html = new StringWriter();
            // FunImgItemSelect moves an image's myCurrValue to the next of the three values in s,
            // wrapping from the third back to the first, and shows the matching picture from p.
            // With no attribute, indexOf gives -1, so the first value is set.
            html.Write("<html><head><meta charset=\"utf-8\"><script>function FunImgItemSelect(n, id) { var img = document.getElementById(id), s = ['空', '选中', '不明'], p = ['picwlr/null24.png', 'picwlr/select32.png', 'picwlr/unknown32.png'];"
                + " var i = (s.indexOf(img.getAttribute('myCurrValue')) + 1) % 3; img.setAttribute('myCurrValue', s[i]); img.src = p[i]; }</script></head><body>");
            WriteWeb(html, "2419", New(new WXEntrySelectItem(), ""), forms, null);
            WriteWeb(html, "2426", New(new WXEntrySelectDiff(), "?,?,100,200"), answers, last);
            WriteWeb(html, "2427", New(new WXEntrySelectByRule(), "100,200"), chars, null);

            // 内网：直接读 SQL Server（Config.ConnStr_D8MainDB），提交经 WX 服务
            Config.isInnerNetCall = true;
            WXEntrySelectByRule rule = New(new WXEntrySelectByRule(), "100,200");
            Console.WriteLine("规范助手: " + rule.GetHelpHtmlPath(10, 1));
            Console.WriteLine("积分规则: " + rule.GetJFHtml(10, 1));
            Console.WriteLine("录入时长: " + rule.GetWorkTimeLong(10, 2));
            string htmlA, htmlB, lrTxt, htmlA7, htmlB7, info;
            // The typed answers are joined by ItemsStrUtil.combStrs into the single string this
            // call takes.
            rule.Get_MyErrReportInfo("1", "1", "1", "1", "1", "10", "2", "1", ItemsStrUtil.combStrs(new List<string> { "1", "√", "?" }), "600", out htmlA, out htmlB, out lrTxt, out htmlA7, out htmlB7);
            html.Write("<h3>错误报告 " + lrTxt + "</h3>正确答案" + htmlA + "录入答案" + htmlB);
            string js;
            int fx, zx;
            string[] inner = { "1_1_1_1_1" };
            // 浏览器回传的表格：属性名小写，&amp;，img 不自闭合
            string post = Render(rule.GenerateTableGUI(1, inner, "600", null, 10, 2, out js, out fx, out zx)).Replace("myCurrValue", "mycurrvalue").Replace("&", "&amp;").Replace(" />", ">");
            bool ok = rule.SubmitSolution(1, "1", inner, post, "WX1", "T002", DateTime.Now.AddSeconds(-30), DateTime.Now, out info, null, "600", 10, 2, fx, zx);
            Console.WriteLine("网页提交: " + ok + " " + info);
            File.WriteAllText("PelmeVikWeb.html", html + "</body></html>");
            Console.WriteLine("网页表格: " + Path.GetFullPath("PelmeVikWeb.html"));
        }

        static T New<T>(T entry, string ctrlParm) where T : WXEntryBase
        {
            entry.ExamExer_WebService = m_Svr;
            entry.ExamExer_Token = m_Token;
            entry.WXEntryCtrlParm = ctrlParm;
            // The mixed-in image is one of two sample files, picked by isRightSand alone; the
            // other arguments are ignored.
            entry.GetMixSandFun = delegate(int workMode, int tempID, int ctrlNo, string ans, int rate, bool isRightSand)
            {
                return File.ReadAllBytes(ImgFile(isRightSand ? "0_0_2_1_1" : "0_0_2_1_2"));
            };
            return entry;
        }

        // imgNIndex 的后三项即样本图 images/<pid>_a_b_c.png
        static string ImgFile(string imgNIndex)
        {
            // The name needs at least five '_'-separated parts, or f[4] throws. The path lies
            // under the program's start folder.
            string[] f = imgNIndex.Split('_');
            return Path.Combine(Application.StartupPath, "images", PID + "_" + f[2] + "_" + f[3] + "_" + f[4] + ".png");
        }

        static void ShowPC(string title, WXEntryBase entry, string[] imgs, string[] last)
        {
            // bytes follows imgs in order, and every name is registered in ed before the table is
            // built, so submitted values can later be read back by position.
            List<byte[]> bytes = new List<byte[]>();
            EntryData ed = new EntryData();
            foreach (string n in imgs)
            {
                bytes.Add(File.ReadAllBytes(ImgFile(n)));
                ed.AddImg(n, 0);
            }
            List<Action<TableLayoutPanel>> checks;
            int fx, zx;
            Action<KeyEventArgs> keys;
            // fx and zx go back into SubmitSolution_ForPC. checks run on the button click, and
            // keys receives the form's key presses.
            TableLayoutPanel tlp = entry.GenerateTableGUI_ForPC(PID, imgs, "900", last, 0, 0, out checks, bytes, out fx, out zx, out keys);
            Form frm = new Form();
            frm.Text = "微录入 " + title;
            frm.Size = new Size(940, 620);
            // With KeyPreview the form sees key presses before the focused control, so they reach
            // keys whatever has focus.
            frm.KeyPreview = true;
            frm.KeyDown += delegate(object s, KeyEventArgs e) { if (keys != null) keys(e); };
            Panel pnl = new Panel();
            pnl.Dock = DockStyle.Fill;
            pnl.AutoScroll = true;
            pnl.Controls.Add(tlp);
            Button btn = new Button();
            btn.Text = "提交";
            btn.Dock = DockStyle.Bottom;
            // Taken before ShowDialog and sent as the start time of the submission.
            DateTime begin = DateTime.Now;
            btn.Click += delegate
            {
                // 校验以异常消息回报：[true] 通过，[ask] 询问，其余拒绝提交
                foreach (Action<TableLayoutPanel> check in checks)
                {
                    try
                    {
                        check(tlp);
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.StartsWith("[true]")) continue;
                        // Substring(5) drops the five-character "[ask]" tag. Answering No falls
                        // through to the message and the return, so nothing is submitted and the
                        // form stays open.
                        if (ex.Message.StartsWith("[ask]") && MessageBox.Show(ex.Message.Substring(5), title, MessageBoxButtons.YesNo) == DialogResult.Yes) continue;
                        MessageBox.Show(ex.Message, title);
                        return;
                    }
                }
                string info, act;
                byte[] job;
                bool ok = entry.SubmitSolution_ForPC(PID, "B0001", imgs, tlp, "WX1", m_Token, begin, DateTime.Now, out info, last, "900", 0, 0, ed, out job, out act, fx, zx, m_User);
                Console.WriteLine(title + ": " + ok + " " + info + " 行为信息: " + act);
                for (int i = 0; i < imgs.Length; i++)
                {
                    string v = "";
                    ed.getDataByT(i, "WX1", ref v);
                    Console.WriteLine("  " + imgs[i] + " = " + v);
                }
                frm.Close();
            };
            // pnl is added first, at index 0. WinForms docks from the last control to the first,
            // so the button takes the bottom strip before the panel fills the rest.
            frm.Controls.Add(pnl);
            frm.Controls.Add(btn);
            frm.ShowDialog();
        }

        static void WriteWeb(StringWriter html, string title, WXEntryBase entry, string[] imgs, string[] last)
        {
            string js;
            int fx, zx;
            string table = Render(entry.GenerateTableGUI(PID, imgs, "600", last, 0, 0, out js, out fx, out zx));
            html.Write("<h3>" + title + "</h3><script>" + js + "</script>" + table);
        }

        static string Render(System.Web.UI.Control table)
        {
            StringWriter sw = new StringWriter();
            table.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }
    }
}
