/*
 * Places a clickable link label on the input board from a layout string. Clicking it asks the main
 * form for the help file of the item's FormID and opens that path with the shell when it is not
 * empty.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace Melvolin.DataInput.Client.FmtView
{
	public class HelpItem : FormItemBase
	{
		#region Fields
		private SolidBrush m_TitleBrush = new SolidBrush(Color.Blue);
		private Font m_TitleFont = FormItemBase.EntryFont;
		private LinkLabel m_MyItem;
		public string FormID = "";
		#endregion

		public HelpItem(LPItemInputView board)
		{
			m_Board = board;
		}

		#region ItemBase 成员
		public override bool AddItem(FormItem item, int row, int col)
		{
			return true;
		}

		public override bool ComputerSize()
		{
			return true;
		}

		public override void Paint(Graphics g)
		{
		}

		public override bool LoadLayout(string layout)
		{
			try
			{
				// The fields are X with a two-character prefix, then Y, link text and FormID:
				// "m:100,150,Help,A1" gives X 100 and Y 150 plus START_Y. Any parse error returns
				// false.
				string[] str1 = layout.Split(',');
				X = Convert.ToInt32(str1[0].Substring(2));	//m:100
				Y = Convert.ToInt32(str1[1]) + START_Y;	//m:150
				FormID = str1[3];
				m_MyItem = new LinkLabel();
				m_MyItem.Location = new Point(X, Y);
				m_MyItem.Text = str1[2];
				m_MyItem.Click += new EventHandler(this.MyItem_Click);
				m_Board.Controls.Add(m_MyItem);

				return ComputerSize();	// 计算尺寸
			}
			catch
			{
				return false;
			}
		}
		#endregion

		private void MyItem_Click(object sender, EventArgs e)
		{
			if (My.MainForm != null)
			{
				string strTemp = My.MainForm.GetLPHelpFile(FormID);
				if (strTemp != "")
				{
					Process.Start(strTemp);
				}
			}
		}
	}
}
