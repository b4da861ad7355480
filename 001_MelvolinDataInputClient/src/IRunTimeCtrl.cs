namespace Melvolin.DataInput.Client
{
    using System.Windows.Forms;

    /// <summary>
    /// Hooks for input control at run time. Calls go StartPage, then StartItem and EndItem for each
    /// item, then EndPage; CanNextPage decides whether the page can be left.
    /// </summary>
    public interface IRunTimeCtrl
    {
        /// <summary>
        /// 录入控制实现
        /// </summary>
        DIRunTime RunTime { get; set; }

        /// <summary>
        /// 进页面要占的资源
        /// </summary>
        void StartPage();

        /// <summary>
        /// 出页面要结束调用的资源
        /// </summary>
        void EndPage();

        /// <summary>
        /// 进项目时要做的处理
        /// </summary>
        void StartItem();

        /// <summary>
        /// 出项目时要做的处理
        /// </summary>
        void EndItem();

        /// <summary>
        /// 得到焦点时处理
        /// </summary>
        void Focus();

        /// <summary>
        /// 内容改变时处理
        /// </summary>
        /// <param name="data">项目内容</param>
        void OnChange(string data);

        /// <summary>
        /// 功能键公共处理(PgUp,PgDn,F1,F3)
        /// </summary>
        /// <param name="e">快捷键</param>
        void FuncKey(KeyEventArgs e);

        /// <summary>
        /// 能否跳页处理
        /// </summary>
        /// <param name="idx"></param>
        /// <returns>true:能调页,false:不能调页</returns>
        bool CanNextPage(int idx);

        /// <summary>
        /// KeyPress处理
        /// </summary>
        void ItemKeyPress(AbstractItemView itemView, KeyPressEventArgs e);
    }
}
