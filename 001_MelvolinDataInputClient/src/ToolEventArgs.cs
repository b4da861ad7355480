using System;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// ToolEventArgs 类为工具栏事件提供数据 
	/// </summary>
	public sealed class ToolEventArgs : EventArgs
	{
		/// <summary>
		/// Event target tool; Empty leaves it null, so handlers must accept a null tool.
		/// </summary>
		private ITool mTool;

		//目标工具
        public ITool Properties
		{
			get
			{
				return this.mTool;
			}
			set
			{
				this.mTool=value;
			}
		}
		

		/// <summary>
		/// 初始化具有指定工具的 ToolEventArgs 类的新实例 
		/// </summary>
		/// <param name="tool">对象工具</param>
		public ToolEventArgs(ITool tool)
		{
			this.mTool=tool;
		}

		/// <summary>
		/// 初始化 ToolEventArgs 类的新实例
		/// </summary>
		public ToolEventArgs()
		{			
		}

		/// <summary>
		/// 表示未经分配的 ToolEventArgs 类型值
		/// </summary>
		public new static readonly ToolEventArgs Empty=new ToolEventArgs();
	}
}
