/*
 * One row of images inside an ImgPage. X is the row's running right edge, Y its top, and MaxLH the
 * height of its tallest image. The row closes through IsEnd once it holds maxImg images, or when
 * ImgPage closes it early; after that AddImg refuses further images.
 */
using System;
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    class ImgLine
    {
        private int m_MaxImg;
        private List<ImageInfo> m_imgs = new List<ImageInfo>();
        public int MaxLH;
        public ImgLine(int maxImg)
        {
            this.m_MaxImg = maxImg;
            this.MaxLH = 0;
            this.X = 0;
            this.Y = 0;
        }
        public int X;
        public int Y;
        private bool m_IsEnd;
        /// <summary>
        /// Returns false once the row is closed; the add that reaches maxImg still succeeds and
        /// then closes the row.
        /// </summary>
        public bool AddImg(ImageInfo img)
        {
            if (this.IsEnd)
                return false;
            this.m_imgs.Add(img);
            if (this.m_imgs.Count == this.m_MaxImg)
            {
                this.IsEnd = true;
            }
            return true;
        }
        public int ImgCnt
        {
            get
            {
                return this.m_imgs.Count;
            }
        }
        /// <summary>
        /// Returns null for an index outside the row instead of throwing.
        /// </summary>
        public ImageInfo GetImgInfo(int idx)
        {
            if (idx < 0 || idx >= this.m_imgs.Count)
                return null;
            return m_imgs[idx];
        }
        public List<ImageInfo> GetImgList()
        {
            return this.m_imgs;
        }
        public bool IsEnd
        {
            get
            {
                return m_IsEnd;
            }
            set
            {
                m_IsEnd = value;
            }
        }
    }
}
