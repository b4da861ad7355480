/*
 * A pop-up list of candidate strings for a text box: SetWords fills and shows it for a given
 * TextBox, and the user picks an entry with the keyboard or a double-click. The pick is written to
 * AddrView.SelInfo and the list then hides. Left arrow closes the list and returns focus to the
 * text box passed to the last SetWords that showed it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public class AddrListView : UserControl
    {
        private TextBox m_Input;

        /// <summary>
        /// Receives the chosen entry through SelInfo; the key and double-click handlers dereference
        /// it, so it must be assigned before a choice is made.
        /// </summary>
        public IPromptInput AddrView;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ListBox lbAddr;

        private Label lblPrompt;
        public AddrListView()
        {
            InitializeComponent();
        }

        private void AddrListView_Load(object sender, EventArgs e)
        {
            // The list starts hidden and is shown only by SetWords (Load first runs inside the
            // SetWords that shows a list created hidden, with m_Input already set).
            if (m_Input == null) this.Hide();
            if (My.Language == LanguageType.Jp)
            {
                lblPrompt.Text = "上下(↑↓)キーで選択し,右(→)キーかEnterで確定してください.左(←)キーを押すとこの枠が閉じます.";
            }
        }
        public void SetWords(TextBox input,string[] infos)
        {
            if (infos == null || infos.Length == 0)
            {
                this.Hide();
                return;
            }
            // A single candidate identical to what is already typed offers nothing to choose, so
            // the list stays hidden; for example, infos {"A1"} with input text "A1" shows nothing.
            if (infos.Length == 1 && infos[0] == input.Text)
            {
                this.Hide();
                return;
            }
            m_Input = input;
            lbAddr.Items.Clear();
            foreach (string str in infos)
            {
                lbAddr.Items.Add(str);
            }           
            if (!this.Visible)
            {
                this.Visible = true;
            }
            // No row is selected when the list is shown, so Enter or Right pressed before the list
            // takes focus does nothing; lbAddr_Enter selects row 0 once focus arrives.
            lbAddr.SelectedIndex = -1;
        }

        private void lbAddr_Enter(object sender, EventArgs e)
        {
            if (lbAddr.Items.Count > 0)
            {
                lbAddr.SelectedIndex = 0;
                lbAddr.Focus();
            }
        }

        private void lbAddr_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Right)
            {
                // Without a selection the key is left unhandled and the list stays open.
                if (lbAddr.SelectedIndex < 0) return;
                AddrView.SelInfo = lbAddr.SelectedItem.ToString();
                this.Hide();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Left)
            {
                this.Hide();
                m_Input.Focus();
                e.Handled = true;
            }
        }

        private void lbAddr_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lbAddr.SelectedIndex < 0) return;
            AddrView.SelInfo = lbAddr.SelectedItem.ToString();
            this.Hide();
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbAddr = new System.Windows.Forms.ListBox();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbAddr
            // 
            this.lbAddr.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbAddr.FormattingEnabled = true;
            this.lbAddr.ItemHeight = 20;
            this.lbAddr.Location = new System.Drawing.Point(20, 18);
            this.lbAddr.Name = "lbAddr";
            this.lbAddr.Size = new System.Drawing.Size(613, 244);
            this.lbAddr.TabIndex = 0;
            this.lbAddr.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbAddr_MouseDoubleClick);
            this.lbAddr.Enter += new System.EventHandler(this.lbAddr_Enter);
            this.lbAddr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbAddr_KeyDown);
            // 
            // lblPrompt
            // 
            this.lblPrompt.AutoSize = true;
            this.lblPrompt.Location = new System.Drawing.Point(17, 274);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(332, 13);
            this.lblPrompt.TabIndex = 1;
            this.lblPrompt.Text = "上下箭头键移动记录，左箭头关闭提示，右箭头、Enter键选择";
            // 
            // AddrListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.lbAddr);
            this.Name = "AddrListView";
            this.Size = new System.Drawing.Size(652, 307);
            this.Load += new System.EventHandler(this.AddrListView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
