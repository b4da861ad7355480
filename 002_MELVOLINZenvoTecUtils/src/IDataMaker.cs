using System.Windows.Forms;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// 制作文件控件接口
    /// </summary>
    public interface IDataMaker
    {
        /// <summary>
        /// 数据库的连接信息
        /// </summary>
        string ConnStr
        {
            get;
            set;
        }

        /// <summary>
        /// 项目批次号
        /// </summary>
        int ProjectID
        {
            get;
            set;
        }

        /// <summary>
        /// 获取参数设置窗体
        /// </summary>
        /// <returns></returns>
        Form GetParamFrm();

        /// <summary>
        /// 效验从窗体中获取的参数是否合法
        /// </summary>
        /// <param name="frm"></param>
        /// <returns>返回为空的时候，表示合法</returns>
        string validParam(Form frm);

        /// <summary>
        /// 设置参数到类内变量
        /// </summary>
        /// <param name="frm"></param>
        void setParam(Form frm);

        /// <summary>
        /// 判断选择是否正确
        /// </summary>
        /// <param name="tempId"></param>
        /// <returns></returns>
        bool validTemplate(int tempId);

        /// <summary>
        /// 开始制作
        /// </summary>
        /// <param name="ff"></param>
        void BeginMake(FileFactory ff);

        /// <summary>
        /// 开始导入
        /// </summary>
        /// <param name="wd">处理目录</param>
        /// <param name="fileName">文件名</param>
        /// <param name="orgPF">原件页</param>
        /// <param name="data"></param>
        void OnLoadImage(string wd, string fileName, string orgPF, ImageData data);

        /// <summary>
        /// 结束制作
        /// </summary>
        void EndMake();

        /// <summary>
        /// 获取正常记录条数
        /// </summary>
        /// <returns></returns>
        int getRecordNum();

        /// <summary>
        /// 获取不正常记录条数
        /// </summary>
        /// <returns></returns>
        int getNoMakeNum();

        /// <summary>
        /// 获取正常录入图片数
        /// </summary>
        /// <returns></returns>
        int getImgRecordNum();

        /// <summary>
        /// 获取不正常录入图片数
        /// </summary>
        /// <returns></returns>
        int getImgNoMakeNum();
    }
}
