/*
 * A dialog for editing one block of text. Before showing it, the caller sets the starting text
 * with SetQuesInfo and a language setting through Ime. On load, the form picks the text box font
 * and fills in the text, and afterwards GetQuesInfo reads back the edited text. F5 closes the
 * dialog with OK and Escape closes it with Cancel.
 */
namespace Melvolin.DataInput.Client
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class QuestionForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox tbQues;
		private System.ComponentModel.IContainer components;
		private string m_Ime = "JP";
		private string m_Info = "";

		public QuestionForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// KeyPreview lets this handler see keys before the text box does. With ControlBox off,
		/// these two keys are the only ways of closing that the code shows.
		/// </summary>
		private void Question_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.F5) 
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			} 
			else if(e.KeyCode == System.Windows.Forms.Keys.Escape) 
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		public void SetQuesInfo(string ques)
		{
			m_Info = ques;
		}

		public string GetQuesInfo()
		{
			return this.tbQues.Text;
		}

		public string Ime
		{
			set
			{
				m_Ime = value;
			}
		}

		/// <summary>
		/// This runs when the form is first shown, so SetQuesInfo and Ime must be called before it.
		/// Any Ime value other than "JP" keeps the designer title.
		/// </summary>
		private void QuestionForm_Load(object sender, System.EventArgs e)
		{
			if(m_Ime == "JP") 
			{
				this.Text = "追加入力画面（Ｆ５で保存\u3000ＥＳＣで取消し）";
				this.tbQues.Font = new Font("MS Gothic", 15F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
			}
			else
			{
				this.tbQues.Font = new Font("宋体", 15F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(134)));
			}

			this.tbQues.Text = m_Info;
		}

		/// <summary>
		/// Replaces Enter with the null character so that it is not typed into the multiline box as
		/// a line break.
		/// </summary>
		private void tbQues_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r') 
			{
				e.KeyChar = (char) 0;
			}
		}

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionForm));
			this.tbQues = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// tbQues
			// 
			this.tbQues.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbQues.Font = new System.Drawing.Font("MS Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.tbQues.Location = new System.Drawing.Point(0, 0);
			this.tbQues.Multiline = true;
			this.tbQues.Name = "tbQues";
			this.tbQues.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbQues.ShortcutsEnabled = false;
			this.tbQues.Size = new System.Drawing.Size(594, 443);
			this.tbQues.TabIndex = 0;
			this.tbQues.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbQues_KeyPress);
			// 
			// QuestionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(594, 443);
			this.ControlBox = false;
			this.Controls.Add(this.tbQues);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuestionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "付签录入(F5保存，Esc取消)";
			this.Load += new System.EventHandler(this.QuestionForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Question_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
