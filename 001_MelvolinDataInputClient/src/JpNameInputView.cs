/*
 * Drives a Japanese name entry view with two kanji boxes and their paired kana boxes. Typing more
 * than one character into a kanji box, while the prompt checkbox is ticked, queries the main form
 * for matching surnames or given names and shows them in a floating list. That list is parented to
 * the main form and placed beside the box. A pick from the list comes back through SelInfo, which
 * fills the kanji box and its kana partner. The MyMask flag is shared by all these paths: while it
 * is set, text changes made by code trigger no lookup and do not hide the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public partial class JpNameInputView : InputViewBase, IPromptInput
    {
        /// <summary>
        /// The floating list of name suggestions; it starts hidden and is recreated in BindTextBox
        /// if it has been disposed.
        /// </summary>
        private AddrListView m_PromptFrm = new AddrListView();
        /// <summary>
        /// Set around text changes made by code so that the TextChanged handlers and HidePromptFrm
        /// do nothing.
        /// </summary>
        private bool MyMask = false;
        /// <summary>
        /// The kanji box the list is currently bound to; SelInfo writes the chosen kanji into it.
        /// </summary>
        private TextBox MyInput;
        private Control MainPanle;

        public JpNameInputView()
        {
            InitializeComponent();

            // Detaches the base class's size handler, so this view keeps its designer layout.
            this.SizeChanged -= new EventHandler(InputView_SizeChanged);

            Dictionary<string, string> Properties = new Dictionary<string, string>();
            Properties.Add("ValidChars", "[M]");
            Properties.Add("MaxLength", "40");
            // The same dictionary is then changed and reused: kjName1 gets MaxLength 40, while
            // kjName2 gets the same character set with MaxLength 20.
            kjName1.SetProperties(Properties);
            Properties["MaxLength"] = "20";
            kjName2.SetProperties(Properties);

            Properties.Clear();
            Properties.Add("ValidChars", "[K][?][-][(,)]");
            knName2.SetProperties(Properties);
            knName1.SetProperties(Properties);

            kjName1.MyKeyCtrl.KanjiValid = true;
            kjName2.MyKeyCtrl.KanjiValid = true;

            m_PromptFrm.AddrView = this;
            // hide it
            m_PromptFrm.Visible = false;
        }

        /// <summary>
        /// Passes the properties to the base first; "KNValidC", if present, replaces the character
        /// set of both kana boxes. Any of the five prompt keys that is missing blanks its label.
        /// </summary>
        public override void SetProperties(Dictionary<string, string> properties)
        {
            base.SetProperties(properties);
            if (properties.ContainsKey("KNValidC"))
            {
                Dictionary<string, string> Properties = new Dictionary<string, string>();
                Properties.Add("ValidChars", properties["KNValidC"]);
                knName1.SetProperties(Properties);
                knName2.SetProperties(Properties);
            }
            SetPrompt(properties, lblPrompt1, "Prompt1");
            SetPrompt(properties, lblPrompt2, "Prompt2");
            SetPrompt(properties, lblPrompt3, "Prompt3");
            SetPrompt(properties, lblPrompt4, "Prompt4");
            SetPrompt(properties, lblPrompt5, "Prompt5");
        }

        private void SetPrompt(Dictionary<string, string> properties, Label lblPrompt, string propName)
        {
            if (properties.ContainsKey(propName))
            {
                lblPrompt.Text = properties[propName];
            }
            else
            {
                lblPrompt.Text = "";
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
                // Stops the assignment from starting a name lookup through TextChanged.
                MyMask = true;
                base.Text = value;
                MyMask = false;
            }
        }

        private void JpNameInputView_Load(object sender, EventArgs e)
        {
        }

        #region IPromptInput Members

        public string SelInfo
        {
            set
            {
                MyMask = true;
                // The value is "kanji--reading": for "山田--ヤマダ", Pos is 2, so the kanji box gets
                // "山田" and the kana partner gets ToKana("ヤマダ").
                int Pos = value.IndexOf("--");
                TextBox tbKanjiName;

                // For work names starting with "C" or "QC", a pick changes nothing.
                if (My.MainForm.WorkName.StartsWith("C") || My.MainForm.WorkName.StartsWith("QC"))
                {
                    MyMask = false;
                    return;
                }

                if (MyInput.Name == "kjName1")
                {
                    tbKanjiName = knName1;
                }
                else
                {
                    tbKanjiName = knName2;
                }
                MyInput.Text = value.Substring(0, Pos);
                tbKanjiName.Text = ItemsStrUtil.ToKana(value.Substring(Pos + 2));
                // Focus moves to the kana box with the caret at the start, ready for the reading
                // to be checked.
                tbKanjiName.Focus();
                tbKanjiName.SelectionStart = 0;
                MyMask = false;
            }
        }
        #endregion


        protected override void InputView_OnKeyDown(object sender, KeyEventArgs e)
        {
            EndHint();
            // kjName1 or kjName2
            if (sender == kjName1 || sender == kjName2)
            {
                // Down in a kanji box while the list is shown moves into the list instead of to
                // the next field.
                if (m_PromptFrm.Visible && e.KeyCode == Keys.Down)
                {
                    m_PromptFrm.Focus();
                    e.Handled = true;
                    return;
                }
            }

            // Outside handlers get the key first; only if they leave it unhandled do Up and Down
            // move to the previous or next control, wrapping at the ends.
            this.RaiseOnKeyDownEvent(sender, e);
            if (e.Handled)
            {
                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                this.SelectNextControl(sender as Control, false, false, false, true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                this.SelectNextControl(sender as Control, true, false, false, true);
                e.Handled = true;
            }
        }
        protected override void InputView_OnEnterEvent(object sender, EventArgs e)
        {
            base.InputView_OnEnterEvent(sender, e);
            HidePromptFrm();
            (sender as AbstractItemView).MyKeyCtrl.KanjiValid = false;
        }

        private void HidePromptFrm()
        {
            // Keeps the list open while code is changing text or z-order, and while the user is
            // inside the list.
            if (MyMask)
            {
                return;
            }
            if (m_PromptFrm.Focused)
            {
                return;
            }
            if (m_PromptFrm.Visible)
            {
                m_PromptFrm.Hide();
            }
        }
        private void kjName1_TextChanged(object sender, EventArgs e)
        {
            if (!cbPrompt.Checked || MyMask)
            {
                return;
            }
            GetNamePrompt("XING", kjName1);
        }

        private void kjName2_TextChanged(object sender, EventArgs e)
        {
            if (!cbPrompt.Checked || MyMask)
            {
                return;
            }
            GetNamePrompt("MING", kjName2);
        }
        private void GetNamePrompt(string searchKey, TextBox tbName)
        {
            string sKey;

            // Single characters give no lookup and hide the list.
            if (tbName.Text.Length > 1)
            {
                if (My.MainForm != null)
                {
                    BindTextBox(tbName, My.MainForm);
                    // 将“？”替换成“%”和 模糊查询
                    sKey = tbName.Text.Replace('？', '%');
                    // The full-width "？" acts as a wildcard and a trailing "%" is always added:
                    // "山？田" becomes "山%田%", and "山田" becomes "山田%".
                    if (!sKey.EndsWith("%"))
                    {
                        sKey += "%";
                    }

                    m_PromptFrm.SetWords(tbName,
                        My.MainForm.GetPromptsInfo(searchKey, sKey));
                    if (m_PromptFrm.Visible)
                    {
                        // By this point BindTextBox has made MyInput the same box as tbName. The
                        // list sits 10 pixels right of the box and 50 above it, shifted by the
                        // offset GetXY found inside the main form.
                        m_PromptFrm.Location
                            = new Point(m_StartX + tbName.Location.X + tbName.Width + 10,
                            m_StartY + MyInput.Location.Y - 50);
                        SetMeTop(m_PromptFrm);
                        // Focus goes back to the box so typing can continue after the list
                        // appears.
                        tbName.Focus();
                    }
                }
            }
            else
            {
                if (m_PromptFrm.Visible)
                {
                    m_PromptFrm.Hide();
                }
            }
        }

        private int m_StartX = 0;
        private int m_StartY = 0;

        public void BindTextBox(TextBox tbInp, Control pnlMain)
        {
            // Offsets and parent are only worked out again when the user switches to the other
            // kanji box.
            if (this.MyInput == tbInp)
            {
                return;
            }
            if (this.m_PromptFrm.IsDisposed)
            {
                this.m_PromptFrm = new AddrListView();
            }
            MyInput = tbInp;
            MainPanle = pnlMain;
            GetXY();
            this.m_PromptFrm.Parent = this.MainPanle;
        }

        /// <summary>
        /// Adds up the locations of every ancestor of MyInput below MainPanle. If the box sits in
        /// this view and the view is at (10, 20) on the main form, the offset is (10, 20). If
        /// MainPanle is never reached, it stops with a partial sum.
        /// </summary>
        private void GetXY()
        {
            Control ctl = MyInput;
            m_StartX = 0;
            m_StartY = 0;
            while (ctl.Parent != MainPanle)
            {
                if (ctl.Parent == null)
                {
                    return;
                }
                else
                {
                    m_StartX += ctl.Parent.Location.X;
                    m_StartY += ctl.Parent.Location.Y;
                    ctl = ctl.Parent;
                }
            }
        }

        private void SetMeTop(Control obj)
        {
            // Child index 0 is the top of the z-order, so the list is drawn above its siblings.
            int i = MainPanle.Controls.GetChildIndex(obj);
            if (i == 0)
            {
                return;
            }
            MyMask = true;
            MainPanle.Controls.SetChildIndex(obj, 0);
            MyMask = false;
        }
    }
}
