/*
 * Holds the image layout settings used by ImgPage: images per row and column, gaps, zoom and an
 * optional prompt font size, parsed from a comma-separated string. Width and Height give the
 * current image's size times Zoom, with a fallback size when no image is set.
 */
using System;
using System.Drawing;

namespace Melvolin.DataInput.Client
{
    public class ShowImgConfig
    {
        public int VImgCnt = 1;
        public int HImgCnt = 1;
        public int XSkip = 25;
        public int YSkip = 50;
        public double Zoom = 1;
        public bool IsPromptValue;
        public float FontSize;
        public Image CurImg;

        /// <summary>
        /// The string is trimmed and uppercased, then split on commas, and each part is read by its
        /// first letter: "h2,v3,z0.5,p12" sets two images per row, three rows, half zoom and font
        /// size 12. Spaces after commas make a part unrecognised, unknown letters are ignored, and
        /// a number that fails to parse keeps the previous value.
        /// </summary>
        public void SetConfig(string set)
        {
            set = set.Trim().ToUpper();
            if (set == "")
                return;
            string[] defs = set.Split(',');
            foreach (string def in defs)
            {
                if (def.StartsWith("H"))
                {
                    ReadInt(def.Substring(1), ref HImgCnt);
                }
                else if (def.StartsWith("V"))
                {
                    ReadInt(def.Substring(1), ref VImgCnt);
                }
                else if (def.StartsWith("X"))
                {
                    ReadInt(def.Substring(1), ref XSkip);
                }
                else if (def.StartsWith("Y"))
                {
                    ReadInt(def.Substring(1), ref YSkip);
                }
                else if (def.StartsWith("Z"))
                {
                    ReadDbl(def.Substring(1), ref Zoom);
                }
                else if (def.StartsWith("P"))
                {
                    // IsPromptValue is cleared first and set again only when the size parses, so
                    // "P" alone or "PX" turns prompting off.
                    IsPromptValue = false;
                    try
                    {
                        this.FontSize = Convert.ToSingle(def.Substring(1));
                        IsPromptValue = true;
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// The value is left unchanged when the text is not a valid integer.
        /// </summary>
        private void ReadInt(string set, ref int value)
        {
            try
            {
                value = Convert.ToInt32(set);
            }
            catch { }
        }
        private void ReadDbl(string set, ref double value)
        {
            try
            {
                value = Convert.ToDouble(set);
            }
            catch { }
        }
        /// <summary>
        /// Rounds Zoom times the image width with Convert.ToInt32, so width 1201 at Zoom 0.5 gives
        /// 600; without an image it is 500 when My.MainForm is null, else InpAreaWidth minus 10.
        /// </summary>
        public int Width
        {
            get
            {
                if (this.CurImg == null)
                {
                    if (My.MainForm == null)
                        return 500;
                    return My.MainForm.InpAreaWidth-10;
                }
                return ZL(CurImg.Width);
            }
        }
        /// <summary>
        /// Same rounding as Width, applied to the image height, with the same fallback when no
        /// image is set.
        /// </summary>
        public int Height
        {
            get
            {
                if (this.CurImg == null)
                {
                    if (My.MainForm == null)
                        return 500;
                    return My.MainForm.InpAreaWidth - 10;
                }
                return ZL(CurImg.Height);
            }
        }

        private int ZL(int len)
        {
            return Convert.ToInt32(this.Zoom * len);
        }
    }
}
