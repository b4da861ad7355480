/*
 * Carries one ErrorTypes value to event handlers; it is set by the constructor and can only be
 * read afterwards.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public sealed class LockEventArgs : EventArgs
    {
        private ErrorTypes errorType;

        public ErrorTypes ErrorType
        {
            get
            {
                return errorType;
            }
        }

        public LockEventArgs(ErrorTypes errorType)
        {
            this.errorType = errorType;
        }
    }
}
