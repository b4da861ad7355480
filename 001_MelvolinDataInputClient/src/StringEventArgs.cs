using System;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// StringEventArgs 类为事件提供字符串数据
	/// </summary>
	public sealed class StringEventArgs : EventArgs
	{
		/// <summary>
		/// Immutable string payload; it may be null if null was passed in.
		/// </summary>
		private string mData;

		/// <summary>
		/// 事件相关数据字符串
		/// </summary>
		public string Data
		{
			get
			{
				return this.mData;
			}
		}

		/// <summary>
		/// 初始化一个新的字符串事件参数实例
		/// </summary>
		/// <param name="data">事件相关数据字符串</param>
		public StringEventArgs(string data)
		{
			this.mData=data;
		}
	}
}
