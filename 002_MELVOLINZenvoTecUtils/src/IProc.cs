using System.Windows.Forms;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// A processing plug-in node. The host identifies it by GetProcKey, shows its setting and
    /// result forms, and runs it with RunProc.
    /// </summary>
    public interface IProc
    {
        /// <summary>
        /// 获取处理程序的名称。
        /// </summary>
        /// <returns></returns>
        string GetProcName();

        /// <summary>
        /// 获取程序名称的标识
        /// </summary>
        /// <returns></returns>
        string GetProcKey();

        /// <summary>
        /// 获对应的树位置
        /// </summary>
        /// <returns></returns>
        string GetTreePos();

        /// <summary>
        /// 获取设置信息
        /// </summary>
        /// <returns></returns>
        string GetProcSets();

        /// <summary>
        /// 设置参数设置信息
        /// </summary>
        /// <param name="strXML"></param>
        void SetProcSets(string strXML);

        /// <summary>
        /// 生成一个设置界面。
        /// </summary>
        /// <returns></returns>
        Form MakeSettingView();

        /// <summary>
        /// 关闭设置界面，固定返回0 就好。
        /// </summary>
        /// <returns></returns>
        int CloseProcSetView();

        /// <summary>
        /// 设置界面信息改变了没有
        /// </summary>
        /// <returns></returns>
        bool IsProcSetChange();

        /// <summary>
        /// 获取节点说明
        /// </summary>
        /// <returns></returns>
        string GetProcDesp();

        /// <summary>
        /// 处理操作界面上的按钮事件，主要处理开始和确定按钮。
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="pos"></param>
        /// <param name="param"></param>
        void SendEvent(string eventType, string pos, object param);


        /// <summary>
        /// 是否完成
        /// </summary>
        /// <returns></returns>
        bool GetWorkFinish(string prjpath, string pos, string procno);

        /// <summary>
        /// 设置工作完成。
        /// </summary>
        /// <param name="prjpath"></param>
        /// <param name="pos"></param>
        /// <param name="isFinish"></param>
        bool SetWorkFinish(string prjpath, string pos, bool isFinish);


        /// <summary>
        /// 生成处理过程情况的界面。
        /// </summary>
        /// <returns></returns>
        Form MakeProcResultView(string prjpath, string pos, string procno, int projectid);

        /// <summary>
        /// 关闭处理过程情况界面。主要更改完成状态
        /// </summary>
        void CloseProcResultView();

        /// <summary>
        /// 执行程序
        /// </summary>
        int RunProc(string prjpath, string pos, string procno, int project_id);

        /// <summary>
        /// 是否使用多线程执行。
        /// </summary>
        /// <returns></returns>
        bool DoMultiThread();

        ///数据库的连接地址
        string ConnStr { get; set; }

        /// <summary>
        /// 项目号
        /// </summary>
        int ProjectID { get; set; }

        /// <summary>
        /// 能否允许用户新增节点。主要针对数据制作节点
        /// </summary>
        /// <returns></returns>
        bool IsCanAddMulti();

        /// <summary>
        /// 删除前进行效验。不允许删除返回false.
        /// </summary>
        /// <returns></returns>
        bool DoValid();

        /// <summary>
        /// 是否有数据库信息
        /// </summary>
        /// <returns></returns>
        bool IsHaveDBInfo();

        /// <summary>
        /// 获取统计信息。ststus 0:没有进行处理，1：处理结束有错误，none的统计信息
        /// </summary>
        /// <returns></returns>
        System.Data.DataTable GetStatInfo();

        /// <summary>
        /// 清除统计信息。节点删除或者清除时。要作这个处理。
        /// </summary>
        void ClearStatInfo();

        /// <summary>
        /// True when this step may run only after the previous step has finished.
        /// </summary>
        bool IsDependPrevProc();

        /// <summary>
        /// Reverses the effect of RunProc for the same project path, position and step number.
        /// </summary>
        void UnDo(string prjpath, string pos, string procno, int projectid);
    }
}
