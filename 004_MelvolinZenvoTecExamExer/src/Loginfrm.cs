/*
 * Shows a borderless login window that finds a reachable web service before letting the user sign
 * in. On load, a background worker calls ConnServ repeatedly. Each call takes a URL from
 * GetServConnStr for the current CurConnID, and CurConnID advances after each failure. The OK
 * button is enabled only once a connection succeeds. Login then sends the user name and password
 * through that service's DoLogin method, keeps the returned value as Token, and closes the form
 * with DialogResult.OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Melvolin.ZenvoTec.ExamExer.Properties;
using System.IO;
using System.Web.Services;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class Loginfrm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblUserID;
        private Label lblPassword;
        private TextBox txtUserID;
        private TextBox txtPassword;
        private Button btnOK;
        private Label label2;
        private Label label1;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private Label label3;
        private Label label4;
        private Button btnClose;
        private System.ComponentModel.BackgroundWorker ConnectServerThread;

        /// <summary>
        /// With the default empty path, File.Exists returns false, so an empty ConnList resolves to
        /// DefaultConn.
        /// </summary>
        public string ConfigFilePath = "";
        public List<string> ConnList = new List<string>();
        /// <summary>
        /// One-based position into ConnList; GetServConnStr subtracts one and clamps it to the last
        /// entry.
        /// </summary>
        public int CurConnID = 1;
        public string DefaultConn = "http://em.ixredex.example:81/Service.asmx";
        public string Token = "";
        private WebServiceMethod m_WebSvr;

        public Loginfrm()
        {
            InitializeComponent();
            // StrDic.InitStr runs here, before Load starts the worker whose completion handler
            // reads StrDic.GetStr.
            StrDic.InitStr();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOK is created disabled and stays so until ConnectServerThread_RunWorkerCompleted sees
        /// a successful connection.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Loginfrm));
            this.lblUserID = new Label();
            this.lblPassword = new Label();
            this.txtUserID = new TextBox();
            this.txtPassword = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.btnOK = new Button();
            this.label3 = new Label();
            this.label4 = new Label();
            this.btnClose = new Button();
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.ConnectServerThread = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblUserID
            // 
            this.lblUserID.AutoSize = true;
            this.lblUserID.BackColor = Color.Transparent;
            this.lblUserID.Font = new Font("Microsoft Sans Serif", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblUserID.ForeColor = SystemColors.HighlightText;
            this.lblUserID.Location = new Point(273, 227);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new Size(131, 17);
            this.lblUserID.TabIndex = 1;
            this.lblUserID.Text = "用户名 Username";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.BackColor = Color.Transparent;
            this.lblPassword.Font = new Font("Microsoft Sans Serif", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblPassword.ForeColor = SystemColors.HighlightText;
            this.lblPassword.Location = new Point(273, 264);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(132, 17);
            this.lblPassword.TabIndex = 3;
            this.lblPassword.Text = "密   码  Password";
            // 
            // txtUserID
            // 
            this.txtUserID.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.txtUserID.ImeMode = ImeMode.Disable;
            this.txtUserID.Location = new Point(410, 224);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new Size(167, 23);
            this.txtUserID.TabIndex = 1;
            this.txtUserID.KeyPress += new KeyPressEventHandler(this.txtUserID_KeyPress);
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.txtPassword.Location = new Point(410, 264);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(167, 23);
            this.txtPassword.TabIndex = 2;
            this.txtPassword.KeyPress += new KeyPressEventHandler(this.txtPassword_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("隶书", 26.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = Color.SeaShell;
            this.label2.Location = new Point(248, 143);
            this.label2.Name = "label2";
            this.label2.Size = new Size(237, 35);
            this.label2.TabIndex = 0;
            this.label2.Text = "作业录入平台";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = SystemColors.ActiveCaptionText;
            this.label1.Location = new Point(487, 160);
            this.label1.Name = "label1";
            this.label1.Size = new Size(87, 15);
            this.label1.TabIndex = 4;
            this.label1.Text = "Version 5.01";
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Font = new Font("Microsoft Sans Serif", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.ForeColor = Color.Navy;
            this.btnOK.Image = Resources.login_button;
            this.btnOK.Location = new Point(444, 304);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(133, 28);
            this.btnOK.TabIndex = 3;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = SystemColors.HotTrack;
            this.label3.Location = new Point(358, 415);
            this.label3.Name = "label3";
            this.label3.Size = new Size(223, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "版权所有：示例信息技术有限公司";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = SystemColors.ControlLightLight;
            this.label4.Location = new Point(169, 37);
            this.label4.Name = "label4";
            this.label4.Size = new Size(112, 24);
            this.label4.TabIndex = 8;
            this.label4.Text = "IXREDEX";
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(377, 306);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(61, 26);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "退出 Exit";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Resources.zenvotec_logo_0;
            this.pictureBox2.Location = new Point(62, 4);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(552, 136);
            this.pictureBox2.TabIndex = 6;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.logo_new;
            this.pictureBox1.Location = new Point(584, 351);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(66, 78);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // ConnectServerThread
            // 
            this.ConnectServerThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ConnectServerThread_DoWork);
            this.ConnectServerThread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ConnectServerThread_RunWorkerCompleted);
            // 
            // Loginfrm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightSkyBlue;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(675, 445);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUserID);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new Size(675, 445);
            this.MinimumSize = new Size(675, 445);
            this.Name = "Loginfrm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "欢迎使用 ZenvoTec V5.01";
            this.Load += new EventHandler(this.Loginfrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Web服务
        /// </summary>
        public WebServiceMethod WebSvr
        {
            // Null until the worker's first ConnServ call, then replaced on every connection
            // attempt.
            get { return m_WebSvr; }
        }


        /// <summary>
        /// 登陆按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtUserID.Text.Trim().Equals(""))
            {
                MessageBox.Show("请输入用户名！", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!login())
                return;

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 用户登录验证
        /// </summary>
        private bool login()
        {
            // An empty or null reply means rejected credentials, "1" means the user is already
            // logged in, and any other text is kept as the token.
            object _result = m_WebSvr.GetResult("DoLogin", txtUserID.Text, txtPassword.Text);
            if (_result == null || _result.ToString().Equals(""))
            {
                MessageBox.Show("用户名或密码，请重新输入！", "错误信息", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }
            if (_result.ToString().Equals("1"))
            {
                MessageBox.Show("该用户已经登录，不能重复登录！", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            Token = _result.ToString();
            return true;
        }

        private void txtUserID_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == char.Parse("\r") || e.KeyChar == char.Parse("\n"))
            {
                txtPassword.Focus();
            }
        }

        private void txtPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == char.Parse("\r") || e.KeyChar == char.Parse("\n"))
            {
                // Enter triggers login only after the connection step has enabled btnOK.
                if (btnOK.Enabled)
                    btnOK_Click(sender, e);
            }
        }

        private void Loginfrm_Load(object sender, EventArgs e)
        {
            ConnectServerThread.RunWorkerAsync();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private string GetServConnStr()
        {
            string _result;
            try
            {
                if (ConnList.Count > 0)
                {
                    // The list is filled on the first call and reused afterwards; e.g. CurConnID 5
                    // with 3 entries gives index min(4, 2) = 2.
                    int _index = Math.Min(CurConnID - 1, ConnList.Count - 1);
                    _result = ConnList[_index];
                    return _result;
                }

                if (!File.Exists(ConfigFilePath))
                {
                    _result = DefaultConn;
                    return _result;
                }

                // 建立临时HashTable
                Hashtable _tmpList = new Hashtable();

                FileStream _fs = File.Open(ConfigFilePath, FileMode.Open, FileAccess.Read);
                StreamReader _sr = new StreamReader(_fs);
                string _line;

                while ((_line = _sr.ReadLine()) != null)
                {
                    if (!_line.Equals(""))
                    {
                        // Only lines with exactly one '=' are kept, so a value containing '=' is
                        // skipped; a repeated key makes Hashtable.Add throw, which the catch turns
                        // into DefaultConn.
                        string[] s = _line.Split('=');
                        if (s.Length == 2)
                        {
                            _tmpList.Add(s[0].Trim(), s[1].Trim());
                        }
                    }
                }

                _sr.Close();
                _fs.Close();

                // A missing ServerAddress or ServerPort key yields null here, and the resulting
                // exception also falls back to DefaultConn.
                string _paramStr = _tmpList["ServerAddress"].ToString();
                string _paramPort = _tmpList["ServerPort"].ToString();

                string[] _paramStrs = _paramStr.Split(',');

                foreach (var s in _paramStrs)
                {
                    ConnList.Add("http://" + s + ":" + _paramPort + "/Service.asmx");
                }

                int index = Math.Min(CurConnID - 1, ConnList.Count - 1);

                _result = ConnList[index];

            }
            catch
            {
                _result = DefaultConn;
            }

            return _result;
        }

        private void ConnectServerThread_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            bool _result;
            // With three URLs, IDs 1, 2 and 3 are tried in turn before giving up; with an empty
            // list, Count is 0 and the loop stops after one failed attempt.
            while (!(_result = ConnServ()))
            {
                if (CurConnID >= ConnList.Count)
                    break;
                CurConnID++;
            }
            // Setting Cancel makes RunWorkerCompleted report Cancelled, which is how failure
            // reaches the UI thread.
            e.Cancel = !_result;
        }

        private bool ConnServ()
        {
            string url = GetServConnStr();

            // A new client is built per attempt, so WebSvr always reflects the last URL tried.
            m_WebSvr = new WebServiceMethod(url, "EMMainCtrlSvr", "Service");
            return m_WebSvr.InvokeWebService(null);
        }

        private void ConnectServerThread_RunWorkerCompleted(object sender,
                                                            System.ComponentModel.
                                                                RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                MessageBox.Show(StrDic.GetStr("ERR102"), StrDic.GetStr("ERR"), MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }

            // Runs on the UI thread, so the button can be enabled directly without Invoke.
            btnOK.Enabled = true;
        }
    }
}
