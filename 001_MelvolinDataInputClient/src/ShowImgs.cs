/*
 * Shows a list of cut images in one of three ways: a grid split into ImgPage pages by DoLayout,
 * one scrolling view for the "LPD" layout, or, when My.EnableImgCtrl is set, a side panel whose
 * mode combo picks the cut image or the raw scan with the item's rectangle. ShowImg is the main
 * entry and routes to ShowCImg when the image control is enabled. Raw scans and templates come
 * from the image database and are kept in m_ImgBuf by batch and file ID, so asking again for the
 * same scan only moves the rectangle. SetImgs must come before InitPage or ShowImg, which return
 * early while m_imgs is null or empty.
 */
using System;


using System.Drawing;

using System.Windows.Forms;

using System.Collections.Generic;

using MELVOLIN.ZenvoTec.Utils;



namespace Melvolin.DataInput.Client

{
	public partial class ShowImgs : UserControl

	{

		public ShowImgs()

		{

			InitializeComponent();



			// Erasing and painting both happen in WM_PAINT, which cuts flicker when Panel2 redraws
			// its prompt text.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

		}

		/// <summary>
		/// Returns the same UCAnsPic instance that every page receives in CreatePage.
		/// </summary>
		public UCAnsPic AnsPic 
		{
			get
			{
				return this.m_pbAnsImg;
			}
		}



		/// <summary>
		/// Filled in image order by DoLayout and cleared on each resize before the layout is
		/// rebuilt.
		/// </summary>
		List<ImgPage> m_Pages = new List<ImgPage>();

		/// <summary>
		/// The same list is handed to every ImgPage built here.
		/// </summary>
		List<ShowImgArea.ImageBoard> m_PBS = new List<ShowImgArea.ImageBoard>();

		/// <summary>
		/// Position in m_imgs of the last shown image, -1 before any; RestoreView, resizing and
		/// mode changes use it to show that image again.
		/// </summary>
		int m_curShowId = -1;



		CollectionBase<ImageInfo> m_imgs;

		ImgPage m_curPage;



		/// <summary>
		/// DoLayout builds pages from this config, and painting reads IsPromptValue and FontSize
		/// from it.
		/// </summary>
		ShowImgConfig m_ShowImgSet = new ShowImgConfig();



		ImageControl m_Mode1View = new ImageControl();

		RawImageForm m_Mode2View = new RawImageForm();

		ImageBuf m_ImgBuf = new ImageBuf();

		UCAnsPic m_pbAnsImg = new UCAnsPic();

		public string ShowImgSet

		{

			// Pages read this config only when DoLayout runs, so set it before the layout is
			// built.
			set { m_ShowImgSet.SetConfig(value); }

		}



		public void SetImgs(CollectionBase<ImageInfo> imgs)

		{

			// Only stores the reference; pages already built stay until the next resize.
			m_imgs = imgs;

		}



		/// <summary>
		/// A form must have TopLevel set to false before it can be added as a child control of
		/// Panel2.
		/// </summary>
		public void ShowRawImg(RawImageForm frm)

		{

			ShowingRawImg = true;

			frm.TopLevel = false;

			frm.Dock = System.Windows.Forms.DockStyle.Fill;



			scMain.Panel2.Controls.Clear();

			frm.Visible = true;

			scMain.Panel2.Controls.Add(frm);

			frm.ShowImgFile();

		}



		public void RestoreView()

		{

			scMain.Panel2.Controls.Clear();

			if (m_curPage != null)

			{

				m_curPage.CreatePage(scMain.Panel2, false, m_pbAnsImg);

			}

			// 切分图模式 (ShowMode1) puts its view back only while the raw image still counts as shown.
			ShowImg(m_curShowId, false);

			ShowingRawImg = false;

		}



		/// <summary>
		/// Created on the first ShowCImg call that opens the side panel; GetRawImg, GetTemplate and
		/// the tree checkbox all query it.
		/// </summary>
		MELVOLIN.ZenvoTec.Utils.DBAccess ImgDB = null;



