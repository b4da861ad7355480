/*
 * Carries an ImageInfo and a DataInfo to event handlers; both are set only by the constructor and
 * either may be null if the caller passes null.
 */
using System;
using System.Windows.Forms;
namespace Melvolin.DataInput.Client
{
    public sealed class ImageEventArgs : EventArgs
    {
        private ImageInfo imageInfo;
        private DataInfo dataInfo;
		
		public ImageInfo ImageInfo
		{
			get
			{
                return imageInfo;
            }
		}
        public DataInfo DataInfo
        {
            get
            {
                return dataInfo;
            }
        }

		public ImageEventArgs(ImageInfo imageInfo,DataInfo dataInfo)
		{
			this.imageInfo=imageInfo;
            this.dataInfo = dataInfo;
		}
    }
}
