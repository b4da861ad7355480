/*
 * Base for all tools: it holds the name, the enabled, active and suspended flags, and the
 * controller reference, and it runs the activate and deactivate cycle. ActivateTool sets IsActive
 * before it calls the OnActivateTool hook, and DeactivateTool clears it before OnDeactivateTool,
 * so a subclass sees the new state inside its hook. CanActivate combines Enabled with not
 * suspended. IsExclusive stays false unless a subclass overrides it.
 */
namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// ツールの基底クラス
    /// </summary>
    public abstract class AbstractTool : ITool
    {
        private string m_Name;
        private bool m_Enabled = true;
        private bool m_IsActive = false;
        private bool m_IsSuspended = false;
        private IController m_Controller;

        protected AbstractTool(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return m_IsActive;
            }
            set
            {
                m_IsActive = value;
            }
        }

        public bool IsSuspended
        {
            get
            {
                return m_IsSuspended;
            }
            set
            {
                m_IsSuspended = value;
            }
        }

        public bool CanActivate
        {
            get
            {
                // A disabled or suspended tool reports false. IsActive plays no part here, so a
                // tool that is already active can still report true.
                return m_Enabled && !m_IsSuspended;
            }
        }

        /// <summary>
        /// コントローラ（ControllerBase.AddTool で設定）
        /// </summary>
        public IController Controller
        {
            get
            {
                return m_Controller;
            }
            set
            {
                m_Controller = value;
            }
        }

        /// <summary>
        /// ツール実行後、検証を止める（フォーカスを留める）かどうか
        /// </summary>
        public virtual bool IsExclusive
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// ツールを起動する。
        /// </summary>
        public bool ActivateTool()
        {
            // The flag is set before the hook runs. A hook that calls DeactivateTool itself, as
            // the one-shot tools here do, therefore leaves IsActive false by the time ActivateTool
            // returns.
            m_IsActive = true;
            OnActivateTool();
            // The result is always true. An exception thrown by the hook propagates to the caller
            // instead of producing false.
            return true;
        }

        /// <summary>
        /// ツールを停止する。
        /// </summary>
        public bool DeactivateTool()
        {
            m_IsActive = false;
            OnDeactivateTool();
            return true;
        }

        protected virtual void OnActivateTool()
        {
        }

        protected virtual void OnDeactivateTool()
        {
        }
    }
}
