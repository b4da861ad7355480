/*
 * Sits between an input view and a data model, routing key, page and image events to named tools.
 * ControllerBase keeps a registry of tools and, in AddTool, sorts each tool into mouse, keyboard
 * and validation listener lists. It re-raises the model's data-added and data-removed events as
 * its own, sends the view's key events to every keyboard listener, and sends next-page requests to
 * the tool registered as "AddDataTool". InitCtrl sets the view and then calls the virtual Init,
 * where each subclass builds its model and counter and registers its tools under fixed names that
 * later name-based lookups depend on. The tool classes do their work in OnActivateTool, and most
 * of them call DeactivateTool in a finally block when done.
 */
using System.Windows.Forms;
using System;



namespace Melvolin.DataInput.Client
{
	public abstract class ControllerBase : 
		IController
	{
		#region Events

		/// <summary>
		/// Raised only when a tool's ActivateTool returns true and eventsEnabled is set.
		/// </summary>
		public event EventHandler<ToolEventArgs> OnToolActivate;

		public event EventHandler<ToolEventArgs> OnToolDeactivate;

		/// <summary>
		/// Re-raised with the controller as sender each time the attached model raises its own
		/// OnDataAdded.
		/// </summary>
		public event EventHandler<DataEventArgs> OnDataAdded;

		public event EventHandler<DataEventArgs> OnDataRemoved;

		#endregion

		#region Properties
		//=================================================================
		//  Properties
		//=================================================================
		
		public IModel Model
		{
			get
			{
				return mModel;
			}
			// Goes through AttachToModel, so a null value throws and each assignment subscribes to
			// the new model's data events.
			set
			{
				AttachToModel(value);
			}
		}

		/// <summary>
		/// Nothing unsubscribes an earlier model, so assigning the same instance again adds a
		/// second pair of handlers and each data event is then forwarded twice.
		/// </summary>
		private void AttachToModel(IModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException();
			}
			mModel = model;
			mModel.OnDataAdded += new EventHandler<DataEventArgs>(mModel_OnDataAdded);
			mModel.OnDataRemoved += new EventHandler<DataEventArgs>(mModel_OnDataRemoved);
		}

		public FormBase View
		{
			get
			{
				return mView;
			}
			set
			{
				AttachToView(value);
			}
		}

		/// <summary>
		/// Unlike the model setter, there is no null check and no event wiring here.
		/// </summary>
		private void AttachToView(FormBase view)
		{
			mView = view;
		}

		/// <summary>
		/// This is the live collection; a tool added through it directly bypasses AddTool, so it
		/// gets no Controller and lands in no listener list.
		/// </summary>
		public CollectionBase<ITool> Tools
		{
			get
			{
				return registeredTools;
			}
		}

		public CollectionBase<IMouseListener> MouseListeners
		{
			get
			{
				return mouseListeners;
			}
		}

		public CollectionBase<IKeyboardListener> KeyboardListeners
		{
			get
			{
				return keyboardListeners;
			}
		}

		public CollectionBase<IValidate> ValidateListeners
		{
			get
			{
				return validateListeners;
			}
		}
		