		/// <summary>
		/// The first call, or any negative id, opens the side panel and selects mode 1; setting
		/// SelectedIndex fires cbMode_SelectedIndexChanged, which calls back here when m_curShowId
		/// is set and now passes the collapsed check. A negative id only opens the panel.
		/// </summary>
		public void ShowCImg(int id)

		{

			if (scMain.Panel1Collapsed || id < 0)

			{

				scMain.Panel1Collapsed = false;

				scMain.SplitterDistance = 200;

				cbMode.SelectedIndex = 1;

				if (ImgDB == null)

				{

					ImgDB = new MELVOLIN.ZenvoTec.Utils.DBAccess(DBUtils.GetImgDBConnStr(My.DB, My.ProjectID.ToString()));

				}

				if (id < 0)

				{

					return;

				}

			}

			m_curShowId = id;



			if (cbMode.SelectedIndex == 0)

			{

				ShowMode1(id);

			}

			else if (cbMode.SelectedIndex == 1)

			{

				ShowMode2(id);

			}

			else if (cbMode.SelectedIndex == 2)

			{

				ShowMode3(id);

			}

			else if (cbMode.SelectedIndex == 3)

			{

				ShowMode4(id);

			}



			if (cbShowTree.Checked)

			{

				SetPos();

			}

		}



		private void ShowMode1(int id)

		{

			if (ShowingRawImg)

			{

				scMain.Panel2.Controls.Clear();

				scMain.Panel2.Controls.Add(m_Mode1View);

				ShowingRawImg = false;

			}

			m_Mode1View.Image = m_imgs[id].Image;



			// Fields 2, 3 and 4 of the underscore-split file name hold batch, file and sequence;
			// for "a_b_12_7_3" the batch is 12 and the file is 7.
			string[] ns = m_imgs[id].FileName.Split('_');

			m_CurBID = Convert.ToInt32(ns[2]);

			m_CurFID = Convert.ToInt32(ns[3]);

		}



		private void ShowMode2(int id)

		{

			if (!scMain.Panel2.Controls.Contains(m_Mode2View))

			{

				scMain.Panel2.Controls.Clear();

				scMain.Panel2.Controls.Add(m_Mode2View);

				// Added again, the view loads MyImage (null) under Mono; ShowRawImg only moves the
				// frame while the page's batch and file are unchanged, so the buffered scan goes back.
				m_Mode2View.ShowImage(m_ImgBuf.CurImg, Rectangle.Empty);

			}



			string[] ns = m_imgs[id].FileName.Split('_');

			m_CurBID = Convert.ToInt32(ns[2]);

			m_CurFID = Convert.ToInt32(ns[3]);



			ShowRawImg(Convert.ToInt32(ns[4]));

		}



		/// <summary>
		/// Looks in three places in turn: the scan already on screen (only the rectangle moves),
		/// the buffer (SetCurImg), then the database. A seq of 0 leaves the rectangle empty.
		/// </summary>
		private void ShowRawImg(int seq)

