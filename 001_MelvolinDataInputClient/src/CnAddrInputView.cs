/*
 * Lets the operator enter an address in four KanjiItem boxes and offers completions in a floating
 * AddrListView. Typing in kjAddr2 or kjAddr3 builds a search key from the first three boxes and
 * looks it up through My.MainForm.GetPromptsInfo("CNADDR", …). Typing in kjAddr4 is matched
 * against a static UserDic that kjAddr4_KeyDown fills on Enter. BindTextBox parents the list into
 * My.MainForm, and GetXY measures offsets so the list can be placed beside the box and brought to
 * the front. MyMask is raised around programmatic text and z-order changes so the change handlers
 * and HidePromptFrm ignore them, and the SelInfo setter writes a chosen entry back into the boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class CnAddrInputView : InputViewBase, IPromptInput
    {
        public CnAddrInputView()
        {
            InitializeComponent();

            // Leaving any of the three prompted boxes hides the prompt list, unless MyMask is
            // raised or the list itself has focus (see HidePromptFrm).
            kjAddr2.Leave += new EventHandler(kjAddr_Enter);
            kjAddr3.Leave += new EventHandler(kjAddr_Enter);
            kjAddr4.Leave += new EventHandler(kjAddr_Enter);

            Dictionary<String, String> setting = new Dictionary<string, string>();
            setting.Add("ValidChars", "[M]");
            setting.Add("ImeMode","CN");

            kjAddr1.SetProperties(setting);
            kjAddr2.SetProperties(setting);
            kjAddr3.SetProperties(setting);
            kjAddr4.SetProperties(setting);

            // The list gets a back-reference to this view and starts hidden.
            m_PromptFrm.AddrView = this;
            m_PromptFrm.Visible = false;
        }

        /// <summary>
        /// Key of the last prompt lookup: an unchanged key skips the lookup, and hiding the list
        /// clears it so the next edit queries again.
        /// </summary>
        String AddrSearchKey = "";

        private int m_StartX, m_StartY;
        /// <summary>
        /// Raised around programmatic text and z-order changes so that the TextChanged handlers and
        /// HidePromptFrm return early.
        /// </summary>
        private bool MyMask = false;
        private TextBox MyInput = null;
        private Control MainPanle = null;

        private AddrListView  m_PromptFrm = new AddrListView();

        /// <summary>
        /// 画面加载事件
        /// </summary>
        private void CnAddrInputView_Load(object sender, EventArgs e)
        {
        }
        void kjAddr_Enter(object sender, EventArgs e)
        {
            HidePromptFrm();
        }
        private void HidePromptFrm()
        {
            // The list stays open while MyMask is raised or while the list itself holds focus.
            if (MyMask)
                return;

            if (m_PromptFrm.Focused)
                return;

            if (m_PromptFrm.Visible) m_PromptFrm.Hide();
            AddrSearchKey = "";
        }

        /// <summary>
        /// A value with "--" after its first character is split: the part before it goes to kjAddr2
        /// without a trailing 市 and the rest goes to kjAddr3, e.g. "A市--B" gives "A" and "B". Any
        /// other value, including one starting with "--", goes whole into kjAddr4. The caret ends
        /// up at the end of the focused box.
        /// </summary>
        public String SelInfo
        {
            set {

                // Masked so these writes do not start another lookup.
                MyMask = true;
                int stationIndex = value.IndexOf("--");
                if (stationIndex > 0)
                {
                    string station = value.Substring(0, stationIndex);
                    if (station.EndsWith("市"))
                    {
                        station = station.Substring(0, station.Length - 1);
                    }
                    kjAddr2.Text = station;
                    kjAddr3.Text = value.Substring(stationIndex + 2);
                    kjAddr3.Focus();
                    kjAddr3.SelectionStart = kjAddr3.Text.Length;
                    kjAddr3.SelectionLength = 0;
                }
                else
                {
                    kjAddr4.Text = value;
                    kjAddr4.Focus();
                    kjAddr4.SelectionStart = kjAddr4.Text.Length;
                    kjAddr4.SelectionLength = 0;
                }
                MyMask = false;

            }
        }

        protected override void InputView_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Any hint is ended on every key press, before the key is routed.
            EndHint();

            // Down in a prompted box moves into the visible list and is consumed, so it neither
            // reaches listeners nor moves to the next box.
            if (sender == kjAddr2 || sender == kjAddr3 || sender == kjAddr4)
            {
                if (m_PromptFrm.Visible && e.KeyCode == Keys.Down)
                {
                    m_PromptFrm.Focus();
                    e.Handled = true;
                    return;
                }
            }

            RaiseOnKeyDownEvent(sender, e);

            // Up and Down move focus only when no listener handled the key; SelectNextControl here
            // uses tab stops only, skips nested children and wraps around.
            if (e.Handled)
                return;

	    if (e.KeyCode == System.Windows.Forms.Keys.Up)
            {
                this.SelectNextControl(sender as Control, false, true, false, true);
     		e.Handled=true;
            } else if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
	            this.SelectNextControl(sender as Control, true, true, false, true);
          	e.Handled=true;
            }

        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Assigning the whole text is masked so it does not open the prompt list.
                MyMask = true;
                base.Text = value;
                MyMask = false;
            }
        }
        /// <summary>
        /// Static, so words recorded in kjAddr4 are shared by every instance of this view in the
        /// process.
        /// </summary>
        private static UserDic m_MyDic = new UserDic();
        private void kjAddr_TextChanged(object sender, EventArgs e)
        {
            // Wired only to kjAddr2 and kjAddr3, though kjAddr1 also feeds the key; does nothing
            // while masked or when cbPrompt is unchecked.
            if (MyMask || !cbPrompt.Checked)
                return;


            //提示框的触发条件
            String sKey = GetSearchKey();

            // No lookup happens without a '？' in the first three boxes, or when the key equals the
            // previous one.
            if (sKey == "" || sKey == AddrSearchKey)
                return;

            AddrSearchKey = sKey;

            if (My.MainForm != null)
            {
                // BindTextBox re-parents the list into My.MainForm and computes the offsets before
                // the words are set.
                BindTextBox((TextBox)sender, My.MainForm);
                m_PromptFrm.SetWords((TextBox)sender, My.MainForm.GetPromptsInfo("CNADDR", AddrSearchKey));

                if (m_PromptFrm.Visible)
                {
                    TextBox tbxTemp = (TextBox)sender;

                    // Places the list right of the typed text, 22 pixels per character plus 30,
                    // and 70 pixels above the box: with parent offsets (100, 50), kjAddr2 at (335,
                    // 62) holding 3 characters gives (531, 42).
                    m_PromptFrm.Location =
                        new Point(m_StartX + MyInput.Location.X + 22 * tbxTemp.Text.Length + 30,
                                m_StartY + MyInput.Location.Y - 70);

                    // Brings the list in front of its siblings, then returns focus to the box so
                    // typing continues there.
                    SetMeTop(m_PromptFrm);

                    tbxTemp.Focus();
                }
            }
        }

        //详细地址输入补充的功能
        private void kjAddr4_TextChanged(object sender, EventArgs e)
        {
            if (MyMask || !cbPrompt.Checked)
                return;

            if (My.MainForm != null)
            {
                // Matches come from the words recorded by kjAddr4_KeyDown rather than from
                // My.MainForm; no match hides the list.
                List<MELVOLIN.ZenvoTec.Utils.WordInfo> Words = m_MyDic.FindWords(kjAddr4.Text);

                //1.TempDic中无对应匹配值
                if (Words.Count == 0)
                {
                    HidePromptFrm();
                    return;
                }
                //2.TempDic中有1个或者1个以上的匹配值
                BindTextBox(kjAddr4, My.MainForm);

                List<string> strTemp = new List<string>();
                foreach (MELVOLIN.ZenvoTec.Utils.WordInfo wordItemi in Words)
                {
                    strTemp.Add(wordItemi.Word);
                }
                m_PromptFrm.SetWords(kjAddr4, strTemp.ToArray());
                if (m_PromptFrm.Visible)
                {
                    m_PromptFrm.Location =
                        new Point(m_StartX + MyInput.Location.X + 22 * kjAddr4.Text.Length + 30,
                                 m_StartY + MyInput.Location.Y - 70);

                    SetMeTop(m_PromptFrm);
                    kjAddr4.Focus();
                }
            }
        }

        private void SetMeTop(Control obj)
        {
            // Index 0 is the front of the z-order, so the list is only moved when it is not
            // already there.
            int iindex = MainPanle.Controls.GetChildIndex(obj);
            if (iindex == 0)
                return;
            MyMask = true;
            MainPanle.Controls.SetChildIndex(obj, 0);
            MyMask = false;
        }

        private String GetSearchKey()
        {
            String s1 = kjAddr1.Text, s2 = kjAddr2.Text, s3 = kjAddr3.Text;
            // Full-width question marks become '%', and the combined text counts as a key only if
            // it contains '%' (a typed '%' also counts); e.g. a '？' in kjAddr3 yields a key, while
            // three plain names yield "".
            String ss = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(new List<string>()
            { s1.Replace('？', '%')  ,
              s2.Replace('？', '%')  ,
              s3.Replace('？', '%')}); ;

            if (ss.Contains("%"))
                return ss;
            return "";
        }

        /// <summary>
        /// 绑定上下文提示信息输入框和提示框
        /// </summary>
        /// <param name="tbInp"></param>
        /// <param name="pnlMain"></param>
        public void BindTextBox(TextBox tbInp, Control pnlMain)
        {
            // Rebinding the same box is skipped, so the panel and offsets computed earlier stay in
            // use; a disposed list is replaced before binding.
            if (MyInput == tbInp) return;
            if (m_PromptFrm.IsDisposed)
                m_PromptFrm = new AddrListView();
            MyInput = tbInp;
            MainPanle = pnlMain;
            GetXY();
            m_PromptFrm.Parent = MainPanle;
        }

        private void GetXY()
        {
            // Sums the locations of MyInput's ancestors below MainPanle, since callers add
            // MyInput's own location; if the chain ends without reaching MainPanle, the partial
            // sums are kept.
            m_StartX = 0;
            m_StartY = 0;
            Control tmp = MyInput;
            while (tmp.Parent != MainPanle)
            {
                if (tmp.Parent == null)
                    return;
                m_StartX += tmp.Parent.Location.X;
                m_StartY += tmp.Parent.Location.Y;
                tmp = tmp.Parent;
            }
        }
        /// <summary>
        /// 详细地址输入完成后记录地址：如果输入的地址不足2位，或者输入？都不记录
        /// </summary>
        private void kjAddr4_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Words are recorded only while My.MainForm exists.
                if (My.MainForm != null)
                {
                    if (kjAddr4.Text.Length > 1 && !kjAddr4.Text.Contains("？"))
                    {
                        m_MyDic.AddWord(kjAddr4.Text);
                    }
                }
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private KanjiItem kjAddr1;
        private KanjiItem kjAddr2;
        private KanjiItem kjAddr3;
        private KanjiItem kjAddr4;
        private Label lblAddr;
        private Label label1;
        private Label label2;
        private CheckBox cbPrompt;
        private Label label3;
        private Label label4;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only kjAddr2 and kjAddr3 are wired to kjAddr_TextChanged; kjAddr4 gets its own
        /// TextChanged and KeyDown handlers, and kjAddr1 has none.
        /// </summary>
        private void InitializeComponent()
        {
            this.kjAddr1 = new KanjiItem();
            this.kjAddr2 = new KanjiItem();
            this.kjAddr3 = new KanjiItem();
            this.kjAddr4 = new KanjiItem();
            this.lblAddr = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbPrompt = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // kjAddr1
            // 
            this.kjAddr1.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjAddr1.IsEndPage = false;
            this.kjAddr1.ItemIndex = 0;
            this.kjAddr1.ItemText = "";
            this.kjAddr1.ItemType = "KanjiItem";
            this.kjAddr1.Location = new System.Drawing.Point(25, 62);
            this.kjAddr1.Margin = new System.Windows.Forms.Padding(9, 8, 9, 8);
            this.kjAddr1.MaxLength = 20;
            this.kjAddr1.Name = "kjAddr1";
            this.kjAddr1.Required = false;
            this.kjAddr1.Size = new System.Drawing.Size(167, 27);
            this.kjAddr1.TabIndex = 6;
            // 
            // kjAddr2
            // 
            this.kjAddr2.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjAddr2.IsEndPage = false;
            this.kjAddr2.ItemIndex = 1;
            this.kjAddr2.ItemText = "";
            this.kjAddr2.ItemType = "KanjiItem";
            this.kjAddr2.Location = new System.Drawing.Point(335, 62);
            this.kjAddr2.Margin = new System.Windows.Forms.Padding(9, 8, 9, 8);
            this.kjAddr2.MaxLength = 20;
            this.kjAddr2.Name = "kjAddr2";
            this.kjAddr2.Required = false;
            this.kjAddr2.Size = new System.Drawing.Size(164, 27);
            this.kjAddr2.TabIndex = 7;
            this.kjAddr2.TextChanged += new System.EventHandler(this.kjAddr_TextChanged);
            // 
            // kjAddr3
            // 
            this.kjAddr3.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjAddr3.IsEndPage = false;
            this.kjAddr3.ItemIndex = 2;
            this.kjAddr3.ItemText = "";
            this.kjAddr3.ItemType = "KanjiItem";
            this.kjAddr3.Location = new System.Drawing.Point(569, 63);
            this.kjAddr3.Margin = new System.Windows.Forms.Padding(9, 8, 9, 8);
            this.kjAddr3.MaxLength = 20;
            this.kjAddr3.Name = "kjAddr3";
            this.kjAddr3.Required = false;
            this.kjAddr3.Size = new System.Drawing.Size(150, 27);
            this.kjAddr3.TabIndex = 8;
            this.kjAddr3.TextChanged += new System.EventHandler(this.kjAddr_TextChanged);
            // 
            // kjAddr4
            // 
            this.kjAddr4.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjAddr4.IsEndPage = false;
            this.kjAddr4.ItemIndex = 3;
            this.kjAddr4.ItemText = "";
            this.kjAddr4.ItemType = "KanjiItem";
            this.kjAddr4.Location = new System.Drawing.Point(25, 106);
            this.kjAddr4.Margin = new System.Windows.Forms.Padding(9, 8, 9, 8);
            this.kjAddr4.MaxLength = 60;
            this.kjAddr4.Name = "kjAddr4";
            this.kjAddr4.Required = false;
            this.kjAddr4.Size = new System.Drawing.Size(816, 27);
            this.kjAddr4.TabIndex = 9;
            this.kjAddr4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.kjAddr4_KeyDown);
            this.kjAddr4.TextChanged += new System.EventHandler(this.kjAddr4_TextChanged);
            // 
            // lblAddr
            // 
            this.lblAddr.AutoSize = true;
            this.lblAddr.Font = new System.Drawing.Font("MS Mincho", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddr.Location = new System.Drawing.Point(210, 66);
            this.lblAddr.Margin = new System.Windows.Forms.Padding(9, 0, 9, 0);
            this.lblAddr.Name = "lblAddr";
            this.lblAddr.Size = new System.Drawing.Size(118, 24);
            this.lblAddr.TabIndex = 10;
            this.lblAddr.Text = "省/直辖市";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS Mincho", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(517, 66);
            this.label1.Margin = new System.Windows.Forms.Padding(9, 0, 9, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 24);
            this.label1.TabIndex = 11;
            this.label1.Text = "市";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS Mincho", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(737, 65);
            this.label2.Margin = new System.Windows.Forms.Padding(9, 0, 9, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 24);
            this.label2.TabIndex = 12;
            this.label2.Text = "区/县";
            // 
            // cbPrompt
            // 
            this.cbPrompt.AutoSize = true;
            this.cbPrompt.Checked = true;
            this.cbPrompt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbPrompt.Location = new System.Drawing.Point(741, 20);
            this.cbPrompt.Margin = new System.Windows.Forms.Padding(5);
            this.cbPrompt.Name = "cbPrompt";
            this.cbPrompt.Size = new System.Drawing.Size(124, 24);
            this.cbPrompt.TabIndex = 13;
            this.cbPrompt.TabStop = false;
            this.cbPrompt.Text = "启动自动提示";
            this.cbPrompt.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS Mincho", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(21, 141);
            this.label3.Margin = new System.Windows.Forms.Padding(9, 0, 9, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(526, 24);
            this.label3.TabIndex = 14;
            this.label3.Text = "市和区/县输入区录入？可获得标准市县信息提示";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("MS Mincho", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(21, 177);
            this.label4.Margin = new System.Windows.Forms.Padding(9, 0, 9, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(442, 24);
            this.label4.TabIndex = 15;
            this.label4.Text = "详细地址部分可提示以前录入完成的地址";
            // 
            // CnAddrInputView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbPrompt);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblAddr);
            this.Controls.Add(this.kjAddr1);
            this.Controls.Add(this.kjAddr2);
            this.Controls.Add(this.kjAddr3);
            this.Controls.Add(this.kjAddr4);
            this.Margin = new System.Windows.Forms.Padding(11, 8, 11, 8);
            this.Name = "CnAddrInputView";
            this.ReadOnly = false;
            this.Size = new System.Drawing.Size(921, 312);
            this.Load += new System.EventHandler(this.CnAddrInputView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
