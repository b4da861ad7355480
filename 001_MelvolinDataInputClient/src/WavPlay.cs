/*
 * Shows a WAV recording held in memory as a waveform with a seconds scale beneath it, and plays it
 * whole or from a chosen span. SetWav keeps the byte buffer and a player over it, then ShowWave
 * runs GetData to reduce the 16-bit samples to one min/max pair per pixel column, paints that
 * envelope with the start and end markers, and draws the tick scale. Clicks on the waveform move
 * the markers. MakeNewWave2 then copies the matching byte range behind a patched header into a
 * second in-memory WAV, which PlayPart plays after stopping the full player. The drawing methods
 * paint into the picture boxes' bitmaps, so OneWave_Load or OneWave_Resize must have created them
 * first.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Media;
using System.Text;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 录音回放控件
    /// </summary>
    public partial class WavPlay : UserControl
    {
        /// <summary>
        /// X pixel of the end marker on the waveform; it is set by clicks and drawn only while it
        /// lies within the box width.
        /// </summary>
        public int e10;
        private Panel panel1;
        private Panel panel2;
        private PictureBox pb1;
        private Image m_WavGragph;
        private PictureBox pb2;
        private Image m_VavTime;
        /// <summary>
        /// X pixel of the start marker; a left click sets it together with e10.
        /// </summary>
        public int s10;
        public bool ShowColor = false;
        /// <summary>
        /// Recording length in seconds, computed in GetData as the data size divided by the average
        /// bytes per second.
        /// </summary>
        public double wavelen = 0.0;
        /// <summary>
        /// Count of valid tick positions in WaveX, filled by InitWaveX1.
        /// </summary>
        private int WXlen;

        private MemoryStream m_WavStream;
        private MemoryStream m_WavPart;
        /// <summary>
        /// Whole WAV file. GetData and MakeNewWave2 each read it through their own MemoryStream, so
        /// they never move the position of m_WavStream, which m_Play uses.
        /// </summary>
        private byte[] m_WavBuf;
        private SoundPlayer m_Play;
        private SoundPlayer m_PlayPart;

        public WavPlay()
        {
            InitializeComponent();
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            Play();
        }
        /// <summary>
        /// 读取音频文件内容，生成音频文件可视化的数据
        /// </summary>
        private int GetData(int width, int Heigh, int index)
        {
            if (m_WavStream == null)
            {
                return -1;
            }
            MemoryStream ws = new MemoryStream(m_WavBuf);
            Wav wv = new Wav();
            WavInfo wf = wv.GetWavInfo(ws);
            // Length in seconds. The tick spacing chosen below is 2 s above 10 s, 1 s between 5
            // and 10, and 0.5 s below 5. At exactly 5 or 10 no branch matches and step keeps its
            // previous value, which is 0.1 at first.
            float duration = (float)(wf.datasize / (float)wf.dwavgbytespersec);
            if (duration > 10)
            {
                step = 2;
            }
            if (duration > 5 && duration < 10)
            {
                step = 1;
            }
            if (duration < 5)
            {
                step = 0.5f;
            }
            if (index == 1)
            {
                wavelen = duration;
                InitWaveX1();
            }
            int len = 0;
            len = (int)wf.datasize;

            int ds = -1;
            if (ds < 0)
            {
                ds = len;
            }

            byte[] txheader = wv.bInfo;


            byte[] p1 = BitConverter.GetBytes(((int)wf.filesize - ds));

            int j = 0, jj = 0;
            j = 4;
            jj = 0;
            while (j < 8)
            {
                txheader[j] = p1[jj];
                j++;
                jj++;
            }

            wf.datasize = wf.datasize - ds;
            wf.filesize = wf.filesize - ds;


            byte[] p2 = BitConverter.GetBytes(((int)wf.datasize));

            int jjj = (int)(wf.HeadSize - 4);
            j = jjj;
            jj = 0;
            while (j < jjj + 4)
            {
                txheader[j] = p2[jj];
                j++;
                jj++;
            }
            byte[] RB = new byte[ds];

            short[] wd = new short[ds];

            // Samples per pixel column. ds / width is integer division before halving: 88200 bytes
            // over 672 columns gives 131 / 2.0 = 65.5, so column j starts at sample (int)(j *
            // 65.5) and covers 65 samples.
            double waveds = ds / width / 2.0;
            int drawds2 = (int)waveds;
            ws.Read(RB, 0, ds);
            j = 0; jj = 0;
            // Reads the data as consecutive 16-bit samples, two bytes each, in BitConverter's byte
            // order.
            while (j < ds)
            {
                wd[jj] = BitConverter.ToInt16(RB, j);
                j += 2; jj++;
            }
            j = 0;

            for (; j < width; j++)
            {
                // Both start at 0, so a column's range always includes the centre line.
                Int16 max = 0;
                Int16 min = 0;
                jj = 0;
                for (; jj < drawds2; jj++)
                {
                    int rds = (int)(j * waveds);
                    if (rds + jj < ds)
                    {
                        if (wd[rds + jj] < min)
                        {
                            min = wd[rds + jj];
                        }
                        if (wd[rds + jj] > max)
                        {
                            max = wd[rds + jj];
                        }
                    }
                }
                if (index == 1)
                {
                    px11[j].X = j;
                    // Maps a sample to a row in integer arithmetic, with the centre at Heigh / 2.
                    // With Heigh 98, min -32768 gives 49 + 49 = 98 and max 32767 gives 49 - 48 =
                    // 1, so full scale spans the box.
                    px11[j].Y = Heigh / 2 - (int)(Heigh * min / 65535);
                    px12[j].X = j;
                    px12[j].Y = Heigh / 2 - (int)(Heigh * max / 65535);
                }
            }

            //加个尾巴，方便处理  
            px12[j].X = j;
            // The entry at index width is also written, and px11 and px12 hold 4096 entries, so
            // width must stay below 4096.
            px12[j].Y = Heigh / 2;
            px11[j].X = j;
            px11[j].Y = Heigh / 2;
            ws.Close();
            ws.Dispose();
            return 0;
        }
        private void InitWaveX1()
        {
            // Places a tick every step seconds from 0 up to, but not including, wavelen, at wi *
            // width / wavelen pixels. For 3.2 s, step 0.5 and width 672 that gives 7 ticks 105 px
            // apart. With wavelen 0 the loop never runs and WXlen stays 0.
            double wi = 0;
            WXlen = 0;
            while (wi < wavelen)
            {
                WaveX[WXlen] = (int)((wi * ((pb1.Right - pb1.Left) / wavelen)));
                wi = wi + step;
                WXlen++;
            }
        }
        /// <summary>
        /// Builds a playable WAV from startpos to stoppos, both in milliseconds, into m_WavPart and
        /// m_PlayPart. It returns -1 for a negative position and 0 otherwise, including after an
        /// exception whose message is shown.
        /// </summary>
        private int MakeNewWave2(long startpos, long stoppos)
        {
            try
            {
                if (startpos < 0 || stoppos < 0)
                {
                    return -1;
                }
                if (m_WavPart != null)
                {
                    m_WavPart.Dispose();
                }
                MemoryStream wse = new MemoryStream(m_WavBuf);
                Wav wv = new Wav();
                WavInfo wf = wv.GetWavInfo(wse);
                // Converts milliseconds to a byte offset rounded down to an even number, so slices
                // start on a 2-byte sample: 1500 ms at 88200 bytes/s gives 132300000 / 2000 * 2 =
                // 132300.
                long f = (startpos * (int)wf.dwavgbytespersec) / 2000 * 2;
                long t = (stoppos * (int)wf.dwavgbytespersec) / 2000 * 2;
                byte[] txheader = wv.bInfo; //文件头
                // Bytes 4 to 7 of the header get the low four bytes of the slice length.
                byte[] p1 = BitConverter.GetBytes(t - f);
                int j = 0, jj = 0;
                j = 4;
                jj = 0;
                while (j < 8)
                {
                    txheader[j] = p1[jj];
                    j++;
                    jj++;
                }

                wf.datasize = t - f;
                wf.filesize = t - f + (int)wf.HeadSize;
                byte[] p2 = BitConverter.GetBytes(((int)wf.datasize));
                // The last four header bytes receive the slice length as the data size.
                int jjj = (int)(wf.HeadSize - 4);
                j = jjj;
                jj = 0;
                while (j < jjj + 4)
                {
                    txheader[j] = p2[jj];
                    j++;
                    jj++;
                }
                MemoryStream ws = new MemoryStream();
                byte[] wavegBuf = new byte[(t - f)];
                BinaryWriter bw = new BinaryWriter(ws);
                bw.Write(txheader);
                bw.Seek(((int)wf.HeadSize), SeekOrigin.Begin);
                // Skips the source header plus f bytes to reach the first sample of the slice.
                wse.Seek(f + (int)wf.HeadSize, SeekOrigin.Begin);
                wse.Read(wavegBuf, 0, (int)(t - f));

                j = 0;
                bw.Write(wavegBuf, 0, (int)(t - f));
                bw.Flush();
                bw.Close();
                wse.Close();
                m_WavPart = new MemoryStream(ws.GetBuffer());
                ws.Close();
                m_PlayPart = new SoundPlayer(m_WavPart);
            }
            catch (Exception ed)
            {
                MessageBox.Show(this, ed.Message.ToString());
            }
            return 0;
        }

        private void OneWave_Load(object sender, EventArgs e)
        {
            // Off-screen bitmaps that the paint methods draw into through pb.Image; drawing before
            // these exist fails in Graphics.FromImage.
            m_VavTime = new Bitmap(pb2.Width, pb2.Height);
            pb2.Image = m_VavTime;

            m_WavGragph = new Bitmap(pb1.Width, pb1.Height);
            pb1.Image = m_WavGragph;
        }

        private void OneWave_Resize(object sender, EventArgs e)
        {
            // Skips a zero-width layout, where no Bitmap can be made. Otherwise it replaces both
            // bitmaps at the new size and redraws only when a recording is set, since GetData
            // returns -1 without one.
            if (pb2.Width > 0)
            {
                if (m_VavTime != null)
                {
                    m_VavTime.Dispose();
                }
                m_VavTime = new Bitmap(pb2.Width, pb2.Height);
                pb2.Image = m_VavTime;

                if (m_WavGragph != null)
                {
                    m_WavGragph.Dispose();
                }
                m_WavGragph = new Bitmap(pb1.Width, pb1.Height);
                pb1.Image = m_WavGragph;
                if (GetData(pb1.Width, pb1.Height, 1) >= 0)
                {
                    ShowWave();
                    pb1.Refresh();
                }
            }
        }
        private void paintpb1image(Color color, Color color2)
        {
            Graphics gx = Graphics.FromImage(pb1.Image);
            gx.Clear(C);
            Pen pp = new Pen(color, 1);
            int i = pb1.Right - pb1.Left;
            int k = 0;
            for (; k < i; k++)
            {
                // A flat column, where min and max are the same point, is joined to the previous
                // column's lower point so that silence shows as a line.
                if (px11[k] == px12[k] && k > 0)
                {
                    gx.DrawLine(pp, px11[k - 1], px11[k]);
                }
                gx.DrawLine(pp, px11[k], px12[k]);
            }
            // The end marker is drawn only inside the box, while the start marker below is drawn
            // wherever s10 lies.
            if (e10 >= 0 && e10 <= pb1.Width)
            {
                Pen pw = new Pen(color2, 1);
                gx.DrawLine(pw, e10, 0, e10, pb1.Height);
            }
            Pen pw1 = new Pen(color2, 1);
            gx.DrawLine(pw1, s10, 0, s10, pb1.Height);
            pb1.Refresh();
        }

        private void PaintWX1(Color color, PictureBox pb3)
        {
            Graphics gx = Graphics.FromImage(pb3.Image);
            gx.Clear(pb3.BackColor);
            Pen pp = new Pen(color, 1);
            SolidBrush brush = new SolidBrush(color);
            // Label value in seconds, advanced by step at each tick to match the spacing from
            // InitWaveX1.
            double d = 0;
            for (int i = 0; i < WXlen; i++)
            {
                // Each tick is a 5-pixel stroke at the bottom, with its label 18 pixels above the
                // bottom and shifted 2 pixels left.
                gx.DrawLine(pp, WaveX[i], pb3.Height - 5, WaveX[i], pb3.Height);
                gx.DrawString(d.ToString(), lblwavelen2.Font, brush, WaveX[i] - 2, pb3.Height - 18);
                d = d + step;
            }
            gx.DrawLine(pp, 0, pb3.Height - 1, pb3.Width, pb3.Height - 1);
            pb3.Refresh();
        }

        private void pb1_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_WavStream == null)
            {
                return;
            }
            // A left click moves both markers to the click and plays from there to the end. A
            // right click moves only the end marker and plays from the start to the end marker,
            // only when the end lies right of the start.
            if (e.Button == MouseButtons.Left)
            {
                s10 = e.X;
                e10 = e.X;
                paintpb1image(CW, Color.Red);
                pb1.Refresh();
                // Converts pixels to milliseconds: with wavelen 4 s and width 672, x 336 gives 4 *
                // 0.5 * 1000 = 2000 ms.
                long s = (int)(wavelen * (s10 * 1.0 / (pb1.Right - pb1.Left)) * 1000.0);
                long t = (int)((wavelen) * 1000.0);
                if (s < t)
                {
                    if (MakeNewWave2(s, t) >= 0)
                    {
                        PlayPart();
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                e10 = e.X;
                paintpb1image(CW, Color.Red);
                pb1.Refresh();
                long s = (int)(wavelen * (s10 * 1.0 / (pb1.Right - pb1.Left)) * 1000.0);
                long t = (int)((wavelen) * (e10 * 1.0 / (pb1.Right - pb1.Left)) * 1000.0);
                if (s < t)
                {
                    if (MakeNewWave2(s, t) >= 0)
                    {
                        PlayPart();
                    }
                }
            }
        }

        private void PlayPart()
        {
            // Stops the full player first so only the slice is heard. m_Play exists here because
            // the caller checks m_WavStream, which SetWav sets together with m_Play.
            m_Play.Stop();
            m_PlayPart.Play();
            My.KeyTimer = 0;
        }

        private void PlayAll()
        {
            if (m_PlayPart != null)
            {
                m_PlayPart.Stop();
            }
            m_Play.Play();
            My.KeyTimer = 0;
        }

        public void Play()
        {
            // Nothing plays until SetWav has supplied a recording.
            if (m_WavStream == null)
            {
                return;
            }
            PlayAll();
        }

        public void Stop()
        {
            if (m_Play != null)
            {
                m_Play.Stop();
            }
            if (m_PlayPart != null)
            {
                m_PlayPart.Stop();
            }
        }

        /// <summary>
        /// Needs the bitmaps from OneWave_Load, because ShowWave paints at once. The previous
        /// stream is disposed and replaced, and a new player is made over the new one.
        /// </summary>
        public void SetWav(byte[] buf)
        {
            if (m_WavStream != null)
            {
                m_WavStream.Dispose();
            }
            m_WavBuf = buf;
            m_WavStream = new MemoryStream(buf);

            m_Play = new SoundPlayer(m_WavStream);
            ShowWave();
        }

        public void ShowWave()
        {
            // Draws the envelope first and then the scale, since InitWaveX1 uses the wavelen and
            // step values that GetData sets.
            GetData(pb1.Width, pb1.Height, 1);
            paintpb1image(CW, Color.Red);
            InitWaveX1();
            PaintWX1(Color.Black, pb2);
        }
    }
}
