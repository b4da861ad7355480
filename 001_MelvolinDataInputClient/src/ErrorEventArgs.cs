/*
 * Carries an ErrorTypes value and a message to event handlers; both are set only by the
 * constructor, so the message is whatever the caller passed, including null.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public sealed class ErrorEventArgs : EventArgs
    {
        private ErrorTypes errorType;
        private string errorMsg = "";
        public ErrorTypes ErrorType
        {
            get
            {
                return errorType;
            }
        }
        public string ErrorMsg
        {
            get
            {
                return errorMsg;
            }
        }
        public ErrorEventArgs(ErrorTypes errorType,string errorMsg)
        {
            this.errorType = errorType;
            this.errorMsg = errorMsg;
        }
    }
}
