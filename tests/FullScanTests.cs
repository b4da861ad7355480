using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Melvolin.DataInput.Client;
using Xunit;

// D6 full-scan mode against the SQL Server stand-in (stubs/sqlserver, port 14330): project 1's image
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
        string data = Path.Combine(Path.GetTempPath(), "fs" + Guid.NewGuid().ToString("N") + ".data");
        File.WriteAllText(data, "<?xml version=\"1.0\" encoding=\"utf-8\"?><BAT><IP><C TempID=\"1\" CtrlNo=\"1\" CtrlDef=\"Kanji\" MaxLength=\"10\" /></IP>"
            + "<IMG N=\"1_1_1_1_1\" S=\"0\" L=\"0\" /><IMG N=\"1_1_1_2_1\" S=\"0\" L=\"0\" /></BAT>");
        // the host's part: the project and full-scan mode
        My.ProjectID = 1;
        My.EnableImgCtrl = true;
        try
        {
            DataInputTests.OnUi(delegate
            {
                // closing asks whether to keep the work: no
                Timer timer = new Timer();
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        f.DialogResult = DialogResult.No;
                };
                timer.Start();
                DataInput di = new DataInput(data, "", "E1", "E", "", "t1", new Dictionary<string, string>());
                di.FormClosed += delegate { timer.Stop(); };
                di.Show();
                Application.DoEvents();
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
                di.Close();
            });
        }
        finally
        {
            My.EnableImgCtrl = false;
            My.ProjectID = 0;
        }
    }
}
