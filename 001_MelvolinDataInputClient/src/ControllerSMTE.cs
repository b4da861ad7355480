/*
 * Drives translation entry. Init pairs a ModelSMTE with a CounterSM and registers the SM tools
 * plus a plain ShowTool. AddObserver then hooks the focus event of every item view in the
 * observer. As a result, the display tool is reactivated both when the model changes image and
 * when any entry box gains focus, but only while the controller is enabled.
 */
using System;

using Melvolin.DataInput;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 用于翻译的文件处理控制器
    /// </summary>
    class ControllerSMTE : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelSMTE(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterSM();

            AddTool(new CommitSMTool("CommitTool"));
            AddTool(new InitSMTool("InitTool"));
            // The repeated semicolon is an empty statement and has no effect.
            AddTool(new AddSMDataTool("AddDataTool")); ;
            AddTool(new PageDownSMTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));
            AddTool(new ShowTool("ShowTool"));

            KeyboardListeners.Add(new HotKeys(this));
            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }

        //图片改变后触发的事件的响应函数
        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (Enabled)
            {
                //激活显示文本图像的工具
                ActivateTool("ShowTool");
            }
        }

        /// <summary>
        /// Runs when an entry box gets focus. Like the image-change handler, it brings the display
        /// tool forward only while the controller is enabled.
        /// </summary>
        private void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (Enabled)
            {
                ActivateTool("ShowTool");
            }
        }

        /// <summary>
        /// 添加观察者
        /// </summary>
        /// <param name="inputView">观察者</param>
        public override void AddObserver(IInputView inputView)
        {
            // The base registration runs first. The focus hooks are only extra wiring on top of
            // it.
            base.AddObserver(inputView);
            // Each item view is cast to a TextBox, so an observer holding any other kind of item
            // view makes the cast throw InvalidCastException.
            foreach (IItemView item in inputView.ItemViews)
            {
                ((System.Windows.Forms.TextBox)item).GotFocus += new EventHandler(itemView_OnGotFocus);
            }
        }
    }
}
