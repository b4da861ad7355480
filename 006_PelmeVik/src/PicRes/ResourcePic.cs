/*
 * Each property builds a new blank bitmap, 24 or 32 pixels square, on every read, so each caller
 * gets its own instance to use and dispose.
 */
using System.Drawing;

namespace PelmeVik.PicRes
{
    /// <summary>
    /// 选择状态图标（空白占位图，尺寸同原图标）
    /// </summary>
    internal class ResourcePic
    {
        internal static Bitmap null24 { get { return new Bitmap(24, 24); } }
        internal static Bitmap select32 { get { return new Bitmap(32, 32); } }
        internal static Bitmap unknown32 { get { return new Bitmap(32, 32); } }
        internal static Bitmap _24281_32 { get { return new Bitmap(32, 32); } }
        internal static Bitmap _24282_32 { get { return new Bitmap(32, 32); } }
        internal static Bitmap _24283_32 { get { return new Bitmap(32, 32); } }
        internal static Bitmap _24284_32 { get { return new Bitmap(32, 32); } }
    }
}
