/*
 * Lays out ImageInfo objects on one page of a fixed width and height, in up to VImgCnt rows of up
 * to HImgCnt images each, using the sizes given by the shared ShowImgConfig. AddToPage places one
 * image and returns false when it no longer fits, so the caller must start a new ImgPage for it.
 * Once the page is filled, AdjustPos shifts the placed rectangles to centre or align them, and
 * CreatePage binds the images to ImageBoard controls taken from a list shared between pages and
 * adds them to a panel. InPage, ShowMainImg and the lookup members work on the placed images.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ShowImgArea;

namespace Melvolin.DataInput.Client
{
    public class ImgPage
    {
        /// <summary>
        /// The board list is passed in and extended by CreatePage, so boards created for one page
        /// are reused by later pages at the same positions.
        /// </summary>
        private List<ShowImgArea.ImageBoard> m_PBS;

        public ImgPage(int width, int height, ShowImgConfig config, List<ImageBoard> PBS)
        {
            m_width = width;
            m_height = height;
            m_Config = config;
            m_PBS = PBS;
        }
        private int m_width;
        private int m_height;
        private ShowImgConfig m_Config;
        private List<ImageInfo> m_imgs = new List<ImageInfo>();
        /// <summary>
        /// 将图片加入到图片集中。函数返回TRUE表示在当前页面加入图片成功，加入失败则返回FALSE，通常这时便需要生成一个新的图片集对象
        /// </summary>
        /// <param name="imgInfo">图片数据对象</param>
        /// <returns></returns>
        public bool AddToPage(ImageInfo imgInfo)
        {
            // GetCurLine opens a new row when the last one is closed and the row limit allows it.
            ImgLine line = this.GetCurLine();
            // The page is full when it already has VImgCnt rows and the last one is closed.
            if (this.m_Lines.Count == m_Config.VImgCnt && line.IsEnd) //不能超出垂直排列数
                return false;
            // Setting CurImg makes m_Config.Width and Height return this image's size times Zoom.
            m_Config.CurImg = imgInfo.Image;

            // The loop retries after a full row has been closed and a new row opened.
            while (true)
            {

                // The image fits across when its zoomed width plus the row's X is below the page
                // width.
                if (m_Config.Width + line.X < this.m_width)
                {
                    // Too tall for the remaining height: in the first row it is shrunk to the page
                    // height. For an 800x1200 image on a 1000x600 page, height becomes 600, width
                    // 400 and ZoomFactor min(600/1200, 400/800) times Zoom, which is 0.5 when Zoom
                    // is 1; in a lower row the page refuses the image.
                    if (m_Config.Height > this.m_height - line.Y)
                    {
                        if (line.Y == 0)
                        {
                            Rectangle showRect = new Rectangle();
                            showRect.X = line.X;
                            showRect.Y = line.Y;
                            showRect.Height = m_height;
                            showRect.Width = this.GetRateL(m_Config.Height, m_height, m_Config.Width);
                            line.X += showRect.Width;
                            line.MaxLH = m_height;
                            line.AddImg(imgInfo);
                            imgInfo.ShowRect = showRect;
                            imgInfo.ZoomFactor = Math.Min(
                                Convert.ToDouble(showRect.Height) / Convert.ToDouble(m_Config.Height),
                                Convert.ToDouble(showRect.Width) / Convert.ToDouble(m_Config.Width))*m_Config.Zoom;
                            imgInfo.MinAreaFlg = true;
                            break;
                        }
                        else
                            return false;
                    }
                    if (!line.AddImg(imgInfo))
                        continue;

                    // Normal placement at the zoomed size; X then moves past the image and XSkip,
                    // capped at the page width, so a 300-wide image with XSkip 25 at X 0 leaves X
                    // at 325.
                    Rectangle showRect2 = new Rectangle();
                    showRect2.X = line.X;
                    showRect2.Y = line.Y;
                    showRect2.Width = m_Config.Width;
                    showRect2.Height = m_Config.Height;
                    imgInfo.ShowRect = showRect2;
                    imgInfo.ZoomFactor = m_Config.Zoom;
                    // MaxLH keeps the tallest height so the next row starts below it.
                    if (line.MaxLH < showRect2.Height)
                        line.MaxLH = showRect2.Height;
                    line.X += m_Config.Width + m_Config.XSkip;
                    line.X = Math.Min(m_width, line.X);
                    break;
                }
                else  //当前行空间不够这时需要调整
                {
                    // Too wide for the row and the row is empty: the image is scaled to the page
                    // width. For a 1200x800 image on a 1000x600 page with Zoom 1, height is
                    // min(600, 667) = 600, ZoomFactor min(0.75, 0.833) = 0.75, and X and width
                    // become 900; the row is then closed.
                    if (line.X == 0) //当前行只有这一幅图
                    {
                        // An image that does not fit below the previous rows is refused when the
                        // page already has images; on an empty page it is placed anyway, limited
                        // to the remaining height.
                        if (line.Y + m_Config.Height > m_height && m_imgs.Count > 0)
                            return false;
                        Rectangle showRect = new Rectangle();
                        showRect.X = 0;
                        showRect.Y = line.Y;
                        showRect.Width = m_width;
                        showRect.Height = Math.Min(m_height - line.Y, GetRateL(m_Config.Width, m_width, m_Config.Height));
                        imgInfo.ZoomFactor = Math.Min(
                            Convert.ToDouble(showRect.Height) / Convert.ToDouble(m_Config.Height),
                            Convert.ToDouble(showRect.Width) / Convert.ToDouble(m_Config.Width))*m_Config.Zoom;
                        imgInfo.MinAreaFlg = true;
                        line.AddImg(imgInfo);
                        line.X = Math.Min(m_width, Convert.ToInt32(m_Config.Width * imgInfo.ZoomFactor / m_Config.Zoom));
                        showRect.Width = Math.Min(showRect.Width, line.X);
                        imgInfo.ShowRect = showRect;
                        line.MaxLH = showRect.Height;
                        line.IsEnd = true;

                        break;
                    }
                    else
                    {
                        // The row already has images: it is closed and the image retried on a new
                        // row, unless the row limit is reached.
                        line.IsEnd = true;
                        if (m_Lines.Count == m_Config.VImgCnt)
                            return false;
                        line = CreateLine();
                        continue;
                    }
                }
            }

            // Only images placed here count for ImgCnt, InPage and CreatePage, and each keeps a
            // reference back to this page.
            m_imgs.Add(imgInfo);
            imgInfo.MyImagePage = this;
            return true;

        }
        /// <summary>
        /// Vertical shift centres the block of rows: with height 600, first row Y 0 and last bottom
        /// 400, all images move down 100; the UDB and UDS layouts instead push the block to 20
        /// above the bottom, never upwards. Each row is then moved right by half its spare width,
        /// or to 10 from the right edge for LR; a row with X 650 on a 1000-wide page moves 175. The
        /// offsets come from row data this method does not change, so each call applies them again.
        /// </summary>
        public void AdjustPos()
        {
            if (this.m_Lines.Count == 0)
                return;
            int firstImgY = m_Lines[0].Y;
            int LastImgIdx = m_Lines.Count - 1;
            int LastImgY = m_Lines[LastImgIdx].Y + m_Lines[LastImgIdx].MaxLH;
            int AddY = (firstImgY + m_height - LastImgY) / 2 - firstImgY;
            if (My.MainForm.LayoutType == "UDB" || My.MainForm.LayoutType == "UDS")
            {
                AddY = m_height - LastImgY - 20;
                if (AddY < 0)
                    AddY = 0;
            }
            if (AddY != 0)
            {
                foreach (ImageInfo imgInfo in m_imgs)
                {
                    imgInfo.MoveShowRect(0, AddY);
                }
            }
            foreach (ImgLine imgLine in this.m_Lines)
            {
                if (My.MainForm.LayoutType == "LR")
                {
                    AddY = Math.Max(0,(m_width - imgLine.X - 10));
                }
                else
                {
                    AddY = (m_width - imgLine.X) / 2;
                }
                foreach (ImageInfo imgInfo in imgLine.GetImgList())
                {
                    imgInfo.MoveShowRect(AddY, 0);
                }
            }
        }
        /// <summary>
        /// Clears the panel and puts back llAlert when it is visible, then hands image i the board
        /// at index i, creating and storing a new one when the list is shorter.
        /// </summary>
        public void CreatePage(Panel panel, bool mustCreate, UCAnsPic ansPic)
        {
            
            if (panel != null)
            {
                panel.Controls.Clear();
                if (My.MainForm.llAlert.Visible)
                    panel.Controls.Add(My.MainForm.llAlert);
            }
            for (int i = 0; i < m_imgs.Count; i++)
            {
                ShowImgArea.ImageBoard mypb = null;
                if (i < m_PBS.Count)  //将旧的图片对象保存起来，减少重新生成图片对象的频率以提高显示速度
                    mypb = m_PBS[i];
                else
                {
                    mypb = new ImageBoard();
                    m_PBS.Add(mypb);
                }
                mypb.MyImageInfo=m_imgs[i];
                mypb.ZoomFactor =m_imgs[i].ZoomFactor;
                System.Windows.Forms.Control myCtrl = m_imgs[i].GetShowCtrl(mustCreate, mypb);
                // A null control from GetShowCtrl ends the method, so later images and the answer
                // picture are not added.
                if (myCtrl == null)
                    return;
                if (panel != null)
                {
                    panel.Controls.Add(mypb);
                }
            }
            // The answer picture goes to the panel's top-right corner only when its width is above
            // 1, which ModelRST sets to 1 when there is no answer image.
            if(panel!=null && My.MainForm!=null && ansPic.Width>1)
            {
                ansPic.Location = new Point(panel.Width - ansPic.Width, 0);
                panel.Controls.Add(ansPic);
            }
        }
        /// <summary>
        /// 图片是否在Page中，图片ID与Page中的图片ID范围比较
        /// </summary>
        /// <param name="id">图片ID</param>
        /// <returns>-1：指定ID小于最小的图片ID或Page为空    0:在Page中  1：指定ID大于最大的图片ID</returns>
        public int InPage(int id)
        {
            // Only the first and last IDs are compared, so the result matches the page only when
            // images were added in ascending ID order; an ID within the range that is not on the
            // page still gives 0.
            if (m_imgs.Count == 0)
                return -1;
            else if (id < m_imgs[0].ID) //图片ID为小，Page中的第一个图片开始
                return -1;
            else if (id > m_imgs[m_imgs.Count - 1].ID) //图片ID已大, Page中的最后一个图片结束
                return 1;
            return 0;
        }
        /// <summary>
        /// 显示id指定的图片为主图片
        /// </summary>
        /// <param name="id"></param>
        public void ShowMainImg(int id)
        {
            // Marks the image with this ID as current and clears the flag on the rest; when no ID
            // matches, none stays marked.
            foreach (ImageInfo imgInfo in m_imgs)
            {
                if (imgInfo.ID == id)
                    imgInfo.IsCurImg = true;
                else
                    imgInfo.IsCurImg = false;
            }
        }
        /// <summary>
        /// 图片集中图片的数量
        /// </summary>
        public int ImgCnt
        {
            get
            {
                return this.m_imgs.Count;
            }
        }
        /// <summary>
        /// 图片集的行数
        /// </summary>
        public int RowCnt
        {
            get
            {
                return this.m_Lines.Count;
            }
        }
        /// <summary>
        /// 获取一行的图片数
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public int GetColCnt(int row)
        {
            // A row outside the page gives 0 rather than throwing.
            if (row < 0 || row >= this.m_Lines.Count)
                return 0;
            return this.m_Lines[row].ImgCnt;
        }
        public ImageInfo GetImgInfo(int idx)
        {
            // An index outside the page gives null through the catch.
            try
            {
                return this.m_imgs[idx];
            }
            catch
            {
                return null;
            }
        }
        public ImageInfo GetImgInfo(int row, int col)
        {
            try
            {
                return this.m_Lines[row].GetImgInfo(col);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Scales orgY by X/orgX and rounds with Convert.ToInt32; GetRateL(1200, 1000, 800) gives
        /// 667.
        /// </summary>
        private int GetRateL(int orgX, int X, int orgY)
        {
            double rate = Convert.ToDouble(X) / Convert.ToDouble(orgX);
            return Convert.ToInt32(orgY * rate);
        }

        /// <summary>
        /// 取得当前行，当最后一行已满且未达到垂直排列数时生成新的行对象
        /// </summary>
        /// <returns></returns>
        private ImgLine GetCurLine()
        {
            // When the last row is closed and VImgCnt rows already exist, that closed row is
            // returned, and AddToPage then reports the page as full.
            if (this.m_Lines.Count == 0 || this.m_Lines[this.m_Lines.Count - 1].IsEnd)
            {
                if (m_Lines.Count == m_Config.VImgCnt)
                {
                    return this.m_Lines[this.m_Lines.Count - 1];
                }
                return CreateLine();
            }
            else
            {
                return this.m_Lines[this.m_Lines.Count - 1];
            }

        }
        private ImgLine CreateLine()
        {
            // A new row holds up to HImgCnt images and starts below the previous row's tallest
            // image plus YSkip: Y 0 with MaxLH 600 and YSkip 50 gives 650.
            ImgLine line = new ImgLine(m_Config.HImgCnt);
            if (this.m_Lines.Count > 0)
            {
                ImgLine lastLine = this.m_Lines[this.m_Lines.Count - 1];
                line.Y = lastLine.Y + lastLine.MaxLH + m_Config.YSkip;
            }
            this.m_Lines.Add(line);
            return line;
        }

        private List<ImgLine> m_Lines = new List<ImgLine>();
    }
}