		{

			Rectangle rect = Rectangle.Empty;



			if (m_CurBID == m_ImgBuf.BID && m_CurFID == m_ImgBuf.FID)

			{

				if (seq > 0)

					rect = m_ImgBuf.CurTemp.getRealRect(seq);



				m_Mode2View.ShowRect(rect);



				return;

			}



			if (m_ImgBuf.SetCurImg(m_CurBID, m_CurFID))

			{

				if (seq > 0)

					rect = m_ImgBuf.CurTemp.getRealRect(seq);



				m_Mode2View.ShowImage(m_ImgBuf.CurImg, rect);



				return;

			}



			// On failure a message is shown and the view keeps its previous image.
			Image img = GetRawImg(My.ProjectID, m_CurBID, m_CurFID);

			if (img == null)

			{

				System.Windows.Forms.MessageBox.Show("取得原图失败！", "错误信息", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

				return;

			}



			ImageTemp it = GetTemplate(My.ProjectID, m_CurBID, m_CurFID);

			if (it == null)

			{

				System.Windows.Forms.MessageBox.Show("取得模板失败！", "错误信息", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

				return;

			}



			// Buffering the scan lets the next request for this batch and file skip the database.
			m_ImgBuf.Add(m_CurBID, m_CurFID, img, it);



			if (seq > 0)

				rect = it.getRealRect(seq);



			m_Mode2View.ShowImage(img, rect);

		}



		/// <summary>

		/// 此函数用来在树状图中定位指针选择其单元

		/// </summary>

		private void SetPos()

		{

			// Only the batch node whose text matches m_CurBID is expanded; nothing is selected
			// when no file node matches.
			foreach (TreeNode tn in tvBatch.Nodes)

			{

				if (tn.Text == m_CurBID.ToString())

				{

					foreach (TreeNode tn1 in tn.Nodes)

					{

						if (tn1.Text == m_CurFID.ToString())

						{

							tn.ExpandAll();

							tvBatch.SelectedNode = tn1;

							return;

						}

					}

				}

			}

		}



		/// <summary>
		/// Returns null when no row exists or the bytes fail to decode. The MemoryStream stays
		/// open, since an Image made by FromStream needs its stream for its whole lifetime.
		/// </summary>
		private Image GetRawImg(int pid, int bid, int fid)

		{

			System.Data.DataTable myTable = new System.Data.DataTable();



			ImgDB.getDataFromDb("Select IMG From ORGIMG_" + pid

				+ " Where BATCH_ID=" + bid + " And FILE_ID=" + fid, myTable);



			if (myTable.Rows.Count == 0)

			{

				return null;

			}



			try

			{

				System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])myTable.Rows[0][0]);

				Image tempImage = Image.FromStream(ms);



				return tempImage;

			}

			catch

			{

				return null;

			}

		}



		/// <summary>
		/// The TEMP_INFO bytes are decoded as UTF-8 XML; a negative LoadFromXml result yields null.
		/// </summary>
		private ImageTemp GetTemplate(int pid, int bid, int fid)

		{

			System.Data.DataTable myTable = new System.Data.DataTable();



			ImgDB.getDataFromDb("Select TEMP_INFO From TEMPLATE_" + pid

				+ " Where BATCH_ID=" + bid + " And FILE_ID=" + fid, myTable);



			if (myTable.Rows.Count == 0)

			{

				return null;

			}



			ImageTemp it = new ImageTemp();

			if (it.LoadFromXml(System.Text.Encoding.UTF8.GetString((byte[])myTable.Rows[0][0])) < 0)

			{

				return null;

			}



			return it;

		}



		private void ShowMode3(int id)

		{



		}

		private void ShowMode4(int id)

		{



		}



		/// <summary>
		/// Pages are built only while m_Pages is empty; if none result and the main form's alert is
		/// visible, the alert is placed in the panel.
		/// </summary>
		public void InitPage(string layout)

		{

			if (My.EnableImgCtrl) return;



			if (m_imgs == null || m_imgs.Count == 0)

				return;



			ShowScrollImg = false;



			if (layout == "LPD")

			{

				ShowScrollImg = true;

				scMain.Panel2.Controls.Clear();

				scMain.Panel2.Controls.Add(m_Mode1View);

				m_Mode1View.Dock = System.Windows.Forms.DockStyle.Fill;

				return;

			}



			if (m_Pages.Count == 0)

			{

				DoLayout();

				if (m_Pages.Count == 0 && My.MainForm.llAlert.Visible)

				{

					scMain.Panel2.Controls.Add(My.MainForm.llAlert);

				}

			}

		}



		public bool ShowingRawImg = false;



		public bool ShowScrollImg = false;

		/// <summary>
		/// mustReset places the page again even when the current page already holds the image.
		/// InPage returns 0 when the page contains the image ID.
		/// </summary>
		public void ShowImg(int id, bool mustReset)

