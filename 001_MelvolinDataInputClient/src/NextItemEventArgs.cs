using System;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// NextItemEventArgs 类为跳转到下一选项事件提供数据 
	/// </summary>
	public sealed class NextItemEventArgs : EventArgs
	{
		/// <summary>
		/// Without a view, the parameterless constructor leaves mCancel false by default, the same
		/// as the other constructor. A handler sets Cancel to block the move.
		/// </summary>
		private IItemView mItemView;
		private bool      mCancel;
		

		/// <summary>
		/// 初始化具有指定目标选项视图的 NextItemEventArgs 类的新实例
		/// </summary>
		/// <param name="itemView">目标选项视图</param>
		public NextItemEventArgs(IItemView itemView)
		{
			this.mItemView=itemView;
			this.mCancel=false;
		}

		/// <summary>
		/// 初始化 NextItemEventArgs 类的新实例
		/// </summary>
		public NextItemEventArgs()
		{			
		}

		/// <summary>
		/// 目标选项视图
		/// </summary>
		public IItemView ItemView
		{
			get
			{
				return this.mItemView;
			}
			set
			{
				this.mItemView=value;
			}
		}

		/// <summary>
		/// 是否取消进入目标选项视图
		/// </summary>
		public bool Cancel
		{
			get
			{
				return this.mCancel;
			}
			set
			{
				this.mCancel=value;
			}
		}

		/// <summary>
		/// 表示未经分配的 NextItemEventArgs 类型值
		/// </summary>
		public new static readonly NextItemEventArgs Empty=new NextItemEventArgs();
	}
}
