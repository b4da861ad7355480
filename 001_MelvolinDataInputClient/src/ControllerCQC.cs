/*
 * Builds the controller for quality inspectors. It pairs a ModelCQC with a CounterCQC and
 * registers the CQC commit, init and add-data tools, the generic paging tools and a ShieldKeyTool.
 * Script running is turned off. Each image change reported while the controller is enabled
 * activates the "CQCShowTool" display tool.
 */
using System;


using Melvolin.DataInput;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 质检员处理控制器
    /// </summary>
    public class ControllerCQC : ControllerBase
    {
       
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelCQC(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterCQC();
            AddTool(new CommitCTool("CommitTool"));
            AddTool(new InitCQCTool("InitTool"));
            AddTool(new AddCQCDataTool("AddDataTool"));
            AddTool(new PageDownTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));
            // This is the only controller here that adds a ShieldKeyTool.
            AddTool(new ShieldKeyTool("ShieldKeyTool"));

            //  添加显示文件工具
            CQCShowTool showTool = new CQCShowTool("CQCShowTool");
            AddTool(showTool);

            KeyboardListeners.Add(new HotKeys(this));
            // Script running is disabled for inspectors, where the other controllers leave
            // CanRunScript as it is.
            CanRunScript = false;
            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }

        //  图片改变后触发的事件的响应函数
        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            // The name passed to ActivateTool must match the name the CQCShowTool was registered
            // with above.
            if (Enabled)
            {
                //激活显示文本图像的工具
                ActivateTool("CQCShowTool");
            }
        }
    }
}