		{

			if (My.EnableImgCtrl)

			{

				ShowCImg(id);

				return;

			}



			if (m_imgs == null || m_imgs.Count == 0)

				return;


			if (ShowingRawImg)

			{

				ShowingRawImg = false;

			}



			m_curShowId = id;
			// 页按图像的 ID(数据文件中的位置)比较，id 是图像列表中的位置
			int imgId = id >= 0 && id < m_imgs.Count ? m_imgs[id].ID : id;



			if (ShowScrollImg)

			{

				// Ids out of range leave the scroll view unchanged.
				if (id >= 0 && id < m_imgs.Count)

					m_Mode1View.Image = m_imgs[id].Image;

			}

			else if (m_curPage == null || mustReset || m_curPage.InPage(imgId) != 0)

			{

				for (int i = 0; i < m_Pages.Count; i++)

				{

					if (m_Pages[i].InPage(imgId) == 0)

					{

						m_curPage = m_Pages[i];

						m_curPage.CreatePage(scMain.Panel2, false, m_pbAnsImg);

						m_curPage.ShowMainImg(imgId);



						if (m_ShowImgSet.IsPromptValue)

						{

							this.scMain.Panel2.Invalidate();

						}

						return;

					}

				}

			}

			// Also reached when no page contains imgId, so the previous page stays on screen.
			if (m_curPage != null)

			{

				m_curPage.ShowMainImg(imgId);

			}

		}



		/// <summary>
		/// Every page is discarded and rebuilt for the new panel size, then the current image and
		/// the selected item area are shown again.
		/// </summary>
		private void ShowImgs_SizeChanged(object sender, EventArgs e)

		{

			if (m_imgs == null)

				return;



			m_Pages.Clear();

			DoLayout();

			ShowImg(m_curShowId, true);

			if (My.MainForm != null)

			{

				My.MainForm.ShowCurPage(true);

			}

			if (My.CurItemIdx != 0 && My.CurPictureBox != null)

			{

				My.CurPictureBox.SetSelectArea(My.CurItemIdx);

			}

		}



		/// <summary>
		/// Images fill the current page until AddToPage returns false; that page is then closed and
		/// the image starts a new one. Entries without an image are skipped when IsWav is set;
		/// otherwise layout stops there, keeping only the pages built so far.
		/// </summary>
		private void DoLayout()

		{

			ImgPage aPage = new ImgPage(scMain.Panel2.Width, scMain.Panel2.Height, m_ShowImgSet, m_PBS);



			for (int i = 0; i < m_imgs.Count; i++)

			{

				ImageInfo ii = m_imgs[i];



				if (ii.Image == null)

				{

					if (!ii.IsWav)

					{

						if (aPage.ImgCnt > 0)

						{

							aPage.AdjustPos();

							aPage.CreatePage(null, true, m_pbAnsImg);

							m_Pages.Add(aPage);

						}

						return;

					}

				}

				else if (!aPage.AddToPage(ii))

				{

					aPage.AdjustPos();

					aPage.CreatePage(null, true, m_pbAnsImg);

					m_Pages.Add(aPage);

					aPage = new ImgPage(scMain.Panel2.Width, scMain.Panel2.Height, m_ShowImgSet, m_PBS);

					aPage.AddToPage(ii);

				}

			}



			if (aPage.ImgCnt > 0)

			{

				aPage.AdjustPos();

				aPage.CreatePage(null, true, m_pbAnsImg);

				m_Pages.Add(aPage);

			}

		}







		/// <summary>
		/// Swaps the view in Panel2, then shows the current image again in the new mode.
		/// </summary>
		private void cbMode_SelectedIndexChanged(object sender, EventArgs e)

		{

			if (cbMode.SelectedIndex < 0) return;



			scMain.Panel2.Controls.Clear();



			if (cbMode.SelectedIndex == 0)

			{

				m_Mode1View.Visible = true;

				m_Mode1View.Dock = System.Windows.Forms.DockStyle.Fill;

				scMain.Panel2.Controls.Add(m_Mode1View);

			}

			else if (cbMode.SelectedIndex == 1)

			{

				m_Mode2View.TopLevel = false;

				m_Mode2View.Dock = System.Windows.Forms.DockStyle.Fill;

				m_Mode2View.Visible = true;



				scMain.Panel2.Controls.Add(m_Mode2View);

				// As in ShowMode2: the view added again loads MyImage (null) under Mono.
				m_Mode2View.ShowImage(m_ImgBuf.CurImg, Rectangle.Empty);

			}



			if (m_curShowId >= 0)

			{

				ShowCImg(m_curShowId);

			}

		}



