/*
 * Sets up the verification controller and routes the input view's keyboard, validation and
 * next-page events to its keyboard listeners, validators and AddDataTool. A lock request from the
 * view disables the controller and turns on key preview. While it is disabled, key events are
 * marked handled and validation is cancelled, except that a key-down of a key in unLockKeys
 * re-enables it. AddObserver and RemoveObserver attach and detach the same handler set on an
 * observed view, without calling the base implementation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
namespace Melvolin.DataInput.Client
{
    public class ControllerV : ControllerBase
    {
        /// <summary>
        /// These are the keys that may lift a keyboard lock. MainForm_OnLockKeyBoard fills the list
        /// according to the error type.
        /// </summary>
        List<Keys> unLockKeys;

        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new Model(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterV();
            AddTool(new CommitTool("CommitTool"));
            AddTool(new CompareTool("CompareTool"));
            AddTool(new FunKeyTool("FunKeyTool"));
            AddTool(new InitTool("InitTool"));
            AddTool(new AddDataTool("AddDataTool"));
            AddTool(new PageDownTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));
            KeyboardListeners.Add(new HotKeys(this));
            // The DataInput also feeds the key handlers directly, in addition to the observed
            // views wired in AddObserver; unlocking relies on receiving keys while the controller
            // is disabled.
            inpView.KeyDown += new KeyEventHandler(this.inputView_OnKeyDownEvent);
            inpView.KeyPress += new KeyPressEventHandler(this.inputView_OnKeyPressEvent);
            inpView.KeyUp += new KeyEventHandler(this.inputView_OnKeyUpEvent);
            inpView.OnLockKeyBoard += new EventHandler<LockEventArgs>(MainForm_OnLockKeyBoard);
            unLockKeys = new List<Keys>();
        }

        public override void AddObserver(IInputView inputView)
        {
            // These subscriptions must mirror RemoveObserver one for one, or handlers stay
            // attached after a view is removed.
            inputView.OnNextPage += new EventHandler<NextPageEventArgs>(inputView_OnNextPage);
            inputView.OnKeyDownEvent += new KeyEventHandler(inputView_OnKeyDownEvent);
            inputView.OnKeyPressEvent += new KeyPressEventHandler(inputView_OnKeyPressEvent);
            inputView.OnKeyUpEvent += new KeyEventHandler(inputView_OnKeyUpEvent);
            inputView.OnValidatingEvent += new System.ComponentModel.CancelEventHandler(inputView_OnValidatingEvent);
        }

        public override void RemoveObserver(IInputView inputView)
        {
            inputView.OnNextPage -= new EventHandler<NextPageEventArgs>(inputView_OnNextPage);
            inputView.OnKeyDownEvent -= new KeyEventHandler(inputView_OnKeyDownEvent);
            inputView.OnKeyPressEvent -= new KeyPressEventHandler(inputView_OnKeyPressEvent);
            inputView.OnKeyUpEvent -= new KeyEventHandler(inputView_OnKeyUpEvent);
            inputView.OnValidatingEvent -= new CancelEventHandler(inputView_OnValidatingEvent);

        }

        private void MainForm_OnLockKeyBoard(object sender, LockEventArgs e)
        {
            // Key preview lets the form receive keys first while locked, so a permitted unlock key
            // reaches inputView_OnKeyDownEvent.
            View.KeyPreview = true;
            Enabled = false;
            // Keys are only ever added. Each DiffV lock appends Back, F5 and F6 again, and any
            // other error type adds nothing, so only keys collected by earlier locks can lift it.
            switch (e.ErrorType)
            {
                case ErrorTypes.DiffV:
                    unLockKeys.Add(Keys.Back);
                    unLockKeys.Add(Keys.F5);
                    unLockKeys.Add(Keys.F6);
                    break;
            }
        }

        private void inputView_OnValidatingEvent(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling validation while locked keeps focus in the current control instead of
            // letting it move on.
            if (!Enabled)
            {
                e.Cancel = true;
                return;
            }
            foreach (IValidate obj in ValidateListeners)
            {
                obj.Validating(sender, e);
            }
        }

        private void inputView_OnKeyUpEvent(object sender, KeyEventArgs e)
        {
            if (!Enabled)
            {
                e.Handled = true;
                return;
            }
            foreach (IKeyboardListener kbl in KeyboardListeners)
            {
                kbl.KeyUp(sender, e);
            }
        }

        private void inputView_OnKeyPressEvent(object sender, KeyPressEventArgs e)
        {
            if (!Enabled)
            {
                e.Handled = true;
                return;
            }
            foreach (IKeyboardListener kbl in KeyboardListeners)
            {
                kbl.KeyPress(sender, e);
            }
        }

        private void inputView_OnKeyDownEvent(object sender, KeyEventArgs e)
        {
            if (!Enabled)
            {
                // An unlock key clears the lock and then falls through, so the same key-down still
                // reaches every keyboard listener.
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
            foreach (IKeyboardListener kbl in KeyboardListeners)
            {
                kbl.KeyDown(sender, e);
            }
        }

        private void inputView_OnNextPage(object sender, NextPageEventArgs e)
        {
            // Next-page requests are ignored while the keyboard is locked.
            if (Enabled)
            {
                ActivateTool("AddDataTool");
            }
        }
    }
}
