/*
 * Decodes a Base64 string to bytes and loads them as an image; invalid Base64 throws before any
 * image is created.
 */
using System;
using System.Drawing;
using System.IO;

namespace PelmeVik
{
    /// <summary>
    /// 答案图片格式转换
    /// </summary>
    public static class AnswerPicFormatChange
    {
        /// <summary>
        /// Base64字符串（作业数据的"ans"属性）转为图片
        /// </summary>
        public static Image ChangeStringToImage(string strBase64)
        {
            return Image.FromStream(new MemoryStream(Convert.FromBase64String(strBase64)));
        }
    }
}