		private void scMain_Resize(object sender, EventArgs e)

		{

			// The side panel keeps a fixed width of 200 while it is shown.
			if (!scMain.Panel1Collapsed)

			{

				scMain.SplitterDistance = 200;

			}

		}



		private void cbShowTree_CheckedChanged(object sender, EventArgs e)

		{

			if (cbShowTree.Checked)

			{

				System.Data.DataTable myTable = new System.Data.DataTable();



				// Rows sorted by batch then file give one batch node per run of equal BATCH_ID,
				// with its files as children.
				ImgDB.getDataFromDb("Select BATCH_ID, FILE_ID From ORGIMG_" + My.ProjectID + " Order By BATCH_ID, FILE_ID", myTable);

				int nBID = 0;

				TreeNode tn = null;

				foreach (System.Data.DataRow dr in myTable.Rows)

				{

					int cBID = Convert.ToInt32(dr[0]);

					TreeNode tnTemp = new TreeNode();

					if (cBID != nBID)

					{

						nBID = cBID;

						tn = new TreeNode();

						tn.Text = nBID.ToString();

						tn.ImageIndex = 0;

						tn.SelectedImageIndex = 1;

						tvBatch.Nodes.Add(tn);

					}

					tnTemp.Text = dr[1].ToString();

					tn.Nodes.Add(tnTemp);

					tnTemp.ImageIndex = 2;

					tnTemp.SelectedImageIndex = 3;

				}

				SetPos();

			}

			else

			{

				tvBatch.Nodes.Clear();

			}

		}



		private void tvBatch_AfterSelect(object sender, TreeViewEventArgs e)

		{

			// Only the raw-scan mode reacts; batch nodes at level 0 are ignored.
			if (cbMode.SelectedIndex != 1) return;



			if (tvBatch.SelectedNode == null || tvBatch.SelectedNode.Level == 0)

				return;



			int d1 = Convert.ToInt32(tvBatch.SelectedNode.Parent.Text);

			int d2 = Convert.ToInt32(tvBatch.SelectedNode.Text);



			// SetPos selects nodes in code, which fires this handler; the equality check stops a
			// reload of the scan already shown.
			if (d1 == m_CurBID && d2 == m_CurFID)

				return;



			m_CurBID = d1;

			m_CurFID = d2;



			ShowRawImg(0);

		}



		/// <summary>
		/// Batch and file ID of the scan to display, set from file names or from the tree.
		/// </summary>
		int m_CurBID = 0, m_CurFID = 0;

		



		public void Clear()

		{

			// Empties only the raw scan buffer; pages and views stay as they are.
			m_ImgBuf.Clear();

		}



		/// <summary>
		/// Draws each board's "P" data in red, centred above the board and two font sizes above its
		/// top; a board 100 wide with text 40 wide gets an offset of 30.
		/// </summary>
		private void scMain_Panel2_Paint(object sender, PaintEventArgs e)

		{

			if (!m_ShowImgSet.IsPromptValue) return;



			foreach (System.Windows.Forms.Control x in this.scMain.Panel2.Controls)

			{

				if (x is ShowImgArea.ImageBoard)

				{

					ShowImgArea.ImageBoard c = (ShowImgArea.ImageBoard)x;

					DataInfo dataTmp = c.MyImageInfo.GetDataByType("P");



					if (dataTmp != null)

					{

						System.Drawing.Font myFont = new System.Drawing.Font("MS UI Gothic", m_ShowImgSet.FontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));

						SizeF s = e.Graphics.MeasureString(dataTmp.Data, myFont);

						int center = System.Convert.ToInt32((c.Width - s.Width) / 2);

						e.Graphics.DrawString(dataTmp.Data, myFont, System.Drawing.Brushes.Red,

							c.Location.X + center, c.Location.Y - System.Convert.ToInt32(m_ShowImgSet.FontSize * 2));

						myFont.Dispose();

					}

				}

			}

		}

	}

}
