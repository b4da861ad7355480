/*
 * Integration tests that drive the utilities library against a live FTP server and the local temp
 * folder. Each test makes its own random temp folder with NewDir and fills it with seeded random
 * files from NewFile. The FTP tests use that folder's name as their remote top folder, so runs do
 * not collide. Host, Port, User and Pass are read once from environment variables, with fallbacks,
 * and Ftp returns an FTPUtil already connected with them. The other tests check output files byte
 * for byte, drive a TextBox through key events for the word popup, round-trip layout and question
 * files, and call the deadline, processing and CRC32 classes directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MELVOLIN.ZenvoTec.Utils;
using MELVOLIN.ZenvoTec.Utils.CommonClass;
using Xunit;

namespace MelvolinZenvoTec.Tests
{
    // 002: FTP (needs stubs/ftp/start.sh), output files, word popup, layout, question bank,
    // deadline rules, processing base, CRC32. Paths joined with "\" need MONO_IOMAP=all.
    public class Utils002MoreTests
    {
        // Mono posts BackgroundWorker completions to the thread of the first control: make it the OnUi one.
        public Utils002MoreTests() { DataInputTests.OnUi(delegate { new Control().Dispose(); }); }

        /// <summary>
        /// Returns def both when the variable is unset and when it is set to an empty string, so an
        /// empty FTP_PASS still falls back to the default password.
        /// </summary>
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? def : v;
        }
        /// <summary>
        /// These static readonly fields are set once, when the class is first used, so changing the
        /// environment during a run has no effect; Port stays a string because Connect takes it so,
        /// and FTPClient calls parse it.
        /// </summary>
        static readonly string Host = Env("FTP_HOST", "127.0.0.1"), Port = Env("FTP_PORT", "2121"),
            User = Env("FTP_USER", "ftpuser"), Pass = Env("FTP_PASS", "ftppass");

        static string NewDir()
        {
            // The random file name makes each folder unique; its last segment is reused as the
            // remote folder name in the FTP tests.
            string dir = Path.Combine(Path.GetTempPath(), "t13_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string NewFile(string dir, string name, int size)
        {
            byte[] data = new byte[size];
            // Seeding Random with the size makes the content repeatable, so two files of the same
            // size hold the same bytes while u.bin (300) and v.bin (200) differ.
            new Random(size).NextBytes(data);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        static FTPUtil Ftp()
        {
            FTPUtil ftp = new FTPUtil();
            // The result of Connect is not checked here; each test asserts on the FTP calls that
            // follow.
            ftp.Connect(Host, Port, User, Pass);
            return ftp;
        }

        // upload, list (also a folder of two files named without its leading /), resume download,
        // size, rename and delete against the FTP server
        [Fact]
        public void Ftp_UploadListResumeRenameDelete()
        {
            // dl is only a path for now; the resume step later writes the first 7000 bytes of src
            // into it.
            string dir = NewDir(), src = NewFile(dir, "src.bin", 20000), dl = Path.Combine(dir, "dl.bin");
            // top is "/" plus the local folder name, an absolute remote path unique to this run.
            string top = "/" + Path.GetFileName(dir);
            FTPUtil ftp = Ftp();
            // Uploading into a/data.bin and then a/sub/x.bin needs the missing remote folders to
            // be created, which is why sub shows up as an entry of a.
            Assert.True(ftp.UploadFile(top + "/a/data.bin", src));
            Assert.True(ftp.UploadFile(top + "/a/sub/x.bin", src));
            // Dir gives bare names, not paths; sorting removes any dependence on the server's
            // listing order.
            Assert.Equal(new[] { "data.bin", "sub" }, ftp.Dir(top + "/a").OrderBy(s => s));
            // a batch's second file goes to a new top folder after the first entered its own
            Assert.True(ftp.UploadFiles(new List<string> { top + "/a/y.bin", top + "x/z.bin" }, new List<string> { src, src }));
            // top + "x" has no slash, so it names a sibling folder of top rather than a child, and
            // z.bin must be its only entry.
            Assert.Equal(new[] { "z.bin" }, ftp.Dir(top + "x"));
            // DeleteDir must succeed on a folder that still holds z.bin.
            Assert.True(ftp.DeleteDir(top + "x"));
            // Two levels are made in one call; m is then expected in the final listing of top.
            Assert.True(ftp.MakeDir(top + "/m/n"));
            string local = Path.Combine(dir, "up"), back = Path.Combine(dir, "back");
            // CreateDirectory returns the DirectoryInfo, so the folder is made and u.bin written
            // in one step; v.bin goes into the same folder next.
            NewFile(Directory.CreateDirectory(local).FullName, "u.bin", 300);
            NewFile(local, "v.bin", 200);
            // Substring(1) drops the leading slash, and the listing below must still find the
            // folder under top.
            Assert.True(ftp.UploadFolder(top.Substring(1) + "/f", local));
            Assert.Equal(new[] { "u.bin", "v.bin" }, ftp.Dir(top.Substring(1) + "/f").OrderBy(s => s));
            // back does not exist yet, so DownloadFolder has to create it locally.
            Assert.True(ftp.DownloadFolder(top.Substring(1) + "/f", back));
            Assert.Equal(File.ReadAllBytes(Path.Combine(local, "u.bin")), File.ReadAllBytes(Path.Combine(back, "u.bin")));
            // x was already deleted and y.bin went into a, so a, f and m are all that remain under
            // top.
            Assert.Equal(new[] { "a", "f", "m" }, ftp.Dir(top).OrderBy(s => s));

            // A 7000-byte prefix of src stands for an interrupted download; the full comparison
            // afterwards shows the remaining 13000 of the 20000 bytes were appended in the right
            // place.
            File.WriteAllBytes(dl, File.ReadAllBytes(src).Take(7000).ToArray());
            // The working folder is given at construction, so the calls below use bare names
            // relative to top/a, and the port is passed as an int.
            FTPClient c = new FTPClient(Host, top + "/a", User, Pass, int.Parse(Port));
            Assert.True(c.GetBrokenFile("data.bin", dl));
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(dl));
            Assert.Equal(20000, c.GetFileSize("data.bin"));
            // The renamed b.bin is the name that the failed-login call and the later DeleteFile
            // address.
            Assert.True(c.Rename("data.bin", "b.bin"));
            c.DisConnect();
            // a refused login: the call reports failure
            Assert.False(new FTPClient(Host, top + "/a", User, "bad", int.Parse(Port)).GetSingleFile("b.bin", dl));

            // FTPUtil takes the full path here, unlike FTPClient, which worked relative to its
            // folder.
            Assert.True(ftp.DeleteFile(top + "/a/b.bin"));
            // Deleting top must remove what is left under it (a, f and m), and the root listing
            // must then lack the folder.
            Assert.True(ftp.DeleteDir(top));
            Assert.DoesNotContain(Path.GetFileName(dir), ftp.Dir("/"));
        }

        // a download whose completion reply comes with its start reply does not wait for another
        [Fact]
        public void Ftp_SmallDownloadsDoNotHang()
        {
            // A one-byte file keeps each transfer as short as it can be.
            string dir = NewDir(), src = NewFile(dir, "one.bin", 1), dl = Path.Combine(dir, "dl.bin");
            string top = "/" + Path.GetFileName(dir);
            Assert.True(Ftp().UploadFile(top + "/one.bin", src));
            FTPClient c = new FTPClient(Host, top, User, Pass, int.Parse(Port));
            // One hundred rounds on one connection, so a reply left unread in one round would show
            // up in a later one.
            for (int i = 0; i < 100; i++) Assert.True(c.GetSingleFile("one.bin", dl));
            c.DisConnect();
        }

        // the file server client over FTP: upload, download, resume
        [Fact]
        public void FileServer_UploadDownloadResumeByFtp()
        {
            string dir = NewDir(), src = NewFile(dir, "img.bin", 9000), outPath;
            // The work folder passed here lies under dir, the test's own temp folder.
            CSFileUtil fu = new CSFileUtil(Path.Combine(dir, "work"));
            // The remote base folder is named after dir, so uploads from separate runs stay apart.
            fu.InitByFtp(Host, Port, User, Pass, "/" + Path.GetFileName(dir));
            // All three calls pass the same fs1, 5 and 7, so they address one stored image; 1 is
            // the success result.
            Assert.Equal(1, fu.uploadImgFile("fs1", 5, 7, src));
            Assert.Equal(1, fu.DownloadImgFile("fs1", 5, 7, out outPath));
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(outPath));
            // Cutting the downloaded copy to 100 bytes leaves a partial local file for
            // DLImgFileByFtp to complete.
            File.WriteAllBytes(outPath, File.ReadAllBytes(src).Take(100).ToArray());
            Assert.Equal(1, fu.DLImgFileByFtp("fs1", 5, 7, out outPath));
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(outPath));
            fu.Dispose();
        }

        // FTP deletes act in the folder given, not in the login folder
        [Fact]
        public void Ftp_DeletesActInTheirOwnFolder()
        {
            // One name is used for a root file, a folder, a file in that folder and a file in its
            // subfolder k, so a delete made in the wrong folder would hit a same-named entry
            // elsewhere.
            string dir = NewDir(), src = NewFile(dir, "f.bin", 100), name = Path.GetFileName(dir);
            FTPUtil ftp = Ftp();
            Assert.True(ftp.UploadFile("/" + name + ".bin", src));
            Assert.True(ftp.UploadFile("/" + name + "/" + name + ".bin", src));
            Assert.True(ftp.UploadFile("/" + name + "/k/" + name + ".bin", src));
            Assert.True(ftp.DeleteFile("/" + name + "/" + name + ".bin"));
            // The root file of the same name must survive the delete made inside the folder.
            Assert.Contains(name + ".bin", ftp.Dir("/"));
            Assert.Equal(new[] { "k" }, ftp.Dir("/" + name));
            // DeleteDir has to go through k too; afterwards the root file is still listed and the
            // folder is not.
            Assert.True(ftp.DeleteDir("/" + name));
            Assert.Contains(name + ".bin", ftp.Dir("/"));
            Assert.DoesNotContain(name, ftp.Dir("/"));
            // Removes the last entry this test created on the server.
            Assert.True(ftp.DeleteFile("/" + name + ".bin"));
        }

        // a failed connect is not kept: the next call with the same server name connects again
        [Fact]
        public void FileServer_RetriesAfterFailedConnect()
        {
            string dir = NewDir(), src = NewFile(dir, "img.bin", 500);
            CSFileUtil fu = new CSFileUtil(Path.Combine(dir, "work"));
            // Port "1" makes the first connect fail, so uploadExamImg returns 0.
            fu.InitByFtp(Host, "1", User, Pass, "/" + Path.GetFileName(dir));
            Assert.Equal(0, fu.uploadExamImg("fs1", 3, src));
            // Re-initialising with the right port under the same server name fs1 must lead to a
            // fresh connect instead of the failed one.
            fu.InitByFtp(Host, Port, User, Pass, "/" + Path.GetFileName(dir));
            Assert.Equal(1, fu.uploadExamImg("fs1", 3, src));
            fu.Dispose();
        }

        static readonly byte[] SjisYamada = { 0x8E, 0x52, 0x93, 0x63 };    // 山田 in cp932
        /// <summary>
        /// Joins ASCII text parts and raw byte arrays into one expected file image; a part of any
        /// other type would fail the cast.
        /// </summary>
        static byte[] Bytes(params object[] parts)
        {
            return parts.SelectMany(p => p is string ? Encoding.ASCII.GetBytes((string)p) : (byte[])p).ToArray();
        }

        // CSV, fixed-width text (cp932) and XML (cp936) files written byte for byte
        [Fact]
        public void OutputFiles_WrittenInTheirCodePages()
        {
            string dir = NewDir(), nl = Environment.NewLine;
            CSVFile csv = new CSVFile();
            // The second and third arguments are joined into the file name, as the expected paths
            // below show.
            csv.SetDMInfo(dir, "20240101", "K1");
            csv.addLine();
            csv.setItemValue(1, 1, "山田");
            // The expected bytes show setItemText writing its item in double quotes while
            // setItemValue writes it bare.
            csv.setItemText(1, 2, "ｱｲ");
            csv.addLine();
            csv.setItemValue(2, 1, "x");
            // An inner quote is doubled inside the quoted item, so 5" is written as "5""".
            csv.setItemText(2, 2, "5\"");
            // 0 is the success result of SaveFile for all three kinds; the lines are joined by
            // Environment.NewLine, with none after the last line.
            Assert.Equal(0, csv.SaveFile());
            Assert.Equal(Bytes(SjisYamada, ",\"", new byte[] { 0xB1, 0xB2 }, "\"" + nl + "x,\"5\"\"\""),
                File.ReadAllBytes(Path.Combine(dir, "20240101K1.csv")));

            FTxtFile txt = new FTxtFile();
            txt.SetDMInfo(dir, "20240101", "F1");
            // addLine(10) makes a ten-byte line: bytes 1 to 4 hold the four cp932 bytes of the
            // name, bytes 5 to 9 hold 42 padded with zeros to 00042 by the L0 format, and the
            // unset tenth byte comes out as a space.
            txt.addLine(10);
            // setItemValue takes line, start byte and length, counted from 1, and returns 1 on
            // success.
            Assert.Equal(1, txt.setItemValue(1, 1, 4, "山田", ""));
            Assert.Equal(1, txt.setItemValue(1, 5, 5, "42", "L0"));
            Assert.Equal(0, txt.SaveFile());
            Assert.Equal(Bytes(SjisYamada, "00042 " + nl), File.ReadAllBytes(Path.Combine(dir, "20240101F1.txt")));

            XmlFile xml = new XmlFile();
            // XmlDoc is filled directly; the expected bytes show no XML declaration in the saved
            // file.
            xml.XmlDoc.LoadXml("<R><N>中文</N></R>");
            xml.SetDMInfo(dir, "20240101", "X1");
            Assert.Equal(0, xml.SaveFile());
            Assert.Equal(Bytes("<R><N>", new byte[] { 0xD6, 0xD0, 0xCE, 0xC4 }, "</N></R>"),
                File.ReadAllBytes(Path.Combine(dir, "20240101X1.xml")));
        }

        // renamed by key, each output file is written under its new name
        [Fact]
        public void OutputFiles_RenamedByKey()
        {
            string dir = NewDir();
            // All three kinds are handled through IDMFile; the XmlFile is given a document to
            // write.
            IDMFile[] files = { new CSVFile(), new FTxtFile(), new XmlFile() };
            ((XmlFile)files[2]).XmlDoc.LoadXml("<R/>");
            foreach (IDMFile f in files)
            {
                f.SetDMInfo(dir, "20240101", "OLD");
                // No SaveFile is called, so the existence check below needs RenameKey to leave the
                // file on disk under the new name.
                f.RenameKey("NEW");
                Assert.StartsWith("20240101NEW.", f.GetFileName());
                // GetOutFile may join with a backslash, so it is normalised before comparing with
                // Path.Combine.
                Assert.Equal(Path.Combine(dir, f.GetFileName()), f.GetOutFile().Replace('\\', '/'));
                Assert.True(File.Exists(Path.Combine(dir, f.GetFileName())));
            }
        }

        /// <summary>
        /// Makes the protected OnKeyPress and OnKeyDown callable, so the test raises key events
        /// without a keyboard and any handler bound to the box runs as for typed keys.
        /// </summary>
        class KeyBox : TextBox
        {
            public void Press(char c) { OnKeyPress(new KeyPressEventArgs(c)); }
            public void Down(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
        }

        // a word picked from the popup by a digit key, and by Right
        [Fact]
        public void WordTip_PicksWordByDigitAndRight()
        {
            // The popup is bound to a panel, so the box sits in a panel on a shown form; DoEvents
            // lets the form finish showing before text is typed.
            Form form = new Form();
            Panel panel = new Panel { Dock = DockStyle.Fill };
            KeyBox tb = new KeyBox { Width = 200 };
            panel.Controls.Add(tb);
            form.Controls.Add(panel);
            UserDic dic = new UserDic();
            // Entries are split on CRLF or LF, each with an optional ,number; banana has none, and
            // all three are counted.
            Assert.Equal(3, dic.LoadDic("apple,3\r\napricot,5\nbanana"));
            dic.BindTextBox(tb, panel);
            form.Show();
            Application.DoEvents();

            // Text is set first and the last character appended, so the word being typed is ap,
            // after the space.
            tb.Text = "x a";
            tb.AppendText("p");
            // apricot (5) comes before apple (3): matches are ordered by the number given at load,
            // highest first.
            Assert.Equal(new[] { "apricot", "apple" }, dic.FindWords("ap").Select(w => w.Word));
            // Digit 1 picks the second match, apple, so digits count from 0; only the word after
            // the space is replaced.
            tb.Press('1');
            Assert.Equal("x apple", tb.Text);
            // a wildcard word completed by a shorter word
            tb.AppendText("*");
            tb.Press('0');
            Assert.Equal("x apple", tb.Text);

            tb.Text = "ba";
            tb.AppendText("n");
            // Right takes the top match for ban, the only word with that prefix.
            tb.Down(Keys.Right);
            Assert.Equal("banana", tb.Text);
            form.Close();
        }

        // an added word is stored once, and in the order FindWords searches
        [Fact]
        public void UserDic_AddWordOnceAndInOrder()
        {
            UserDic dic = new UserDic();
            foreach (string w in new[] { "app", "apple", "apply" })
            {
                Assert.True(dic.AddWord(w));
            }
            // A word already stored is refused with false.
            Assert.False(dic.AddWord("app"));
            // The prefix itself is found along with the longer words; sorting removes order
            // dependence.
            Assert.Equal(new[] { "app", "apple", "apply" }, dic.FindWords("app").Select(w => w.Word).OrderBy(w => w));

            dic = new UserDic();
            // app is added after the longer words it prefixes, and the lookup for appl must still
            // find all three of them.
            foreach (string w in new[] { "apple", "apply", "application", "app" })
            {
                Assert.True(dic.AddWord(w));
            }
            // app is not returned, being shorter than the prefix appl.
            Assert.Equal(new[] { "apple", "application", "apply" }, dic.FindWords("appl").Select(w => w.Word).OrderBy(w => w));
        }

        // a form layout saved and reloaded, then one form's items replaced from XML
        [Fact]
        public void FormLayout_SaveLoadAndSetForm()
        {
            string path = Path.Combine(NewDir(), "fl.xml");
            FormLayout fl = new FormLayout();
            // addForm adds form 0, which every later call addresses by index.
            fl.addForm();
            fl.setFormName(0, "1");
            fl.setFormSize(800, 600);
            // addItem adds item 0 to form 0; the reload shows 20 is its Y, and ML is kept as a
            // free string property.
            fl.addItem(0, "name", "TextBox", 100, 10, 20, 1);
            fl.setItemPropValue(0, 0, "ML", "20");
            Assert.True(fl.saveFormLayouFile(path));

            FormLayout back = new FormLayout();
            Assert.Equal(0, back.loadFormLayoutFile(path));
            Assert.Equal(1, back.getFormCount());
            Assert.Equal(600, back.getFormHeight());
            Assert.Equal("name", back.getItemName(0, 0));
            Assert.Equal(20, back.getItemY(0, 0));
            Assert.Equal("20", back.getItemPropValue(0, 0, "ML"));
            // Equal XML from both objects shows that save and load keep the whole layout, not only
            // the fields checked above.
            Assert.Equal(fl.getFormLayoutXML(), back.getFormLayoutXML());

            // The form is found by the name 1 set earlier; no form is named 2, so the second call
            // returns false.
            Assert.True(back.SetFormLayout("<FORM><I X=\"-5\" Name=\"zip\" CtrlDef=\"Num\" K=\"v\"/></FORM>", 1));
            Assert.False(back.SetFormLayout("<FORM/>", 2));
            Assert.Equal("zip", back.getItemName(0, 0));
            // X="-5" is read back as 1, while the K attribute, which no getter reads, is kept in
            // the XML.
            Assert.Equal(1, back.getItemX(0, 0));
            Assert.Equal("v", back.GetFormLayoutXML(1).SelectSingleNode("//I/@K").Value);
        }

        // a question bank saved and loaded; a question naming a known image shares its bytes
        [Fact]
        public void QuesData_SaveLoad()
        {
            string path = Path.Combine(NewDir(), "q.qd");
            QuesData q = new QuesData();
            q.setProjectID("P1");
            // The fifth argument is read back by getQuesBByID, 2 for question 0.
            q.addQues("jpg", 0, "问题1", "a.jpg", 2, new byte[] { 1, 2, 3 });
            q.addQues("jpg", 1, "问题2", "b.jpg", 0, new byte[] { 4, 5 });
            // Question 2 passes null bytes and names a.jpg, already given by question 0, so
            // getImgByID(2) returns question 0's bytes.
            q.addQues("jpg", 2, "问题3", "a.jpg", 1, null);
            q.setAnsContent(0, "答1");
            // The answer is stored as given, entity text and all.
            q.setAnsContent(1, "x &amp; y");
            Assert.True(q.saveQuesDataFile(path));

            QuesData back = new QuesData();
            Assert.Equal(0, back.loadQuesDataFile(path));
            Assert.Equal("P1", back.getProjectID());
            Assert.Equal(3, back.getQuesCnt());
            Assert.Equal(new byte[] { 4, 5 }, back.getImgByID(1));
            Assert.Equal(new byte[] { 1, 2, 3 }, back.getImgByID(2));
            Assert.Equal("问题3", back.getQuesContent(2));
            Assert.Equal("答1", back.getAnsContent(0));
            Assert.Equal(2, back.getQuesBByID(0));
            // saved again as loaded, the escaped answer included
            Assert.True(back.saveQuesDataFile(path));
            // After the reload and second save the answer must still read x &amp; y, not x & y.
            Assert.Equal("x &amp; y", back.getAnsContent(1));
        }

        // deadline rules: a day rule past month end falls back to the last day; hour 24 is midnight
        [Fact]
        public void DeadlineRules_FinishTime()
        {
            DateTime now = DateTime.Now;
            ETDefDay day = new ETDefDay();
            Assert.True(day.AnalyParam("312358,312359"));
            // The expected time is the last day of the current month at 23:59, so the test holds
            // for months of any length.
            Assert.Equal(new DateTime(now.Year, now.Month, DateTime.DaysInMonth(now.Year, now.Month), 23, 59, 0), day.GetFinishTime());

            ETDefHour hour = new ETDefHour();
            Assert.True(hour.AnalyParam("2358,2400"));
            // Built from DateTime.Today, the expected value is the next midnight with no time
            // part.
            Assert.Equal(DateTime.Today.AddDays(1), hour.GetFinishTime());
        }

        // a processing class: marks its files done, which finishes the folder
        class MarkProc : PDProcBase
        {
            /// <summary>
            /// The key MARK is the one the test writes into ic.xml as the PROC KEY.
            /// </summary>
            public MarkProc() { m_procKey = "MARK"; m_isNeedFileCtrl = true; }
            public override string GetProcSets() { return ""; }
            public override bool IsProcSetChange() { return false; }
            public override Form MakeProcResultView(XmlDocument document, string prjpath, string pos, string procno) { return null; }
            public override Form MakeProcSetView() { return null; }
            public override void SetProcSets(XmlDocument xmldoc) { }
            public override XmlDocument MakeProcXml(string procSet, string procPath) { return new XmlDocument(); }
            public override int RunProc(XmlDocument procDoc, string prjpath, string pos, string procno, int project_id)
            {
                // Each run marks only 1.tif and 2.tif; folder 1 has three files, so it is finished
                // only once its third is marked too.
                SetFileStatus(prjpath, pos, "1.tif", '1');
                SetFileStatus(prjpath, pos, "2.tif", '1');
                // SetWorkFinish is called through IProc, the same way the test calls it.
                if (IsFolderFinish(prjpath, pos)) ((IProc)this).SetWorkFinish(prjpath, pos, true);
                return 1;
            }
        }

        // the processing base runs a step and keeps folder / file status
        [Fact]
        public void ProcBase_RunFinishUndo()
        {
            string prj = NewDir();
            Directory.CreateDirectory(Path.Combine(prj, "ImgConfig"));
            // Folder 1 holds three files and folder 2 one, both inside root; their status is read
            // back below.
            File.WriteAllText(Path.Combine(prj, "ImgConfig", "ic.xml"), "<IC><PROC KEY=\"MARK\"/><FOLDER NAME=\"root\">"
                + "<FOLDER NAME=\"1\"><F/><F/><F/></FOLDER><FOLDER NAME=\"2\"><F/></FOLDER></FOLDER></IC>");
            IProc p = new MarkProc();
            // The first run marks two of folder 1's three files, so the folder is not finished.
            Assert.Equal(1, p.RunProc(prj, "1", "0", 5));
            Assert.False(p.GetWorkFinish(prj, "1", "0"));
            MarkProc mp = (MarkProc)p;
            Assert.Equal("1", mp.GetFileStatus(prj, "1", "2.tif"));
            // A file never marked reads as "0".
            Assert.Equal("0", mp.GetFileStatus(prj, "1", "3.tif"));
            // The third file is named 3, without .tif, yet the next run leaves the folder
            // finished.
            Assert.True(mp.SetFileStatus(prj, "1", "3", '1'));
            Assert.Equal(1, p.RunProc(prj, "1", "0", 5));
            Assert.True(p.GetWorkFinish(prj, "1", "0"));
            // root stays unfinished because folder 2 was never run.
            Assert.False(p.GetWorkFinish(prj, "root", "0"));

            // Folder names are matched regardless of case (ROOT, Root and root), and marking root
            // finished also marks its child folder 2.
            Assert.True(p.SetWorkFinish(prj, "ROOT", true));
            Assert.True(p.GetWorkFinish(prj, "2", "0"));
            // UnDo on folder 1 clears its file marks and also unsets the finish of root, which
            // contains it.
            p.UnDo(prj, "1", "0", 5);
            Assert.False(p.GetWorkFinish(prj, "Root", "0"));
            Assert.Equal("0", mp.GetFileStatus(prj, "1", "1.tif"));
        }

        // CRC32 of a file (standard CRC-32, check value of "123456789")
        [Fact]
        public void Crc32_OfFile()
        {
            string path = Path.Combine(NewDir(), "c.txt");
            File.WriteAllText(path, "123456789");
            // CRC32 is looked up by name in FTPClient's assembly and called through reflection, as
            // a static GetCRC32File that takes the path and returns uppercase hex text.
            Type crc = typeof(FTPClient).Assembly.GetType("MELVOLIN.ZenvoTec.Utils.CommonClass.CRC32");
            Assert.Equal("CBF43926", crc.GetMethod("GetCRC32File").Invoke(null, new object[] { path }));
        }
    }
}
