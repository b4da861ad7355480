/*
 * Sets up the controller for the T mode and routes the input view's key, validation and next-page
 * events to its listeners and tools. A keyboard lock raised by the view disables the controller.
 * While it is disabled, key events are swallowed and validation is cancelled, except that a key
 * listed in unLockKeys re-enables it on key down and is then dispatched as usual. Tools are
 * registered by name, and AddDataTool runs on each next-page event while the controller is
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace Melvolin.DataInput.Client
{
    public class ControllerT : ControllerBase
    {
        /// <summary>
        /// These are the keys that lift a keyboard lock. MainForm_OnLockKeyBoard fills the list per
        /// error type, and only the key-down handler reads it.
        /// </summary>
        private List<Keys> unLockKeys;

        #region common
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelT(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterE();
            
            this.AddTool(new InitExamTool("InitTool"));
            this.AddTool(new CommitTool("CommitTool"));
            this.AddTool(new CompareTTool("CompareTool"));
            this.AddTool(new FunKeyTool("FunKeyTool"));
            this.AddTool(new AddTDataTool("AddDataTool"));
            this.AddTool(new PageDownTool("PageDownTool"));
            this.AddTool(new PageUpTool("PageUpTool"));
            KeyboardListeners.Add(new HotKeysPartial(this));

            // The DataInput view's own key events go to the same handlers that AddObserver
            // attaches to item events.
            inpView.KeyDown += new KeyEventHandler(inputView_OnKeyDownEvent);
            inpView.KeyPress += new KeyPressEventHandler(inputView_OnKeyPressEvent);
            inpView.KeyUp += new KeyEventHandler(inputView_OnKeyUpEvent);
            inpView.OnLockKeyBoard += new EventHandler<LockEventArgs>(MainForm_OnLockKeyBoard);

            unLockKeys = new List<Keys>();

            this.AutoPause = false;
        }

        void MainForm_OnLockKeyBoard(object sender, LockEventArgs e)
        {
            // KeyPreview lets the view see keys first while locked, so the unlock key can be
            // caught. Setting Enabled to false makes the handlers below reject input.
            View.KeyPreview = true;
            this.Enabled = false;
            switch (e.ErrorType)
            {
                case ErrorTypes.DiffV:
                    // Only DiffV adds an unlock key here (Backspace). Other error types add
                    // nothing, so they can only be lifted by keys already in the list.
                    unLockKeys.Add(Keys.Back);
                    break;
            }
        }

        private void inputView_OnValidatingEvent(object sender, CancelEventArgs e)
		{
            if (!Enabled)
            {
                // Cancelling keeps focus in the current item while the controller is locked.
                e.Cancel = true;
                return;
            }
            foreach (IValidate validateListener in ValidateListeners)
				validateListener.Validating(sender, e);
		}

		private void inputView_OnKeyUpEvent(object sender, KeyEventArgs e)
		{
            if (!Enabled)
            {
                e.Handled = true;
                return;
            }
            foreach (IKeyboardListener keyboardListener in KeyboardListeners)
				keyboardListener.KeyUp(sender, e);
		}

		private void inputView_OnKeyPressEvent(object sender, KeyPressEventArgs e)
		{
            if (!Enabled)
            {
                e.Handled = true;
                return;
            }
            foreach (IKeyboardListener keyboardListener in KeyboardListeners)
				keyboardListener.KeyPress(sender, e);
		}

		private void inputView_OnKeyDownEvent(object sender, KeyEventArgs e)
		{
            if (!Enabled)
            {
                // The unlocking key is not swallowed: after re-enabling, it falls through to the
                // listeners below. For example, after a DiffV lock, Backspace restores input and
                // is then handled as a normal key down.
                if (unLockKeys.Contains(e.KeyCode))
                {
                    Enabled = true;
                    View.KeyPreview = false;
                }
                else
                {
                    e.Handled = true;
                    return;
                }
            }
            foreach (IKeyboardListener keyboardListener in KeyboardListeners)
				keyboardListener.KeyDown(sender, e);
		}

		private void inputView_OnNextPage(object sender, NextPageEventArgs e)
		{
            if (Enabled)
            {
                this.ActivateTool("AddDataTool");
            }
		}

		public override void AddObserver(IInputView inputView)
		{
			inputView.OnNextPage += new EventHandler<NextPageEventArgs>(inputView_OnNextPage);
			inputView.OnKeyDownEvent += new KeyEventHandler(inputView_OnKeyDownEvent);
			inputView.OnKeyPressEvent += new KeyPressEventHandler(inputView_OnKeyPressEvent);
			inputView.OnKeyUpEvent += new KeyEventHandler(inputView_OnKeyUpEvent);
			inputView.OnValidatingEvent +=new CancelEventHandler(inputView_OnValidatingEvent);
		}

		public override void RemoveObserver(IInputView inputView)
		{
			inputView.OnNextPage -= new EventHandler<NextPageEventArgs>(inputView_OnNextPage);
			inputView.OnKeyDownEvent -= new KeyEventHandler(inputView_OnKeyDownEvent);
			inputView.OnKeyPressEvent -= new KeyPressEventHandler(inputView_OnKeyPressEvent);
			inputView.OnKeyUpEvent -= new KeyEventHandler(inputView_OnKeyUpEvent);
			inputView.OnValidatingEvent -= new CancelEventHandler(inputView_OnValidatingEvent);
		}

        #endregion
    }
}
