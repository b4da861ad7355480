using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Melvolin.DataInput.Client;
using Xunit;

// 001 sessions as Program.Main starts them (its settings, the host's part): D6 full-scan mode and D7
// lookups against the SQL Server stand-in (stubs/sqlserver, port 14330): project 1's image
// DB holds batch 1, files 1 and 2 (400x200 scans), each with a template of one region at
// X40 Y60 W320 H60. Snippets are named <..>_<..>_<batch>_<file>_<region>.
[Collection("001")]
public class FullScanTests
{
    static IEnumerable<Control> All(Control c)
    {
        foreach (Control x in c.Controls)
        {
            yield return x;
            foreach (Control y in All(x)) yield return y;
        }
    }

    [Fact]
    public void ShowsBatchScanWithTemplateAndTree()
    {
        // the ProjectID setting: full-scan mode for project 1
        Session("fullscan.data", new NameValueCollection { { "ProjectID", "1" } }, di =>
        {
            RawImageForm scan = All(di.picImage).OfType<RawImageForm>().Single();
            Image img = All(scan).OfType<ImageControl>().First().DrawingBoard.Image;
            Assert.Equal(new Size(400, 200), img.Size);
            Assert.Equal(new Rectangle(40, 60, 320, 60), scan.CtrlBound);

            // the batch tree: batch 1 with files 1 and 2, the shown file selected
            All(di.picImage).OfType<CheckBox>().Single().Checked = true;
            TreeView tree = All(di.picImage).OfType<TreeView>().Single();
            Assert.Equal(new[] { "1" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "1", "2" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Same(tree.Nodes[0].Nodes[0], tree.SelectedNode);

            // another file of the tree: its whole scan, no region marked
            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            Image img2 = All(scan).OfType<ImageControl>().First().DrawingBoard.Image;
            Assert.NotSame(img, img2);
            Assert.Equal(new Size(400, 200), img2.Size);
            Assert.Equal(Rectangle.Empty, scan.CtrlBound);
        });
    }

    static string Sample(string name)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "samples"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "samples", "001", name);
    }

    // A session as Program.Main starts it, with these settings; message boxes are answered Yes.
    static void Session(string sample, NameValueCollection settings, Action<DataInput> body)
    {
        string data = Path.Combine(Path.GetTempPath(), "hp" + Guid.NewGuid().ToString("N") + ".data");
        File.Copy(Sample(sample), data);
        settings.Add("InfoDBConnStr", MelvolinZenvoTec.Tests.SqlServerTests.ConnStr("InfoDB"));
        try
        {
            DataInputTests.OnUi(delegate
            {
                Timer timer = new Timer();
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        f.DialogResult = DialogResult.Yes;
                };
                timer.Start();
                DataInput di = (DataInput)typeof(DataInput).Assembly.GetType("Melvolin.DataInput.Client.Program").GetMethod("Start")
                    .Invoke(null, new object[] { new[] { data, Sample("sample.imgs"), "E1", "E", "", "t1" }, settings });
                di.FormClosed += delegate { timer.Stop(); };
                try
                {
                    di.Show();
                    Application.DoEvents();
                    body(di);
                }
                finally
                {
                    di.Close();
                }
            });
        }
        finally
        {
            My.EnableImgCtrl = false;
            My.ProjectID = 0;
        }
    }

    // Ctrl+K: the host writes the scan and template of the page's batch and file and shows them;
    // Ctrl+E keeps the scan as a special image under SaveSpecPath; Ctrl+K again brings the page's
    // view back (全图模式 and 切分图模式).
    [Fact]
    public void CtrlKShowsScanAndCtrlESavesIt()
    {
        string spec = Path.Combine(Path.GetTempPath(), "spec" + Guid.NewGuid().ToString("N")) + "\\";
        string written = Application.StartupPath + "\\..\\temp\\RawImg\\1\\1\\1\\1";
        File.Delete(written);
        Session("fullscan.data", new NameValueCollection { { "ProjectID", "1" }, { "SaveSpecPath", spec } }, di =>
        {
            Control item = (Control)My.CurrentInputView.ItemViews[0];
            System.Reflection.MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Action ctrlK = delegate
            {
                keyDown.Invoke(item, new object[] { new KeyEventArgs(Keys.K | Keys.Control) });
                Application.DoEvents();
            };
            RawImageForm page = All(di.picImage).OfType<RawImageForm>().Single();
            ctrlK();
            RawImageForm raw = All(di.picImage).OfType<RawImageForm>().Single(f => f.Visible);
            Assert.NotSame(page, raw);
            Assert.True(File.Exists(written));
            Assert.Equal(new Rectangle(40, 60, 320, 60), raw.CtrlBound);
            Assert.Equal(new Size(400, 200), All(raw).OfType<ImageControl>().First().DrawingBoard.Image.Size);
            keyDown.Invoke(item, new object[] { new KeyEventArgs(Keys.E | Keys.Control) });
            ctrlK();
            Assert.Same(page, All(di.picImage).OfType<RawImageForm>().Single());
            Assert.Equal(new Size(400, 200), All(page).OfType<ImageControl>().First().DrawingBoard.Image.Size);
            Assert.Equal(new Rectangle(40, 60, 320, 60), page.CtrlBound);

            // 切分图模式: the snippet view (the sample has no snippets)
            All(di.picImage).OfType<ComboBox>().Single().SelectedIndex = 0;
            ImageControl snippets = All(di.picImage).OfType<ImageControl>().Single();
            ctrlK();
            ctrlK();
            Assert.Same(snippets, All(di.picImage).OfType<ImageControl>().Single());

            // back to 全图模式: the page's scan and region again
            All(di.picImage).OfType<ComboBox>().Single().SelectedIndex = 1;
            Assert.Same(page, All(di.picImage).OfType<RawImageForm>().Single());
            Assert.Equal(new Size(400, 200), All(page).OfType<ImageControl>().First().DrawingBoard.Image.Size);
            Assert.Equal(new Rectangle(40, 60, 320, 60), page.CtrlBound);
        });
        Assert.Equal(new Size(400, 200), Image.FromStream(new MemoryStream(File.ReadAllBytes(spec + "1\\1_1\\img.jpg"))).Size);
    }

    // JpAddr: a zip typed digit by digit lists the addresses of the address table that begin with
    // it, from the first lookup on.
    [Fact]
    public void ZipLookupListsAddresses()
    {
        // the Chinese screens show the zip list unasked (the Japanese ones on 郵便番号表を表示)
        My.Language = LanguageType.Cn;
        Session("lookup.data", new NameValueCollection(), di =>
        {
            Control zip = All(di).Single(c => c.Name == "eZip");
            foreach (char ch in "1000") zip.Text += ch;
            // the first lookup (4 digits) shows its rows
            AddrListView list = All(di).OfType<AddrListView>().Single();
            Assert.True(list.Visible);
            zip.Text += "0";
            Assert.Equal(new[] { "1000001--東京都千代田区千代田", "1000005--東京都千代田区丸の内" }, All(list).OfType<ListBox>().Single().Items.Cast<string>());
        });
    }
}
