namespace Melvolin.DataInput.Client
{
    using System;
    using System.Drawing;

    /// <summary>
    /// エラーの状態
    /// </summary>
    public struct SelNode
    {
        /// <summary>
        /// エラーの始めの位置
        /// </summary>
        public int estart;

        /// <summary>
        /// エラーの終わりの位置
        /// </summary>
        public int eend;

        /// <summary>
        /// エラーの種類
        /// </summary>
        public string errortype;

        /// <summary>
        /// エラーの内容
        /// </summary>
        public String errorvalue;

        /// <summary>
        /// エラーの色
        /// </summary>
        public Color ecolor;
    }
}
