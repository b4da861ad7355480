/*
 * Fills the input panel in one of several layouts. The layouts are: a WAV player with one input
 * view, one detail view shared by every image, a vertical flow of input views beside their images,
 * a grid of views taken from an ImgPage, or a single image's view. Before choosing views, each
 * layout marks all factory views unused. m_InpDic records which view serves each ImageInfo so that
 * later calls and GetInpView can find it. In the flow layout, each image's PictureBox is kept on
 * its ImageInfo, and PB_Paint draws a red frame while its Tag is true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Melvolin.DataInput.Client.LPViews;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 作成画面
    /// </summary>
    public class InputPage
    {
        /// <summary>
        /// Maps each ImageInfo to its view. The WAV and flow layouts reuse existing entries, while
        /// both CreatePage overloads clear the map and fill it again.
        /// </summary>
        private Dictionary<ImageInfo, IInputView> m_InpDic = new Dictionary<ImageInfo, IInputView>();

        public bool CreateWavPage(Control imgView, Panel pnlView, ImageInfo imgInfo)
        {
            // With no model loaded, nothing is built, but true is still returned.
            if (My.MainForm.Model == null)
            {
                return true;
            }
            WavPlay wav = null;
            // The player is reused when it is already imgView's first child. Otherwise imgView is
            // emptied and a new player is docked at the bottom.
            if (imgView.Controls.Count > 0 && imgView.Controls[0] is WavPlay)
            {
                wav = (WavPlay)imgView.Controls[0];
            }
            else
            {
                imgView.Controls.Clear();
                wav = new WavPlay();
                imgView.Controls.Add(wav);
                wav.Dock = DockStyle.Bottom;
            }
            wav.SetWav(imgInfo.WavBuf);

            pnlView.Controls.Clear();
            IInputView inpView = null;
            InputViewFactory.AllInputViewUnusing();
            if (m_InpDic.ContainsKey(imgInfo))
            {
                inpView = m_InpDic[imgInfo];
            }
            else
            {
                inpView = InputViewFactory.CreateInputView(imgInfo["CtrlDef"].ToString(), imgInfo.FmtView);
                m_InpDic.Add(imgInfo, inpView);
                // SetProperties runs only when a view is first created for an image, so a cached
                // view keeps the properties it was given then.
                inpView.SetProperties(imgInfo.Properties);
            }
            UserControl uc = (UserControl)inpView;
            pnlView.Controls.Add(uc);
            return true;
        }

        public bool CreateLPDPage(LPDetailEntry view, ImageInfo imgInfo)
        {
            if (My.MainForm.Model == null)
            {
                return true;
            }
            // The detail view is registered only once; if the image is already mapped, the call
            // does nothing.
            if (m_InpDic.ContainsKey(imgInfo))
            {
                return true;
            }
            // Every image of the model is mapped to the same detail view, which is also added as
            // an observer of the controller.
            m_InpDic.Clear();
            My.MainForm.Controller.AddObserver(view);
            for (int i = 0; i < My.MainForm.Model.ImageInfos.Count; i++ )
            {
                m_InpDic.Add(My.MainForm.Model.ImageInfos[i], view);
            }
            return true;
        }

        /// <summary>
        /// 流画面の作成
        /// </summary>
        /// <param name="pnlView">panel</param>
        /// <param name="isResize">画面再作成</param>
        /// <returns>成功フラグ</returns>
        public bool CreateFlowPage(Panel pnlView, bool isResize)
        {
            if (My.MainForm.Model == null)
            {
                return true;
            }

            //スクロールの場合、図面の表示の再描画のみ
            if (!isResize && pnlView.Controls.Count > 0)
            {
                // On a scroll (isResize false and controls already present), only the highlight
                // changes. The first image whose Tag is true is reset to false and repainted. The
                // loop stops early at the first image that has no PictureBox yet.
                for (int i = 0; i < My.MainForm.Model.ImageInfos.Count; i++)
                {
                    ImageInfo ii = My.MainForm.Model.ImageInfos[i];
                    if (ii.FlowPic == null)
                    {
                        break;
                    }
                    // A null Tag reads as false here; PB_Paint reads the same Tag as the
                    // highlight flag.
                    bool isEdit = Convert.ToBoolean(ii.FlowPic.Tag);
                    if (isEdit)
                    {
                        ii.FlowPic.Tag = false;
                        ii.FlowPic.Invalidate();
                        break;
                    }
                }
                return true;
            }

            pnlView.Controls.Clear();
            IInputView inpView = null;
            InputViewFactory.AllInputViewUnusing();
            int y = 0;
            for (int i = 0; i < My.MainForm.Model.ImageInfos.Count; i++)
            {
                ImageInfo imgInfo = My.MainForm.Model.ImageInfos[i];
                if (m_InpDic.ContainsKey(imgInfo))
                {
                    inpView = m_InpDic[imgInfo];
                }
                else
                {
                    inpView = InputViewFactory.CreateInputView(imgInfo["CtrlDef"].ToString(), imgInfo.FmtView);
                    m_InpDic.Add(imgInfo, inpView);
                    inpView.SetProperties(imgInfo.Properties);
                }
                //入力表示サイズを調整
                int iWidth = My.MainForm.InpAreaWidth;
                int iHeight = My.MainForm.InpAreaHeight;
                UserControl uc = (UserControl)inpView;
                // When the configured input width equals the panel width, the view's own width and
                // height are used for placement instead.
                if (iWidth == pnlView.Width)
                {
                    iWidth = uc.Width;
                    iHeight = uc.Height;
                }
                // Views are right-aligned with a 20-pixel gap from the panel's right edge, which
                // leaves the space to their left for the image.
                uc.Location = new Point(pnlView.Width - 20 - iWidth, y);
                uc.BorderStyle = BorderStyle.FixedSingle;

                //図面のサイズを調整
                double ratio = iHeight * 1.0 / imgInfo.Image.Height;
                // The ratio scales the image to the row height and is capped at 1.5. Example: a
                // row 300 high and an image 100 high give 3.0, capped to 1.5. An image 1000 wide
                // would then need 1500 pixels; if the view starts at x = 600, the width is cut to
                // 600 and the ratio becomes 0.6.
                if (ratio > 1.5)
                {
                    ratio = 1.5;
                }
                int iImgWidth = Convert.ToInt32(ratio * imgInfo.Image.Width);
                int iImgHeight = Convert.ToInt32(ratio * imgInfo.Image.Height);
                if (iImgWidth > uc.Location.X)
                {
                    iImgWidth = uc.Location.X;
                    ratio = iImgWidth * 1.0 / imgInfo.Image.Width;
                }

                PictureBox pictureBox = imgInfo.FlowPic;

                // The PictureBox is created once per ImageInfo and stored on it, so the Paint
                // handler is attached only once and the scroll path can find the box later.
                if (pictureBox == null)
                {
                    pictureBox = new PictureBox();
                    imgInfo.FlowPic = pictureBox;
                    pictureBox.Paint += new PaintEventHandler(PB_Paint);
                }

                // The height uses the possibly reduced ratio, so a width-limited image keeps its
                // aspect ratio. The picture is placed directly to the left of its view.
                pictureBox.Height = Convert.ToInt32(imgInfo.Image.Height * ratio);
                if (iImgWidth > uc.Location.X)
                {
                    iImgWidth = uc.Location.X;
                }
                pictureBox.Width = iImgWidth;
                pictureBox.Location = new Point(uc.Location.X - iImgWidth, y);
                pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                pictureBox.Image = imgInfo.Image;

                //配置用のY座標の増加
                y += iHeight;
                pnlView.Controls.Add(uc);
                pnlView.Controls.Add(pictureBox);
            }
            // Only the last view placed by the loop is marked as the end of the page.
            if (inpView != null)
            {
                inpView.SetEndPage(true);
            }
            return true;
        }

        private void PB_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if ((sender as PictureBox).IsDisposed)
                {
                    return;
                }
                // A Tag of true marks the picture being edited. The 5-pixel red frame is inset by
                // one pixel so that it stays inside the control.
                bool RectEnable = Convert.ToBoolean((sender as PictureBox).Tag);
                if (RectEnable)
                {
                    Size size = (sender as PictureBox).Size;
                    Pen blackPen = new Pen(Color.Red, 5);
                    Rectangle rect = new Rectangle();
                    rect.X = 1;
                    rect.Y = 1;
                    rect.Width = size.Width - 2;
                    rect.Height = size.Height - 2;
                    e.Graphics.DrawRectangle(blackPen, rect);
                }
                // When the box has no image, red error text is drawn at its top-left corner
                // instead.
                if ((sender as PictureBox).Image == null)
                {
                    e.Graphics.DrawString("图片格式不正确！",
                        new Font("MS UI Gothic", 14.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128))),
                        Brushes.Red, 0, 0);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 作成画面
        /// </summary>
        /// <param name="pnlView">panel</param>
        /// <param name="imgPage">ImgPage</param>
        /// <returns>成功フラグ</returns>
        public bool CreatePage(Panel pnlView, ImgPage imgPage)
        {
            int x = 0;
            int y = 0;
            m_InpDic.Clear();
            pnlView.Controls.Clear();
            IInputView inpView = null;
            InputViewFactory.AllInputViewUnusing();
            //ページの作成
            for (int r = 0; r < imgPage.RowCnt; r++)
            {
                // Rows are laid out top to bottom and views left to right, with 5 pixels between
                // them; each row is as tall as its tallest view. Example: views 200 and 150 wide
                // start at x 0 and x 205, and heights of 40 and 60 put the next row at y 65.
                int colCnt = imgPage.GetColCnt(r);
                if (colCnt == 0) continue;
                x = 0;
                int maxHeight = 0;
                //行の作成
                for (int c = 0; c < colCnt; c++)
                {
                    ImageInfo imgInfo = imgPage.GetImgInfo(r, c);
                    inpView = InputViewFactory.CreateInputView(imgInfo["CtrlDef"].ToString(), imgInfo.FmtView);
                    // A view with no item views stops page building and returns false. Views
                    // already added for earlier images stay on the panel and in m_InpDic.
                    if (inpView.ItemViews.Count == 0)
                    {
                        MessageBox.Show(StrDic.GetStr("INFO108"), StrDic.GetStr("ERR"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    m_InpDic.Add(imgInfo, inpView);
                    inpView.SetProperties(imgInfo.Properties);
                    // StartX is read only while x is still 0, which means the first view of a row;
                    // it shifts where that row begins. An unparsable value leaves x at 0.
                    if (x == 0 && imgInfo.Properties.ContainsKey("StartX"))
                    {
                        try { x = Convert.ToInt32(inpView.GetProperty("StartX")); }
                        catch { }
                    }
                    UserControl uc = (UserControl)inpView;
                    uc.Location = new Point(x, y);
                    pnlView.Controls.Add(uc);
                    x += uc.Width + 5;
                    if (uc.Height > maxHeight)
                    {
                        maxHeight = uc.Height;
                    }
                }
                y += maxHeight + 5;
            }
            if (inpView != null)
            {
                inpView.SetEndPage(true);
            }
            return true;
        }

        /// <summary>
        /// 作成画面
        /// </summary>
        /// <param name="pnlView">panel</param>
        /// <param name="imgInfo">ImageInfo</param>
        /// <returns>成功フラグ</returns>
        public bool CreatePage(Panel pnlView, ImageInfo imgInfo)
        {
            // Shows a single image; the panel is rebuilt only when the view differs from the one
            // already shown. The image's properties are set in either case, since the same view
            // serves every image of its CtrlDef.
            int x = 0;
            InputViewFactory.AllInputViewUnusing();
            IInputView inpView = InputViewFactory.CreateInputView(imgInfo["CtrlDef"].ToString(), imgInfo.FmtView);
            if (inpView.ItemViews.Count == 0)
            {
                MessageBox.Show(StrDic.GetStr("INFO108"), StrDic.GetStr("ERR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            m_InpDic.Clear();
            m_InpDic.Add(imgInfo, inpView);
            inpView.SetProperties(imgInfo.Properties);
            if (pnlView.Controls.Count == 0 || !inpView.Equals(pnlView.Controls[0] as IInputView))
            {
                pnlView.Controls.Clear();
                // StartX is applied only when the panel is rebuilt. If the same view is already
                // shown, its position is left as it is.
                if (x == 0 && imgInfo.Properties.ContainsKey("StartX"))
                {
                    try { x = Convert.ToInt32(inpView.GetProperty("StartX")); }
                    catch { }
                }
                UserControl uc = (UserControl)inpView;
                uc.Location = new Point(x, 0);
                pnlView.Controls.Add(uc);
            }
            inpView.SetEndPage(true);
            return true;
        }

        public IInputView GetInpView(ImageInfo imgInfo)
        {
            // An image with no registered view returns null instead of throwing.
            try { return m_InpDic[imgInfo]; }
            catch { return null; }
        }
    }
}
