using System;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// NextPageEventArgs 类为跳转到下一录入视图事件提供数据
	/// </summary>
	public sealed class NextPageEventArgs : EventArgs
	{
		/// <summary>
		/// Target input view; it stays null when created through the parameterless constructor or
		/// Empty.
		/// </summary>
		private IInputView mInputView;
		

		/// <summary>
		/// 初始化具有指定目标录入视图的 NextPageEventArgs 类的新实例
		/// </summary>
		/// <param name="inputView">目标录入视图</param>
		public NextPageEventArgs(IInputView inputView)
		{
			this.mInputView=inputView;
		}

		/// <summary>
		/// 初始化 NextPageEventArgs 类的新实例
		/// </summary>
		public NextPageEventArgs()
		{			
		}

		/// <summary>
		/// 目标录入视图
		/// </summary>
		public IInputView InputView
		{
			get
			{
				return this.mInputView;
			}
			set
			{
				this.mInputView=value;
			}
		}

		/// <summary>
		/// 表示未经分配的 NextPageEventArgs 类型值。
		/// </summary>
		public new static readonly NextPageEventArgs Empty=new NextPageEventArgs();
	}
}
