/*
 * Describes one page image and its records. The image is loaded lazily from the main form by file
 * name, decoded according to its leading bytes, optionally cropped to an exam area, and bound to
 * an ImageBoard for display. FileName also yields TempID and CtrlNo, and Properties holds page
 * settings such as PID, ExpArea and LINKAREA that loading and display read. ExamPrompt packs the
 * ReliefInfo numbers and the display text into one string. IsCurImg switches the board's current
 * flag and keeps its color inversion in step with My.mShowReviseImg.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System;
using MELVOLIN.ZenvoTec.Utils;
using EMUtils.CommonClass;

namespace Melvolin.DataInput.Client
{
	
	public class ImageInfo
	{
		private string fileName = "";
		private int id;
		private List<DataInfo> dataInfos;//页面数据
		private Image image;
		private Dictionary<string, string> propertyItmes;//页面属性列表
		private bool validate = true;
		private string lastType;
		private List<CheckInfo> checkInfos;
		private QuestionInfo questionInfo = new QuestionInfo();

        /// <summary>
        /// Area of the page on screen; GetShowCtrl copies its size and position to the board.
        /// </summary>
        private Rectangle m_ShowRect;
        /// <summary>
        /// Board currently showing this page; either GetShowCtrl overload sets it, and IsCurImg
        /// reads it.
        /// </summary>
        private ShowImgArea.ImageBoard m_ShowCtrl;
        private bool m_isCurImg = false;
        private double m_ZoomFactor = 1.0;
        private int m_TempId;
        private int m_CtrlNo;
        /// <summary>
        /// Whether inversion has been applied to the board's image; IsCurImg compares it with the
        /// global setting.
        /// </summary>
        private bool m_ShowReviseImg = false;

        public bool MinAreaFlg = false;
        public bool ImageAlertFlg = false;
        public string DispExamPrompt = "";
        /// <summary>
        /// Numbers that ExamPrompt writes ahead of the prompt as "$n,n".
        /// </summary>
        public List<int> ReliefInfo = new List<int>();
        /// <summary>
        /// Upper-cased, trimmed commands set by SetIgnoreCmds; null until that call.
        /// </summary>
        private List<string> IgnCmds;
        public string FmtView = "";
        public ImgPage MyImagePage = null;
        public System.Windows.Forms.PictureBox FlowPic;
        public bool IsWav = false;
        /// <summary>
        /// Raw bytes kept when the loaded file is a WAV instead of an image.
        /// </summary>
        public byte[] WavBuf = null;

        public ImageInfo()
		{
			propertyItmes = new Dictionary<string, string>();
			checkInfos = new List<CheckInfo>();
		}

        /// <summary>
        /// Calls the default constructor first, so the property map and the check list exist.
        /// </summary>
        public ImageInfo(int id, string fileName,int start, int length, string lastType, bool validate, List<DataInfo> dataInfos):this()
		{
			this.id = id;
			this.fileName = fileName;
			this.dataInfos = dataInfos;
			this.lastType = lastType;
			this.validate = validate;
		}

        public int ID
		{
			get { return id; }
			set { id = value; }
		}

        /// <summary>
        /// Round-trips through one string: ReliefInfo [3,5] with DispExamPrompt "abc" reads as
        /// "$3,5 abc", and setting "$3,5 abc" restores both.
        /// </summary>
        public string ExamPrompt
        {
            get
            {
                if (ReliefInfo.Count == 0)
                    return DispExamPrompt;
                System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                for(int k=0;k<ReliefInfo.Count;k++)
                {
                    if(k == 0)
                        strBuilder.Append("$" + ReliefInfo[k]);
                    else
                        strBuilder.Append("," + ReliefInfo[k]);
                }
                return strBuilder.ToString() + " " + DispExamPrompt;
            }
            set
            {
                ReliefInfo.Clear();
                if (value.StartsWith("$"))
				{
                    string pmps = value;
                    int idx = pmps.IndexOf(' ');
                    // Text after the first space becomes the display prompt; without a space,
                    // DispExamPrompt is cleared and the whole value is treated as numbers.
                    if (idx > 0)
                    {
                        DispExamPrompt = pmps.Substring(idx + 1).Trim();
                        pmps = pmps.Substring(0, idx);
                    }
                    else DispExamPrompt = "";
					
                    string [] parts = pmps.Substring(1).Split(new char[] { ',' });
					// A number that fails to convert stops parsing silently and keeps the ones
					// already added; empty pieces are skipped.
					try
					{
						foreach(string arg in parts)
						{
							if(arg.Trim() != "")
								ReliefInfo.Add(System.Convert.ToInt16(arg.Trim()));
						}
					}
					catch{}
				}
                else DispExamPrompt = value;
            }
        }

		public string FileName
		{
			get { return fileName; }
			set 
			{
				fileName = value;
				// Only names with exactly five '_' parts set TempID and CtrlNo: "12_34_a_b_c"
				// gives 12 and 34 and PageType "12_34". Other names keep the previous values, and
				// conversion stops at the first failure, so a bad second part still updates
				// TempID.
				string[] items = fileName.Split(new char[] { '_' });
				if (items.Length == 5)
				{
					try
					{
						m_TempId = System.Convert.ToInt32(items[0]);
						m_CtrlNo = System.Convert.ToInt32(items[1]);
					}
					catch {}
				}
			}
		}
		
		//临床模板id
		public int TempID { get { return m_TempId; } }

		//控制单号
		public int CtrlNo { get { return m_CtrlNo; } }

        public string PageType { get { return this.m_TempId + "_" + this.m_CtrlNo; } }

		public List<DataInfo> DataInfos
		{
			get { return dataInfos; }
			set { dataInfos = value; }
		}

		public string LastType
		{
			get { return lastType; }
			set { lastType = value; }
		}
		public bool Validate
		{
			get { return validate; }
			set { validate = value; }
		}

        public bool IsCurImg
        {
            get { return m_isCurImg; }
            set
            {
                // Acts when either the stored flag or the board's flag differs, so a board just
                // rebound by GetShowCtrl is brought in line too.
                if (m_isCurImg != value || m_ShowCtrl.IsCurImg != value)
                {
                    m_isCurImg = value;
                    m_ShowCtrl.IsCurImg = value;
                    // The board becomes the current picture box whenever the flag changes, whether
                    // it is set on or off.
                    My.CurPictureBox = m_ShowCtrl;
					if (m_ShowCtrl != null)
					{
						// ReviseImg maps each color channel c to 1 − c, so a second pass restores
						// it (0.2 becomes 0.8 and back). Tracking the applied state makes the
						// board follow the global switch with one pass per change.
						if (m_ShowReviseImg != My.mShowReviseImg)
						{
							m_ShowReviseImg = My.mShowReviseImg;
							ReviseImg(m_ShowCtrl);
						}
	                    m_ShowCtrl.Refresh();
					}
                }
            }
        }

        public Rectangle ShowRect
        {
            get { return m_ShowRect; }
            set { m_ShowRect = value; }
        }

        public double ZoomFactor
        {
            get { return m_ZoomFactor; }
            set { m_ZoomFactor = value; }
        }


        public ShowImgArea.ImageBoard GetShowCtrl(bool mustCreate, ShowImgArea.ImageBoard pb)
        {
            // Returns null for a disposed board and leaves the previous binding in place.
            if (pb.IsDisposed)
                return null;
            Rectangle rc = this.ShowRect;
            m_ShowCtrl = pb;
            m_ShowCtrl.Size = new Size(rc.Width, rc.Height);
            m_ShowCtrl.Location = new Point(rc.X, rc.Y);
            // Reading Image loads the page on first use.
            m_ShowCtrl.Image = this.Image;
			
            // LINKAREA takes priority. When the exam area is shown uncropped, its parts 0 and 2
            // shift the link areas, so "10,20,30,40" gives dx 10 and dy 30.
            if(this.propertyItmes.ContainsKey("LINKAREA"))
            {
                int dx = 0, dy = 0;
                if(My.ShowExpArea && propertyItmes.ContainsKey("ExpArea"))
                {
                    string[] items = this.propertyItmes["ExpArea"].Split(new char[]{','});
                    dx = System.Convert.ToInt16(items[0]);
                    dy = System.Convert.ToInt16(items[2]);
                }
				m_ShowCtrl.SetAreas(propertyItmes["LINKAREA"], dx, dy);
                
            }
            else if(My.ShowExpArea && propertyItmes.ContainsKey("ExpArea"))
            {
                // Without LINKAREA, the exam area description goes to the board only when it is
                // shown; otherwise the areas are reset.
                m_ShowCtrl.SetExpInfo(propertyItmes["ExpArea"]);
            }
            else
            {
                m_ShowCtrl.InitArea();                
            }          
            // Highlights the area of the current item index once the areas are set.
            m_ShowCtrl.SetSelectArea(My.CurItemIdx);
		    return m_ShowCtrl;
        }


        public ShowImgArea.ImageBoard GetShowCtrl(int x, int y, int w, int h)
        {
            // The board is created once and reused; later calls only move and resize it.
            if (m_ShowCtrl == null)
                m_ShowCtrl = new ShowImgArea.ImageBoard();
            m_ShowCtrl.Size = new Size(w, h);
            m_ShowCtrl.Location = new Point(x, y);
            return m_ShowCtrl;
        }

        public void MoveShowRect(int x, int y)
        {
            // Works on the field because ShowRect returns a copy of the Rectangle struct, which
            // cannot be changed through the property.
            this.m_ShowRect.X += x;
            this.m_ShowRect.Y += y;
        }

		private void GetDivImage()
		{
			try
			{
				string fileName = this.FileName;
				// A PID property prefixes the name as PID_fileName when the bytes are requested
				// from the main form.
				if (this.Properties.ContainsKey("PID"))
				{
					fileName = this.Properties["PID"] + "_" + fileName;
				}
				byte[] buf = My.MainForm.GetDivImageBuf(fileName);
				// The leading bytes choose the decoder; these two send the buffer to CLUncompress.
				if (buf[0] == 0x78 && buf[1] == 0x9c)
				{
					// The output buffer starts at twenty times the input size, counting at least
					// 8192 bytes: a 1000-byte buffer gets 163840 bytes.
					UInt32 buflen = (uint)(Math.Max(8192, buf.Length) * 20);
					byte[] outbuf = new byte[buflen];
					int ret = 0;
					int tryTimes = 0;
					while (true)
					{
						tryTimes++;
						ret = CLUtils.CLUncompress(outbuf, ref buflen, buf, (uint)buf.Length);
						// A return of -5 grows the buffer by the same step and retries; after 31
						// such calls the image is left null.
						if (ret != (-5))
						{
							break;
						}
						if (tryTimes > 30)
						{
							this.image = null;
							return;
						}
						
						buflen += (uint)(Math.Max(8192, buf.Length) * 20);
						outbuf = new byte[buflen];
					}
					// Any other negative result falls back to reading the raw bytes as an image.
					if (ret < 0)
					{
						this.image = Image.FromStream(new MemoryStream(buf));
					}
					else
					{
						this.image = Image.FromStream(new MemoryStream(outbuf));
					}
				}
				else if (buf[0] == 0x1f && buf[1] == 0x8b && buf[2] == 8)
				{
					// The gzip header bytes route the buffer through GZipStream in Decompress.
					byte[] outbuf = Decompress(buf);
					if (outbuf != null)
					{
						this.image = Image.FromStream(new MemoryStream(outbuf));
					}
				}
                else if (buf[0] == 0x52 && buf[1] == 0x49)  //WAV file
                {
                    // WAV data is kept as raw bytes and skips the exam-area crop, so image stays
                    // null.
                    this.IsWav = true;
                    this.WavBuf = buf;
                    return;
                }
				else
				{
					this.image = Image.FromStream(new MemoryStream(buf));
				}
				//判断是否有审核区域，如果有，则截取对应的图片数据
				if (propertyItmes.ContainsKey("ExpArea") && (!My.ShowExpArea))
				{
					// When the exam area is not displayed, the image is cropped to it. ExpArea is
					// read as left,right,top,bottom margins, so "10,20,30,40" on a 1000x800 image
					// keeps the 970x730 region at (10,30).
					string arg = propertyItmes["ExpArea"];
                    string[] items = arg.Split(new char[] { ',' });
					Rectangle r = new Rectangle();
                    r.X = System.Convert.ToInt16(items[0]);
                    r.Y = System.Convert.ToInt16(items[2]);
                    r.Width = this.image.Width - r.X - System.Convert.ToInt16(items[1]);
                    r.Height = this.image.Height - r.Y - System.Convert.ToInt16(items[3]);
					
					Bitmap bitmap = new Bitmap(r.Width,r.Height);
					Graphics graphics = Graphics.FromImage(bitmap);
					graphics.DrawImage(this.image, new Rectangle(0,0,r.Width,r.Height),r, GraphicsUnit.Pixel);
					// The uncropped image is disposed once the bitmap holds its copy.
					this.image.Dispose();
					this.image = bitmap;
				}
				
			}
			catch
			{
			}
		}
		
        /// <summary>
        /// Reads the gzip stream in 2048-byte chunks until Read returns 0 and returns everything
        /// read as one array.
        /// </summary>
        public byte[] Decompress(byte[] buf)
        {
			byte[] databuf = new byte[2048]; //缓冲区
			MemoryStream inStream = new MemoryStream(buf);
			System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(inStream,System.IO.Compression.CompressionMode.Decompress);

			MemoryStream memStream = new MemoryStream();
			while (true)
			{
				int r = zipStream.Read(databuf, 0, databuf.Length);
				if (r <= 0)
					break;
				memStream.Write(databuf, 0, r);
			}
			inStream.Close();
			byte[] retbuf = memStream.ToArray();
			memStream.Close();
			return retbuf;
        }

        /// <summary>
        /// 反转图片颜色
        /// </summary>
        /// <param name="pb"></param>
        private void ReviseImg(ShowImgArea.ImageBoard pb)
        {
            try
            {
                if (pb == null || pb.Image == null)
                    return;
                Image img = pb.Image;
                // The last row adds 1 to each color after the -1 scaling, so each color channel
                // becomes 1 − c.
                float[][] colorMatrixElements = { 
				   new float[] {-1,  0,  0,  0,  0},
				   new float[] { 0, -1,  0,  0,  0},
				   new float[] { 0,  0, -1,  0,  0},
				   new float[] { 0,  0,  0,  1,  0},
				   new float[] { 1,  1,  1,  1,  1}};

                System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(colorMatrixElements);
                System.Drawing.Imaging.ImageAttributes att = new System.Drawing.Imaging.ImageAttributes();
                att.SetColorMatrix(colorMatrix);

                // GDI+ cannot create a Graphics on an indexed format, so those images are drawn
                // into a new 32-bit ARGB bitmap that replaces the board's image; other formats are
                // redrawn onto themselves.
                if (IsPixelFormatIndexed(img.PixelFormat))
                {
                    //位图深度为8-bits或更低时执行如下操作
                    //生成格式为32-bits-argb的位图变量
                    Bitmap myBitmap = new Bitmap(img.Width, img.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    //初始化 myGraphics变量
                    Graphics myGraphics = Graphics.FromImage(myBitmap);
                    //生成将绘制于myGraphics上的图象的矩形区域
                    Rectangle myRectangle = new Rectangle(0, 0, img.Width, img.Height);
                    //在myGraphics上绘制反色图象
                    myGraphics.DrawImage(img, myRectangle, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, att);
                    //将myBitmap变量的内容替换图片框中显示的图片
                    pb.Image = myBitmap;
                }
                else
                {
                    //位图深度大于8-bits时
                    //初始化myGraphics变量
                    Graphics myGraphics = Graphics.FromImage(img);
                    //生成将绘制于myGraphics上的图象的矩形区域
                    Rectangle myRectangle = new Rectangle(0, 0, img.Width, img.Height);
                    //在myGraphics上绘制反色图象
                    myGraphics.DrawImage(img, myRectangle, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, att);
                    //使图片框失效，进而自动触发重绘
                    pb.Invalidate();
                }
            }
            catch { }
        }

        //判断位图是否为索引格式或不能直接绘制的格式
        private static bool IsPixelFormatIndexed(System.Drawing.Imaging.PixelFormat imgPixelFormat)
        {
            foreach (System.Drawing.Imaging.PixelFormat pf in indexedPixelFormats)
                if (pf.Equals(imgPixelFormat)) return true;
            return false;
        }
        private static System.Drawing.Imaging.PixelFormat[] indexedPixelFormats = { System.Drawing.Imaging.PixelFormat.Undefined,
         System.Drawing.Imaging.PixelFormat.Undefined, System.Drawing.Imaging.PixelFormat.Format16bppArgb1555, 
        System.Drawing.Imaging.PixelFormat.Format1bppIndexed, System.Drawing.Imaging.PixelFormat.Format4bppIndexed, 
        System.Drawing.Imaging.PixelFormat.Format8bppIndexed };

        public Image Image
        {
            get
            {
                if (image == null)
                {
                    // Loaded on first access; when loading fails or the file is a WAV, image stays
                    // null and each later read tries again.
                    GetDivImage();
                }
                return image;
            }
        }

        //属性存取
        public Dictionary<string, string> Properties
        {
            get { return propertyItmes; }
        }

        //属性存取
        public string this[string name]
        {
            // A missing name reads as null; setting a name adds it or replaces its value.
            get
            {
                if (propertyItmes.ContainsKey(name))
                {
                    return propertyItmes[name];
                }
                else return null;
            }
            set
            {
                if (propertyItmes.ContainsKey(name))
                {
                    propertyItmes[name] = value;
                }
                else
                {
                    propertyItmes.Add(name, value);
                }
            }
        }

		public List<CheckInfo> CheckInfos
		{
			get{return checkInfos;}
			set{checkInfos = value;}
		}
		 
		public QuestionInfo QuestionInfo
        {
            get { return questionInfo; }
			set{questionInfo = value;}
        }

        public void SetIgnoreCmds(string cmds)
        {
            IgnCmds = new List<string>();
            string [] items= cmds.Split(new char[]{','});
            foreach (string str in items)
            {
                // Empty entries are dropped before upper-casing, so "ab,,cd" stores AB and CD.
                if (str != "")
                    IgnCmds.Add(str.ToUpper().Trim());
            }
        }

        public bool IsIgnoreImg(string cmd)
        {
            if (IgnCmds == null)
                return false;
            // Compared upper-cased and trimmed: after SetIgnoreCmds("ab,cd"), " Cd" matches; with
            // no list set, nothing is ignored.
            cmd = cmd.ToUpper().Trim();
            foreach (string str in IgnCmds)
            {
                if (str == cmd)
                    return true;
            }
            return false;
        }

        public DataInfo GetDataByType(string type)
		{
			// Returns the first record whose Type matches while ignoring case, or null for an
			// empty type or no match.
			if (string.IsNullOrEmpty(type)) return null;
			Predicate<DataInfo> predicate = delegate(DataInfo dataInfo)
            {
                if (dataInfo.Type.ToLower() == type.ToLower())
                {
                    return true;
                }
                return false;
            };
			DataInfo row = dataInfos.Find(predicate);
            return row;
        }


        public void MergeDepData(string depCmds, MELVOLIN.ZenvoTec.Utils.EntryData entryData, int curIdx)
        {
            // depCmds only decides whether the merge runs; the departments come from
            // My.MainForm.DepCmd, split on commas.
            if (string.IsNullOrEmpty(depCmds)) return;

            if (this.DataInfos == null) return;
			
            //科室
            string  sDep = My.MainForm.DepCmd;
            string [] items = sDep.Split(new char[]{','});
            string str;
			foreach(string dep in items)
			{
				str = "";
				string dType = entryData.getDataByT(curIdx,dep,ref str);
                // getDataByT fills str; a result tagged with another type becomes an empty item,
                // so each matching record still gains one item.
                if (dType != dep)
                    str = "";
                
                //获取对应的datainfo
                foreach (DataInfo dinfo in this.dataInfos)
                {
                    // Matched case-sensitively, unlike GetDataByType; each match gets the value
                    // appended as its last item, so [a,b] plus c gives [a,b,c].
                    if (dinfo.Type == dep)
                    {
                        List<string> items1 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(dinfo.Data);
                        items1.Add(str);
                        dinfo.Data = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(items1);
                    }
                }
            }
        }
	}
}
