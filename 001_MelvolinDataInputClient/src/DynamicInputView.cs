/*
 * Builds the input form from a LayoutInfo. Each InputInfo becomes a text prompt, an image prompt
 * or an input item control, depending on CtrlDef. Every position is moved down 52 pixels for the
 * top panel, and the view is sized to the farthest right and bottom edge reached. Web mode, when
 * My.MainForm is null, starts from a smaller height and skips labels named with "$". Desktop mode
 * hides labels whose ShowCmd prefixes do not match WorkName.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// 模板显示画面类
	/// </summary>
	public class DynamicInputView : Melvolin.DataInput.Client.InputViewBase
	{
		/// <summary>
		/// Subscribers supply images by ID. When there is no subscriber, or the result is null, a 1
		/// by 1 empty prompt is placed instead.
		/// </summary>
		public delegate Image GetImage(string imageID);
		public event GetImage GetImageEvent;

		private LayoutInfo mLayoutInfo = null;

		/// <summary>
		/// 根据Template制作控件
		/// </summary>
		public void SetLayoutInfo(LayoutInfo layoutInfo)
		{
			mLayoutInfo = layoutInfo;
			#region
			IItemView item = null;
			Control con;
			// The form starts from at least 50 by 50 before the controls enlarge it.
			int iMaxH = 50;
			int iMaxW = 50;
			int itabIndex = 0;
			string lblText = "";

			int iTopOffset = 52;  // 算上用来显示其它信息的panel的高度

			int controlWidth = 0;
			int controlHeight = 0;

			// This Graphics object is used only to measure label text and is disposed after the
			// loop.
			Graphics g = this.CreateGraphics();
			Font fnt = this.Font;
			int fontSize = 16;
			Color foreColor = Color.Black;
			Image pic = null;

			// for web
			if (My.MainForm == null)
			{
				iMaxH = 25;
			}

			foreach (InputInfo info in layoutInfo.InputInfos)
			{
				if (info.CtrlDef.Trim().Equals("Label"))
				{
					// 横幅补正文字列
					if (My.MainForm == null)
					{
                        if (info.Properties.ContainsKey("Name") && info.Properties["Name"].StartsWith("$"))
                        {
							continue;
						}
					}

					if (My.MainForm != null)
					{
						//生成标签之后，检查 ShowCmd 是否被定义，如果有被定义，则使用之以进行判断，以检测是否显示该Label.
						if (info.Properties.ContainsKey("ShowCmd"))
						{
							// ShowCmd is a comma list. The label is shown when any entry is empty
							// or is a prefix of WorkName, so "A,B" shows for WorkName "B01".
							string[] sCmdList = info.Properties["ShowCmd"].Split(',');
							bool blnFlg = false;
							foreach (string sCmd in sCmdList)
							{
								if (sCmd == "" || My.MainForm.WorkName.StartsWith(sCmd))
								{
									blnFlg = true;
									break;
								}
							}
							if (!blnFlg)
							{
								continue;
							}
						}
					}

					con = null;
					pic = null;
					// Labels with empty text are not placed and do not affect the size.
					lblText = info.Properties["Text"];
					if (lblText == "")
					{
						continue;
					}

					// "$J$" separates two texts. For "Name$J$名前", Japanese shows "名前" and any
					// other language shows "Name".
					if (lblText.IndexOf("$J$") >= 0)
					{
						if (My.Language == LanguageType.Jp)
						{
							lblText = lblText.Substring(lblText.IndexOf("$J$") + 3);
						}
						else
						{
							lblText = lblText.Substring(0, lblText.IndexOf("$J$"));
						}
					}

					//字体,颜色
					fontSize = 16;
					foreColor = Color.Black;
					if (info.Properties.ContainsKey("FontSize"))
					{
						// FontSize and ForeColor reset to 16 and black for each label. ForeColor
						// is read as "r,g,b".
						fontSize = Convert.ToInt32(info.Properties["FontSize"]);
					}
					if (info.Properties.ContainsKey("ForeColor"))
					{
						string[] colors = info.Properties["ForeColor"].Split(',');
						foreColor = Color.FromArgb(
							Convert.ToInt32(colors[0]),
							Convert.ToInt32(colors[1]),
							Convert.ToInt32(colors[2]));

					}
					Font fn = fnt;
					// A new font is created only when the requested size differs from the view's
					// font.
					if (fnt.Size != fontSize)
					{
						fn = new Font(this.Font.Name, (float)fontSize);
					}
					Size si = Size.Truncate(g.MeasureString(lblText, fn));
					// Measured text width gets 10 pixels of padding.
					controlWidth = si.Width + 10;
					controlHeight = si.Height;
				}
				else if (info.CtrlDef.Trim().Equals("Image"))
				{
					con = null;
					pic = null;
					string imgID = "";
					if (info.Properties.ContainsKey("ImageID"))
					{
						imgID = info.Properties["ImageID"];
					}

					if (GetImageEvent != null)
					{
						pic = GetImageEvent(imgID);
					}
					if (pic == null)
					{
						controlWidth = 1;
						controlHeight = 1;
						lblText = "";
					}
					else
					{
						controlWidth = pic.Width;
						controlHeight = pic.Height;
					}

				}
				else 
				{
					// An unknown CtrlDef is skipped.
					switch (info.CtrlDef.Trim())
					{
						case "Kana":
							item = new KanaItem();
							break;
						case "Kanji":
							item = new KanjiItem();
							break;
						case "MLStr":
							item = new MultiLineItem();
							break;
						case "Num":
							item = new NumberItem();
							break;
						case "English":
							item = new EnglishItem();
							break;
						default:
							continue;
                    }
					// Width comes from the layout. Height comes from the control after
					// SetProperties is applied.
					con = item as Control;
					con.Width = info.Width;
					item.SetProperties(info.Properties);
					// ItemIndex counts only created items in layout order, while TabIndex is taken
					// from the layout.
					item.ItemIndex = itabIndex;
					controlWidth = con.Width;
					controlHeight = con.Height;
					itabIndex++;
				}

				// Labels and images are drawn through AddPrompt rather than added as controls.
				if (con == null)
				{
					AddPrompt(info.X, info.Y + iTopOffset, lblText,fontSize,foreColor,pic);
				}
				else
				{
					this.Controls.Add(con);
					con.Location = new Point(info.X, info.Y + iTopOffset);

					// 设置Tab顺序.
					con.TabIndex = info.TabIndex;
				}

				// Extents use the unshifted Y, and the offset is added once at the end. Y 100 with
				// height 30 gives an iMaxH of 130 and a view height of 202.
				if (info.X + controlWidth > iMaxW)
					iMaxW = info.X + controlWidth;

				if (info.Y + controlHeight > iMaxH)
					iMaxH = info.Y + controlHeight;
			}

			this.Size = new Size(iMaxW + 4, iMaxH + 20 + iTopOffset);
			g.Dispose();
			#endregion
		}

		/// <summary>
		/// Orders item views by their TabIndex, in the shape List.Sort accepts as a Comparison.
		/// </summary>
		private static int CompareDinosByTabIndex(IItemView x, IItemView y)
		{
			return ((x as Control).TabIndex).CompareTo((y as Control).TabIndex);
		}

		#region
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DynamicInputView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "DynamicInputView";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
