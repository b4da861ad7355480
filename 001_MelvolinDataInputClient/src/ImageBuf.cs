/*
 * Caches images and their ImageTemp objects under a key made from bid and fid, and tracks the
 * current pair. Add stores a new pair and makes it current; SetCurImg switches to a pair already
 * cached and returns false when it is missing, leaving the current pair unchanged. Clear disposes
 * every cached image and empties both maps, but leaves CurImg, CurTemp, BID and FID as they were.
 */
using System.Collections.Generic;
using System.Drawing;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class ImageBuf
    {
        public Image CurImg;
        public ImageTemp CurTemp;
        public int BID;
        public int FID;

        private Dictionary<string, Image> ImgDic = new Dictionary<string, Image>();
        private Dictionary<string, ImageTemp> TempDic = new Dictionary<string, ImageTemp>();

        public ImageBuf()
        {
        }
        public bool SetCurImg(int bid, int fid)
        {
            // The key joins the numbers with an underscore, so bid 3 and fid 12 give "3_12".
            string skey = bid + "_" + fid;
            if (ImgDic.ContainsKey(skey))
            {
                this.CurImg = ImgDic[skey];
                this.CurTemp = TempDic[skey];
                this.BID = bid;
                this.FID = fid;

                return true;
            }
            return false;
        }
        public void Add(int bid, int fid, Image img, ImageTemp temp)
        {
            string skey = bid + "_" + fid;
            // Dictionary.Add throws on a key that is already present, so the same bid and fid
            // cannot be added twice without Clear.
            this.ImgDic.Add(skey, img);
            this.TempDic.Add(skey, temp);
            this.CurImg = img;
            this.CurTemp = temp;
            this.BID = bid;
            this.FID = fid;
        }
        public void Clear()
        {
            foreach (string key in ImgDic.Keys)
            {
                ImgDic[key].Dispose();
            }
            ImgDic.Clear();
            TempDic.Clear();
        }
    }
}
