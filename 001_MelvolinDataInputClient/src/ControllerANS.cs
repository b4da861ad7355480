/*
 * Sets up the answer-entry controller: a ModelANS with a CounterSM counter, a fixed set of named
 * tools and keyboard hot keys. Whenever the model reports an image change while the controller is
 * enabled, it switches to the editable display tool.
 */
using System;

using Melvolin.DataInput;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class ControllerANS : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelANS(dataFile, WorkName, DepCmd, TypistId, inpView);
            // The counter is assigned through Model, so the model has to be created on the line
            // above first.
            Model.Counter = new CounterSM();

            AddTool(new CommitTool("CommitTool"));
            AddTool(new InitSMTool("InitTool"));
            AddTool(new AddSMDataTool("AddDataTool"));
            AddTool(new PageDownSMTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));
            //  添加显示文件工具，如果可以修改，则为True
            EPShowTool tool = new EPShowTool("ShowTool");
            // CanEdit is true here, so this display tool lets the shown file be changed.
            tool.CanEdit = true;
            AddTool(tool);
            KeyboardListeners.Add(new HotKeys(this));
            AutoPause = false;

            // The handler activates the tool by name, so "ShowTool" here must match the name given
            // to the EPShowTool above.
            Model.OnImageChanged +=new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }
        //图片改变后触发的事件的响应函数
        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            // While the controller is disabled, image changes leave the active tool as it is.
            if (Enabled)
            {
                //激活显示文本图像的工具
                ActivateTool("ShowTool");
            }
        }
    }
}
