/*
 * Builds the controller for proofreading files. Init creates a ModelCM with a CounterCM and
 * registers the CM-specific commit, init, add-data and paging tools. It also registers a display
 * tool named "CMShowTool" and hot keys. After that, each image change the model reports, while the
 * controller is enabled, reactivates that display tool.
 */
using System;

using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 处理校对文件的控制器
    /// </summary>
    public class ControllerCM : ControllerBase
    {
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="dataFile">数据文件</param>
        /// <param name="WorkName"></param>
        /// <param name="DepCmd">类型标识</param>
        /// <param name="TypistId">录入员信息</param>
        /// <param name="inpView">自己的观察者</param>
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelCM(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterCM();

            // Each tool is registered under a plain name such as "CommitTool", so code that looks
            // tools up by name finds them whatever their class is.
            AddTool(new CommitCMTool("CommitTool"));
            AddTool(new InitCMTool("InitTool"));
            AddTool(new AddCMDataTool("AddDataTool"));
            AddTool(new PageDownCMTool("PageDownTool"));
            AddTool(new PageUpCMTool("PageUpTool"));
            //  添加显示文件工具
            AddTool(new CMShowTool("CMShowTool"));

            KeyboardListeners.Add(new HotKeys(this));

            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);

            // AutoPause is switched off for this controller once the event hook is in place.
            AutoPause = false;
        }

        //图片改变后触发的事件的响应函数
        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            // Image changes are ignored while the controller is disabled.
            if (Enabled)
            {
                //激活显示文本图像的工具
                ActivateTool("CMShowTool");
            }
        }
    }
}