		/// <summary>
		/// When false, activation by name returns null, keyboard events are dropped and next-page
		/// does nothing; DeactivateTool and the suspend methods do not check it.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return controllerEnabled;
			}
			set
			{
				controllerEnabled = value;
			}
		}

		/// <summary>
		/// Private and never changed in this class, so tool activate/deactivate events fire on
		/// every successful change.
		/// </summary>
		private bool eventsEnabled = true;		

		private bool controllerEnabled = true;

		private bool canRunScript = true;

		private bool autoPause = true;

		public bool AutoPause
		{
			get
			{
				return autoPause;
			}
			set
			{
				autoPause = value;
			}
		}

		public bool CanRunScript
		{
			get
			{
				return canRunScript;
			}
			set
			{
				canRunScript = value;
			}
		}

		public bool CanSkip
		{
			get
			{
				return canSkip;
			}
			set
			{
				canSkip = value;
			}
		}

		#endregion

		#region Internal Variables
		//=================================================================
		//  Internal Variables
		//=================================================================

		private IModel mModel;
		
		private FormBase mView;
		
		private CollectionBase<ITool> registeredTools;

		private CollectionBase<IMouseListener> mouseListeners;

		private CollectionBase<IKeyboardListener> keyboardListeners;

		private CollectionBase<IValidate> validateListeners;

		/// <summary>
		/// Starts false, while the other flags start true.
		/// </summary>
		private bool canSkip;
		
		#endregion
		
		#region Constructors

		/// <summary>
		/// The collections exist before Init runs, so listener dispatch and AddTool work as soon as
		/// the object is built.
		/// </summary>
		protected ControllerBase()
		{
			registeredTools = new CollectionBase<ITool>();
			mouseListeners = new CollectionBase<IMouseListener>();
			keyboardListeners = new CollectionBase<IKeyboardListener>();
			validateListeners = new CollectionBase<IValidate>();
		}

		/// <summary>
		/// The view is stored before Init, so a subclass's Init can already read View.
		/// </summary>
		public void InitCtrl(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
		{
			View = inpView;
			Init(dataFile, WorkName, DepCmd, TypistId, inpView);
		}

		/// <summary>
		/// Does nothing here; each subclass creates its model, counter and tools in this method.
		/// </summary>
		public virtual void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
		{
		}

		#endregion

		#region Methods
		//=================================================================
		//  Methods
		//=================================================================
		
		public ITool ActivateTool(string toolName)
		{
			if (!Enabled)
			{
				return null;
			}
			// Comparison lowercases both sides, so "adddatatool" matches a tool named
			// "AddDataTool".
			Predicate<ITool> matchName = delegate(ITool tool) 
			{ 
				if (tool.Name.ToLower() == toolName.ToLower()) 
				{ 
					return true; 
				} 
				else
				{
					return false;
				}
			};
			// Whatever Find returns is passed on and also returned, even when activation then
			// fails; the private overload treats null as a no-op.
			ITool findTool = registeredTools.Find(matchName);
			ActivateTool(findTool);
			return findTool;
		}	

		private bool ActivateTool(ITool tool)
		{
			if (!Enabled)
			{
				return false;
			}
			bool result = false;
			// A tool must report CanActivate, and the event follows only when its own ActivateTool
			// succeeds.
			if (tool != null && tool.CanActivate)
			{
				result = tool.ActivateTool();
				if (result && eventsEnabled)
				{
					RaiseOnToolActivate(new ToolEventArgs(tool));
				}            
			}
			return result;
		}

		/// <summary>
		/// Controller is set first so the tool can reach the model; a tool implementing several
		/// interfaces is added to each matching list, and adding it twice delivers each key to it
		/// twice.
		/// </summary>
		public void AddTool(ITool tool)
		{
			tool.Controller = this;
			registeredTools.Add(tool);
			if (tool is IMouseListener)
			{
				mouseListeners.Add(tool as IMouseListener);
			}
			if (tool is IKeyboardListener)
			{
				keyboardListeners.Add(tool as IKeyboardListener);
			}
			if (tool is IValidate)
			{
				validateListeners.Add(tool as IValidate);
			}
		}
		
		public bool DeactivateTool(ITool tool)
		{
			bool result = false;
			// Checks the tool's own Enabled and IsActive, not the controller's Enabled.
			if (tool != null && tool.Enabled && tool.IsActive)
			{
				result = tool.DeactivateTool();
				if (result && eventsEnabled)
				{
					RaiseOnToolDeactivate(new ToolEventArgs(tool));
				}
			}
			return result;
		}
	
		/// <summary>
		/// Only sets a flag; each tool checks IsSuspended itself, as PageDownCMTool's KeyUp does.
		/// </summary>
		public void SuspendAllTools()
		{
			foreach (ITool tool in Tools)
			{
				tool.IsSuspended = true;
			}
		}
		
		public void UnsuspendAllTools()
		{
			foreach (ITool tool in Tools)
			{
				tool.IsSuspended = false;
			}
		}

		/// <summary>
		/// Calling this twice for one view without RemoveObserver doubles every key event.
		/// </summary>
		public virtual void AddObserver(IInputView inputView)
		{
			inputView.OnNextPage += new EventHandler<NextPageEventArgs>(InputView_OnNextPage);
			inputView.OnKeyDownEvent += new KeyEventHandler(InputView_OnKeyDownEvent);
			inputView.OnKeyPressEvent += new KeyPressEventHandler(InputView_OnKeyPressEvent);
			inputView.OnKeyUpEvent += new KeyEventHandler(InputView_OnKeyUpEvent);
		}

		public virtual void RemoveObserver(IInputView inputView)
		{
			// Removing freshly created delegates works because delegate equality compares target
			// and method.
			inputView.OnNextPage -= new EventHandler<NextPageEventArgs>(InputView_OnNextPage);
			inputView.OnKeyDownEvent -= new KeyEventHandler(InputView_OnKeyDownEvent);
			inputView.OnKeyPressEvent -= new KeyPressEventHandler(InputView_OnKeyPressEvent);
			inputView.OnKeyUpEvent -= new KeyEventHandler(InputView_OnKeyUpEvent);
		}
				
		#endregion

		#region Event Handle
		//=================================================================
		//  Event Handle
		//=================================================================
		
		#region Model
		private void mModel_OnDataRemoved(object sender, DataEventArgs e)
		{
			RaiseOnDataRemoved(e);
		}

		private void mModel_OnDataAdded(object sender, DataEventArgs e)
		{
			RaiseOnDataAdded(e);
		}
		#endregion
		
		#region Common
		protected virtual void RaiseOnDataAdded(DataEventArgs e)
		{
			// Copying to a local first means a handler removed between the check and the call
			// cannot leave a null to invoke.
			EventHandler<DataEventArgs> temp = OnDataAdded;
			if (temp != null)
			{
				temp(this, e);
			}
		}

		protected virtual void RaiseOnDataRemoved(DataEventArgs e)
		{
			EventHandler<DataEventArgs> temp = OnDataRemoved;
			if (temp != null)
			{
				temp(this, e);
			}
		}

		protected virtual void RaiseOnToolDeactivate(ToolEventArgs e)
		{
			EventHandler<ToolEventArgs> temp = OnToolDeactivate;
			if (temp != null)
			{
				temp(this, e);
			}
		}

		protected virtual void RaiseOnToolActivate(ToolEventArgs e)
		{
			EventHandler<ToolEventArgs> temp = OnToolActivate;
			if (temp != null)
			{
				temp(this, e);
			}
		}
		#endregion
		
		#region InputView
		protected virtual void InputView_OnKeyUpEvent(object sender, KeyEventArgs e)
		{
			if (!Enabled)
			{
				return;
			}
			// Every listener sees every key in registration order; subclasses add HotKeys after
			// their tools, so it receives keys last.
			foreach (IKeyboardListener keyboardListener in KeyboardListeners)
			{
				keyboardListener.KeyUp(sender, e);
			}
		}

		protected virtual void InputView_OnKeyPressEvent(object sender, KeyPressEventArgs e)
		{
			if (!Enabled)
			{
				return;
			}
			foreach (IKeyboardListener keyboardListener in KeyboardListeners)
			{
				keyboardListener.KeyPress(sender, e);
			}
		}

		protected virtual void InputView_OnKeyDownEvent(object sender, KeyEventArgs e)
		{
			if (!Enabled)
			{
				return;
			}
			foreach (IKeyboardListener keyboardListener in KeyboardListeners)
			{
				keyboardListener.KeyDown(sender, e);
			}
		}
				
		protected virtual void InputView_OnNextPage(object sender, NextPageEventArgs e)
		{
			if (Enabled)
			{
				// If no tool was registered under this name, the lookup finds nothing and the
				// request is ignored.
				ActivateTool("AddDataTool");
			}
		}
				
		#endregion
		#endregion
	}

	#region PREV
	//=================================================================
	//  PREV
	//=================================================================
	public class ControllerPREV : ControllerBase
	{
		public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
		{
			// The model comes first because the tools reach it through Controller.Model; assigning
			// it also subscribes to its data events.
			Model = new Model(dataFile, WorkName, DepCmd, TypistId, inpView);
			Model.Counter = new CounterE();

			// These names are what ActivateTool(string) looks for, so renaming one breaks lookups
			// such as the next-page route to "AddDataTool".
			AddTool(new CommitTool("CommitTool"));
			AddTool(new InitTool("InitTool"));
			AddTool(new AddDataTool("AddDataTool"));
			AddTool(new PageDownTool("PageDownTool"));
			AddTool(new PageUpTool("PageUpTool"));
			KeyboardListeners.Add(new HotKeys(this));
		}

		public override void AddObserver(IInputView inputView)
		{
			base.AddObserver(inputView);
		}
	}
	#endregion

	#region IG
	//=================================================================
	//  IG
	//=================================================================
	class ControllerIG : ControllerBase
	{
		public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
		{
			// Registers its own tool variants under the same names as ControllerPREV, so
			// name-based lookups work unchanged, plus a "ShowTool".
			Model = new ModelIG(dataFile, WorkName, DepCmd, TypistId, inpView);
			Model.Counter = new CounterSM();

			AddTool(new CommitSMTool("CommitTool"));
			AddTool(new InitSMTool("InitTool"));
			AddTool(new AddSMDataTool("AddDataTool"));
			AddTool(new PageDownSMTool("PageDownTool"));
			AddTool(new PageUpTool("PageUpTool"));
			AddTool(new ShowTool("ShowTool"));
			KeyboardListeners.Add(new HotKeys(this));
			// An image change and an item gaining focus both lead to activating "ShowTool".
			Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
			AutoPause = false;
		}

		private void Model_OnImageChanged(object sender, ImageEventArgs e)
		{
			if (Enabled)
			{
				ActivateTool("ShowTool");
			}
		}

		private void itemView_OnGotFocus(object sender, EventArgs e)
		{
			if (Enabled)
			{
				ActivateTool("ShowTool");
			}
		}

		public override void AddObserver(IInputView inputView)
		{
			base.AddObserver(inputView);
			// Each item view is cast to TextBox to hook GotFocus; the base RemoveObserver does not
			// detach these handlers.
			foreach (var iv in inputView.ItemViews)
			{
				(iv as TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
			}
		}
	}
	#endregion

	#region ET
	//=================================================================
	//  ET
	//=================================================================
	class ControllerET : ControllerBase
	{
		public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
		{
			Model = new ModelET(dataFile, WorkName, DepCmd, TypistId, inpView);
			Model.Counter = new CounterET();

			AddTool(new CommitETTool("CommitTool"));
			AddTool(new InitTool("InitTool"));
			AddTool(new AddDataTool("AddDataTool"));
			AddTool(new PageDownTool("PageDownTool"));
			AddTool(new PageUpTool("PageUpTool"));
			AddTool(new ShowTool("ShowTool"));
			KeyboardListeners.Add(new HotKeys(this));
			((ModelET)Model).OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
		}

		private void Model_OnImageChanged(object sender, ImageEventArgs e)
		{
			if (Enabled)
			{
				ActivateTool("ShowTool");
			}
		}

		private void itemView_OnGotFocus(object sender, EventArgs e)
		{
			if (Enabled)
			{
				ActivateTool("ShowTool");
			}
		}

		public override void AddObserver(IInputView inputView)
		{
			base.AddObserver(inputView);
			foreach (var iv in inputView.ItemViews)
			{
				(iv as TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
			}
		}
	}
	#endregion



	#region PageDownCMTool
	/// <summary>
	/// The key field remembers which shifted key triggered activation and is reset to Next in the
	/// finally block for the next use.
	/// </summary>
	class PageDownCMTool : AbstractTool, IKeyboardListener, IInteraction
	{
		//为了在OnActivateTool中做事情
		private Keys key = Keys.Next;

		public PageDownCMTool(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Refuses to move unless the stored data matches the text box and no check entry of type 1
		/// exists, then records the text and file name and moves the index. With 10 entries at
		/// index 3, PageDown goes to 4 and End goes to 9; at index 9 the index stays.
		/// </summary>
		protected override void OnActivateTool()
		{
			try
			{
				//找到当前数据
				DataInfo dataInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
				// Indexed with the data index, so ImageInfos must hold at least as many entries as
				// DataInfos reaches.
				ImageInfo iamgeinfo = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];

				//核对未自动改行的数据
				if (!dataInfo.Data.Equals(My.CurrentInputView.Text))
				{
					MessageBox.Show(StrDic.GetStr("ErrorCMModify"));
					return;
				}

				foreach (CheckInfo ci in iamgeinfo.CheckInfos)
				{
					if (ci.Type == 1)
					{//存在错误
                        MessageBox.Show(StrDic.GetStr("ErrorCMHasError"));
						return;
					}
				}

				//确认该输入
				dataInfo.Data = My.CurrentInputView.Text;

				//设置当前index							
				dataInfo.FileName = iamgeinfo.FileName;

				if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
				{
					if (key == Keys.Next)
					{
						Controller.Model.CurrentDataIndex++;
					}
					else
					{
						Controller.Model.CurrentDataIndex = Controller.Model.DataInfos.Count - 1;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				DeactivateTool();
				key = Keys.Next;
			}
		}

		#region IKeyboardListener
		public void KeyDown(object sender, KeyEventArgs e)
		{
		}

		public void KeyUp(object sender, KeyEventArgs e)
		{
			if (Enabled && !IsSuspended)
			{
				if (e.Shift)
				{
					// Keys.Next is PageDown, so Shift+PageDown steps one entry and Shift+End jumps
					// to the last.
					if (e.KeyCode == Keys.Next || e.KeyCode == Keys.End)
					{
						key = e.KeyCode;
						ActivateTool();
						e.Handled = true;
					}
				}
			}
		}

		public void KeyPress(object sender, KeyPressEventArgs e)
		{
		}
		#endregion
	}
	#endregion

	#region CommitSMTool
	class CommitSMTool : AbstractTool, IKeyboardListener, IInteraction
	{
		#region Fields
		/// <summary>
		/// Set on KeyDown and read on KeyUp, so the commit decision uses the state when the key
		/// went down.
		/// </summary>
		private bool commitFlg;
		#endregion

		#region Constructor & Destructor

		public CommitSMTool(string name)
			: base(name)
		{
		}

		#endregion

		#region ITool 成员

		protected override void OnActivateTool()
		{
			try
			{
				//确认信息
				if (DialogResult.Yes == MessageBox.Show(StrDic.GetStr("CommitMsg"),
                    StrDic.GetStr("QUES"), MessageBoxButtons.YesNo,
				    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2))
				{
					//记录<当前整行数据>到集合中
					Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;

					//保存统计项
					Controller.Model.Counter.StopTimeCount();

					// Becomes 9 only when data and image counts are equal, otherwise stays 2.
					int operationtype = 2;
					if (Controller.Model.DataInfos.Count == Controller.Model.ImageInfos.Count)
					{
						operationtype = 9;
					}

					var ctr = Controller.Model.Counter;
					CommitType ct = CommitType.All;
					string statistics = ctr.Output();
					// The counter output must have at least eight comma-separated fields; fewer
					// throws, and the catch below shows the message.
					string[] stats = statistics.Split(new char[] { ',' });
					// When that field is "0", the commit type drops from All to None or SataInfo,
					// depending on the elapsed-time check.
					if (stats[7] == "0")
					{
						if (ctr.Output("AllTimeCount") < 5)
						{//作业时间小于5秒
							ct = CommitType.None;
						}
						else
						{
							ct = CommitType.SataInfo;
						}
					}
					
					//保存数据
					Controller.Model.SaveDataFile();
					
					//向Server发送数据,清空数据Model
					My.MainForm.CommitData(operationtype,statistics,ct);
				}
				else
				{
					// Answering No clears the flag so the pending key does not commit again.
					commitFlg = false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				DeactivateTool();
			}
		}
		#endregion

		#region IKeyboardListener
		public void KeyDown(object sender, KeyEventArgs e)
		{
			commitFlg = false;

			// && binds tighter than ||, so F7 commits from anywhere, while Return commits only on
			// the last image's last item.
			if (e.KeyCode == Keys.F7
				|| e.KeyCode == Keys.Return
				  && Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1
				  && Util.IsLastItem())
			{
				commitFlg = true;
				return;
			}
			if (e.KeyCode == Keys.Escape)
			{
				// Escape commits only when the current index is the last image.
				if (Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1)
				{
					commitFlg = true;
				}
			}
		}

		public void KeyUp(object sender, KeyEventArgs e)
		{
			// A pending input error blocks the commit even when the flag is set.
			if (My.mHaveInputErr)
			{
				return;
			}
			if (commitFlg)
			{
				try
				{
					if (e.KeyCode == Keys.F7)
					{
						Controller.Model.Write("FunKeyCount", false);
					}
					ActivateTool();
					e.Handled = true;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		public void KeyPress(object sender, KeyPressEventArgs e)
		{
		}
		#endregion
	}
	#endregion

	#region InitQCTool
	class InitQCTool : AbstractTool
	{
		public InitQCTool(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Starts timing, then either commits with operation type 9 because no next entry exists,
		/// or prepares and moves to the next entry.
		/// </summary>
		protected override void OnActivateTool()
		{
			try
			{
				//start time count
				Controller.Model.Counter.StartTimeCount();

				var temp = Controller.Model.ImageInfos;
				if (temp.Count == 0
					|| Controller.Model.CurrentDataIndex == Controller.Model.DataInfos.Count - 1)
				{
					MessageBox.Show(StrDic.GetStr("ErrorQCInit"));
					Controller.Model.Counter.StopTimeCount();

					int operationtype = 9;
					var qc = Controller.Model.Counter;
					string statistics = qc.Output();

					My.MainForm.CommitData(operationtype, statistics, false);
					return;
				}
				DataInfo dataInfo = null;
				// Reading index + 1 before incrementing stays in range because the branch above
				// excludes the last index.
				dataInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex + 1];
				// Builds one empty field per item: with three items, three null strings are
				// joined, which gives ",,".
				dataInfo["QCM"] = String.Join(",", (string[])Array.CreateInstance(typeof(string), MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(dataInfo.Data).Count));
				Controller.Model.Write("NextPageCount", false);
				Controller.Model.CurrentDataIndex++;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				DeactivateTool();
			}
		}
	}
	#endregion

	#region FunKeyTool
	/// <summary>
	/// While active, the main form previews keys, and every key except Back or F5 is swallowed,
	/// including its KeyUp and KeyPress through flg; Back or F5 ends the tool. Validating is
	/// cancelled meanwhile so focus cannot leave the control.
	/// </summary>
	class FunKeyTool : AbstractTool, IKeyboardListener, IValidate, IInteraction
	{
		private bool flg = false;

		public FunKeyTool(string name)
			: base(name)
		{
		}

		protected override void OnActivateTool()
		{
			My.MainForm.KeyPreview = true;
		}

		protected override void OnDeactivateTool()
		{
			My.MainForm.KeyPreview = false;
		}

		#region IKeyboardListener
		public void KeyDown(object sender, KeyEventArgs e)
		{
			// Only reacts to events whose sender is the main form, so keys arriving from the input
			// view pass through untouched.
			if (IsActive && sender.Equals(My.MainForm))
			{
				if (e.KeyCode != Keys.Back && e.KeyCode != Keys.F5)
				{
					e.Handled = true;
					flg = true;
					return;
				}
				flg = false;
				DeactivateTool();
			}
		}

		public void KeyUp(object sender, KeyEventArgs e)
		{
			if (IsActive && sender.Equals(My.MainForm) && flg)
			{
				e.Handled = true;
			}
		}

		public void KeyPress(object sender, KeyPressEventArgs e)
		{
			if (IsActive && sender.Equals(My.MainForm) && flg)
			{
				e.Handled = true;
			}
		}
		#endregion

		public void Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (IsActive)
			{
				e.Cancel = true;
			}
		}
	}
	#endregion
}
