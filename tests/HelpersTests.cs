/*
 * Copies the 001 sample data to a fresh temp file and opens a DataInput session on it directly,
 * passing the note info and help group 5 in its extra-values dictionary. A 50 ms timer on the
 * shared UI thread answers each message box No, and on a visible QuestionForm it types a note and
 * presses F5. The test then sends Alt+Q to the first item view and checks that the note reached
 * the current image's question info. It also opens the help panel's demos window and counts its
 * pictures, carrying the count out of the UI delegate so the final assertion runs after it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Melvolin.DataInput.Client;
using Xunit;

// D8 on samples/001: a question note typed in QuestionForm (Alt+Q for a "Q" note), and the demo
// images of the session's help group, from the host, in the demos window of the help panel.
[Collection("001")]
public class HelpersTests
{
    [Fact]
    public void QuestionNoteAndDemoImages()
    {
        // A uniquely named copy, so every run starts from the sample's content.
        string data = Path.Combine(Path.GetTempPath(), "hp" + Guid.NewGuid().ToString("N") + ".data");
        // Walks upward from the base directory until a parent holds a "samples" folder.
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "samples"))) dir = Path.GetDirectoryName(dir);
        File.Copy(Path.Combine(dir, "samples", "001", "sample.data"), data);
        MemoryStream png = new MemoryStream();
        // A blank 30x20 PNG becomes the single demo image the host hands back.
        new Bitmap(30, 20).Save(png, ImageFormat.Png);
        // It stays -1 unless the counting step runs, so the final assertion then fails.
        int demos = -1;
        DataInputTests.OnUi(delegate
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // ToList takes a snapshot, because answering a dialog can close it while the open
                // forms are being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        f.DialogResult = DialogResult.No;
                    }
                    else if (f is QuestionForm && f.Visible)
                    {
                        // Fills the form's only text box and sends F5, which the later check on
                        // QuestionInfo.Msg relies on to accept the text.
                        f.Controls.OfType<TextBox>().Single().Text = "印影不清";
                        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new KeyEventArgs(Keys.F5) });
                    }
                }
            };
            timer.Start();
            Dictionary<string, string> ew = new Dictionary<string, string>();
            ew[Constants.EW_NOTE_INFO] = "Q:其他";
            // Help group 5 is the only group for which the GetHelpImageEvent handler returns an
            // image; any other group gets null.
            ew[Constants.EW_HELP] = "5";
            // The first six arguments are the same ones FullScanTests passes to Program.Start,
            // except that the image path is empty.
            DataInput di = new DataInput(data, "", "E1", "E", "", "t1", ew);
            di.GetHelpImageEvent += delegate (int group) { return group == 5 ? new List<byte[]> { png.ToArray() } : null; };
            di.FormClosed += delegate { timer.Stop(); };
            di.Show();
            Application.DoEvents();

            Control item = (Control)My.CurrentInputView.ItemViews[0];
            // OnKeyDown is protected, so it is invoked through reflection; the QuestionForm that
            // Alt+Q opens is answered by the timer while this call runs.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { new KeyEventArgs(Keys.Q | Keys.Alt) });
            Assert.Equal("印影不清", di.CurImgInfo.QuestionInfo.Msg);

            ((ToolStripButton)typeof(FuncPanel).GetField("tsbHelp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(My.HelpPanel)).PerformClick();
            Application.DoEvents();
            ShowDemos show = Application.OpenForms.OfType<ShowDemos>().Single();
            // Counts the picture boxes in the window's first child; one is expected, because the
            // host returned one image.
            demos = show.Controls[0].Controls.OfType<PictureBox>().Count();
            // Both windows are closed inside the UI delegate, so the next test on this thread
            // starts without them.
            show.Close();
            di.Close();
        });
        Assert.Equal(1, demos);
    }
}
