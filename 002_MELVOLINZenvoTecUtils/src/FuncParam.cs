using System.Collections.Generic;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// 函数参数类，主要用于文字入力程序
    /// </summary>
    public class FuncParam
    {
        /// <summary>
        /// 参数是否必须
        /// True:必须
        /// False:不必须
        /// </summary>
        public bool Required = true;

        /// <summary>
        /// 参数的引用名
        /// </summary>
        public string Name = "";

        /// <summary>
        /// 参数的描述
        /// </summary>
        public string Desp = "";

        /// <summary>
        /// 是否是可选参数
        /// True:可选
        /// False:不可选
        /// </summary>
        public bool IsMulti = false;

        /// <summary>
        /// 参数的可选值
        /// </summary>
        public List<string> Keys = new List<string>();
    }
}
