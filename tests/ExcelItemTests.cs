/*
 * Checks the Excel item in a result (RST) window over samples/001/excel.data. Pressing Ctrl on the
 * item opens ExcelItemAdd, which shows the sheet in an embedded browser. A timer on the shared UI
 * thread reads the three cells and their colour indices from that sheet once, edits B1 in the
 * dialog's grid, and closes it with Escape. The item's text then holds the cells as the grid left
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Melvolin.DataInput.Client;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

// D7 Excel grid: samples/001/excel.data holds one Excel item over cells A1:C1, with the answer (ANS)
// and a typist's entry (EXAM) that differ in B1; the result view (RST) shows the entry.
[Collection("001")]
public class ExcelItemTests
{
    /// <summary>
    /// Walks up from the test binary folder to the first ancestor with samples, then into
    /// samples/001.
    /// </summary>
    static string Sample(string name)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "samples"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "samples", "001", name);
    }

    static void KeyDown(Control c, Keys key)
    {
        // OnKeyDown is protected, so it is called by reflection; pumping afterwards lets the
        // dialog open or close.
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new KeyEventArgs(key) });
        Application.DoEvents();
    }

    [Fact]
    public void DialogFillsRangeMarksDifferenceAndReturnsCells()
    {
        string data = Path.Combine(Path.GetTempPath(), "xi" + Guid.NewGuid().ToString("N") + ".data");
        File.Copy(Sample("excel.data"), data);
        List<string> cells = new List<string>();
        List<int> colours = new List<int>();
        DataInputTests.OnUi(delegate
        {
            // Message boxes get No. The cells.Count guard makes the sheet read and grid edit
            // happen only for the first ExcelItemAdd the timer sees.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        f.DialogResult = DialogResult.No;
                    }
                    else if (f is ExcelItemAdd && cells.Count == 0)
                    {
                        // the sheet as the dialog filled it; then the typist corrects B1 in the grid
                        AxSHDocVw.AxWebBrowser browser = f.Controls.OfType<AxSHDocVw.AxWebBrowser>().First();
                        Excel.Worksheet sheet = (Excel.Worksheet)((Excel.Workbook)browser.Document).ActiveSheet;
                        for (int c = 1; c <= 3; c++)
                        {
                            cells.Add((string)((Excel.Range)sheet.Cells[1, c]).Formula);
                            colours.Add(Convert.ToInt32(((Excel.Range)sheet.Cells[1, c]).Interior.ColorIndex));
                        }
                        browser.Controls.OfType<DataGridView>().First()[1, 0].Value = "12";
                        KeyDown(f, Keys.Escape);
                    }
                }
            };
            timer.Start();
            // The data file is a temp copy, and the RST pass compares ANS against EXAM.
            DataInput di = new DataInput(data, Sample("sample.imgs"), "RST", "RST", "ANS,EXAM", "t2", new Dictionary<string, string>());
            di.FormClosed += delegate { timer.Stop(); };
            di.Show();
            Application.DoEvents();
            Control item = (Control)My.CurrentInputView.ItemViews[0];
            Assert.IsType<ExcelItem>(item);
            // Pressing Ctrl on the item opens the ExcelItemAdd dialog handled by the timer.
            KeyDown(item, Keys.ControlKey);
            // The item text joins each cell as $value$ with '-' between, and B1 holds the 12 typed
            // into the grid.
            Assert.Equal("$山田$-$12$-$東京$", My.CurrentInputView.Text);
            di.Close();
        });
        Assert.Equal(new[] { "山田", "13", "東京" }, cells);
        // Only B1, where the entry differs, reads colour index 3; A1 and C1 both read -4142.
        Assert.Equal(new[] { -4142, 3, -4142 }, colours);
    }
}
