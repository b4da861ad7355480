/*
 * Holds one check's result code, the method text that produces it and its message; CMShowTool
 * reads Type to choose Error or Warn and rewrites Type and Msg after each F5 run.
 */
namespace Melvolin.DataInput.Client
{
    //检查信息类，为检查逻辑提供编写接口
    public sealed class CheckInfo
    {
        private int type;
        private string funcName;
        private string msg;
        /// <summary>
        /// 检查信息构造函数
        /// </summary>
        /// <param name="type">检查结果类型</param>
        /// <param name="funcName">所调函数的名字</param>
        /// <param name="msg">提示信息</param>
        public CheckInfo(int type, string funcName, string msg)
        {
            this.type = type;
            this.funcName = funcName;
            this.msg = msg;
        }

        /// <summary>
        /// 检查结果类型
        /// </summary>
        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
            }
        }

        /// <summary>
        /// Expected in the form Name(args...,dataType), which CMShowTool splits at the first '('
        /// and ')'.
        /// </summary>
        public string FuncName
        {
            get { return funcName; }
            set { funcName = value; }
        }
    }
}
