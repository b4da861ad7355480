using System;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// CountEventArgs 类为计数时间提供数据
	/// </summary>
	public sealed class CountEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields are null when the parameterless constructor is used.
		/// </summary>
		private string mCountName;
		private string mMessage;

		/// <summary>
		/// 计数器名称
		/// </summary>
		public string CountName
		{
			get
			{
				return this.mCountName;
			}
			set
			{
				this.mCountName=value;
			}
		}

		/// <summary>
		/// 用于显示的消息
		/// </summary>
		public string Message
		{
			get
			{
				return this.mMessage;
			}
			set
			{
				this.mMessage=value;
			}
		}

		/// <summary>
		/// 初始化一个新的计数事件参数实例
		/// </summary>
		/// <param name="countName">计数器名称</param>
		/// <param name="message">用于显示的消息</param>
		public CountEventArgs(string countName,string message)
		{
			this.mMessage=message;
			this.mCountName=countName;
		}

		/// <summary>
		/// 初始化计数事件参数类的新实例
		/// </summary>
		public CountEventArgs()
		{			
		}

		/// <summary>
		/// 表示未经分配的 CountEventArgs 类型值
		/// </summary>
		public new static readonly CountEventArgs Empty=new CountEventArgs();
	}
}
