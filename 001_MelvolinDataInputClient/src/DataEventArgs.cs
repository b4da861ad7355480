/*
 * Carries one DataInfo to event handlers; it is set by the constructor and can only be read
 * afterwards.
 */
using System;
using System.Windows.Forms;
namespace Melvolin.DataInput.Client
{
    public sealed class DataEventArgs : EventArgs
    {
        private DataInfo dataInfo;
        
        public DataInfo DataInfo
        {
            get
            {
                return dataInfo;
            }
        }

        public DataEventArgs(DataInfo dataInfo)
        {
            this.dataInfo = dataInfo;
        }
    }
}
