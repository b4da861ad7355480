/*
 * Connects the input client to a run-time control class loaded from RunTimeCtrl.dll, so page and
 * item scripts can react to events and read or change page data. Each event hook runs only while
 * IsValid is set and the controller allows scripts. A hook clears My.MaskSysPrgm before
 * delegating, and several helpers the script can call set it back to true. The data helpers read
 * the live input view for the current page and the stored DataInfo records for other pages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public class DIRunTime
    {
        /// <summary>
        /// Set by a successful InitByDll and cleared by Clear; every hook checks it first.
        /// </summary>
        private bool m_isValid;

        public bool IsValid
        {
            get { return m_isValid; }
            set { m_isValid = value; }
        }

        /// <summary>
        /// An empty name fails at once. A class that cannot be loaded leaves IsValid unchanged. On
        /// success IsValid becomes true and true is returned.
        /// </summary>
        public bool InitByDll(string name)
        {
            if (name == "")
            {
                return false;
            }

            m_ICtrl = LoadCtrlClass(name);

            if (m_ICtrl == null)
            {
                return false;
            }

            m_DllMode = true;

            // The loaded control receives this instance so that it can call the helpers below.
            m_ICtrl.RunTime = this;

            IsValid = true;
            return true;
        }

        /// <summary>
        /// Clear leaves m_DllMode unchanged; a later InitByDll sets it to true again.
        /// </summary>
        public void Clear()
        {
            m_isValid = false;
            m_ICtrl = null;
        }

        /// <summary>
        /// Only switches DLL mode off and reports failure. If IsValid is still true from an earlier
        /// load, the hooks pass their checks but call nothing.
        /// </summary>
        public bool InitByCode(string code)
        {
            m_DllMode = false;

            return false;
        }

        public void StartPage()
        {
            if (IsValid && My.MainForm.Controller.CanRunScript)
            {
                // The flag is cleared before the call, so after the hook it reflects only what
                // this script run set; the other hooks follow the same pattern.
                My.MaskSysPrgm = false;
                if (m_DllMode)
                {
                    m_ICtrl.StartPage();
                }
            }
        }

        public void EndPage()
        {
            if (IsValid && My.MainForm.Controller.CanRunScript)
            {
                My.MaskSysPrgm = false;
                if (m_DllMode)
                {
                    m_ICtrl.EndPage();
                }
            }
        }

        public void StartItem()
        {
            if (IsValid && My.MainForm.Controller.CanRunScript)
            {
                My.MaskSysPrgm = false;
                if (m_DllMode)
                {
                    m_ICtrl.StartItem();
                }
            }
        }

        public void EndItem()
        {
            if (IsValid && My.MainForm.Controller.CanRunScript)
            {
                My.MaskSysPrgm = false;
                if (m_DllMode)
                {
                    m_ICtrl.EndItem();
                }
            }
        }

        /// <summary>
        /// Defaults to true, so paging is allowed when scripts are off, when DLL mode is off, or
        /// when the control throws.
        /// </summary>
        public bool CanNextPage(int idx)
        {
            try
            {
                if (IsValid && My.MainForm.Controller.CanRunScript)
                {
                    My.MaskSysPrgm = false;
                    if (m_DllMode)
                    {
                        return m_ICtrl.CanNextPage(idx);
                    }
                }
            }
            catch
            {

            }

            return true;
        }

        public void Focus()
        {
            if (IsValid && My.MainForm.Controller.CanRunScript)
            {
                My.MaskSysPrgm = false;
                if (m_DllMode)
                {
                    m_ICtrl.Focus();
                }
            }
        }

        public void OnChange(string data)
        {
            if (IsValid && My.MainForm.Controller.CanRunScript)
            {
                My.MaskSysPrgm = false;
                if (m_DllMode)
                {
                    m_ICtrl.OnChange(data);
                }
            }
        }

        public void FuncKey(KeyEventArgs e)
        {
            if (IsValid && My.MainForm.Controller.CanRunScript)
            {
                My.MaskSysPrgm = false;
                if (m_DllMode)
                {
                    m_ICtrl.FuncKey(e);
                }
            }
        }

        public void ItemKeyPress(AbstractItemView itemView, KeyPressEventArgs e)
        {
            if (IsValid && My.MainForm.Controller.CanRunScript)
            {
                My.MaskSysPrgm = false;
                if (m_DllMode)
                {
                    m_ICtrl.ItemKeyPress(itemView, e);
                }
            }
        }

        /// <summary>
        /// Looks up "MELVOLIN.ZenvoTec.RunTimeCtrl." plus the class name in RunTimeCtrl.dll, resolved
        /// against the current working directory. A missing file, a missing type or a wrong
        /// interface all end in null.
        /// </summary>
        private IRunTimeCtrl LoadCtrlClass(string className)
        {
            try
            {
                string baseName = "MELVOLIN.ZenvoTec.RunTimeCtrl";
                System.Reflection.Assembly u = System.Reflection.Assembly.LoadFile(System.IO.Path.GetFullPath(@".\RunTimeCtrl.dll"));
                Type type = u.GetType(baseName + "." + className);  //型を取得
                object o = Activator.CreateInstance(type);          //インスタンスの取得
                return (IRunTimeCtrl)o;
            }
            catch
            {
                return null;
            }
        }

        public int PageID
        {
            // PageID is the model's current data index, and the page-relative helpers below are
            // based on it.
            get { return My.MainForm.Model.CurrentDataIndex; }
        }

        public int ItemID
        {
            get { return My.CurItemIdx; }
        }

        public int PrevItemID
        {
            get { return My.PrevItemIdx; }
        }

        public bool ASD
        {
            get { return My.ASD; }
            set { My.ASD = value; }
        }


        public int TempID
        {
            // TempID and CtrlNo look up ImageInfos by PageID, so PageID must be a valid image
            // index.
            get { return My.MainForm.Model.ImageInfos[PageID].TempID; }
        }

        public int CtrlNo
        {
            get { return My.MainForm.Model.ImageInfos[PageID].CtrlNo; }
        }

        public string CmdName
        {
            get { return My.MainForm.WorkName; }
        }

        public string CmdType
        {
            get { return My.MainForm.Cmd; }
        }

        public bool IsLastPage
        {
            get
            {
                // Compares against the image count, not the data count.
                if (PageID == My.MainForm.Model.ImageInfos.Count - 1)
                {
                    return true;
                }

                return false;
            }
        }

        public string GetDataByCmd(int pageId, int itemId, string cmd)
        {
            // Bounds are checked against the image list. An out-of-range page, a missing type or
            // an item past the end all return "".
            if (pageId < 0 || pageId >= My.MainForm.Model.ImageInfos.Count)
            {
                return "";
            }

            ImageInfo imageInfo = My.MainForm.Model.ImageInfos[pageId];

            DataInfo dataInfo = imageInfo.GetDataByType(cmd);

            if (dataInfo == null)
            {
                return "";
            }

            List<string> datas = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(dataInfo.Data);

            // Example: data that splits into "a" and "b" gives "" for itemId 2.
            if (datas.Count <= itemId)
            {
                return "";
            }

            return datas[itemId];
        }

        //取得指定页的Type项值
        public string GetPageType(int pageId)
        {
            if (pageId < 0 || pageId >= My.MainForm.Model.ImageInfos.Count)
            {
                return "";
            }

            return My.MainForm.Model.ImageInfos[pageId].PageType;
        }

        public string GetData(int pageId, int itemId)
        {
            // GetData checks the page against the data records, not the images.
            if (pageId < 0 || pageId >= My.MainForm.Model.DataInfos.Count)
            {
                return "";
            }

            List<string> datas = null;

            // The current page is read from the input view text, so edits not yet saved are
            // included.
            if (pageId == PageID)
            {
                datas = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(My.CurrentInputView.Text);
            }
            else
            {
                DataInfo dataInfo = My.MainForm.Model.DataInfos[pageId];

                datas = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(dataInfo.Data);
            }

            if (itemId < 0 || itemId >= datas.Count)
            {
                return "";
            }

            return datas[itemId];
        }

        //取得指定页input数据的总字数
        public int GetDataLen(int pageId)
        {
            if (pageId < 0 || pageId >= My.MainForm.Model.DataInfos.Count)
            {
                return 0;
            }

            List<string> datas = null;

            if (pageId == PageID)
            {
                datas = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(My.CurrentInputView.Text);
            }
            else
            {
                DataInfo dataInfo = My.MainForm.Model.DataInfos[pageId];

                datas = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(dataInfo.Data);
            }

            int len = 0;

            // Adds up item lengths only, without separators; for example, the items "ab" and "cde"
            // give 5. An out-of-range page gives 0.
            foreach (string str in datas)
            {
                len += str.Length;
            }

            return len;
        }

        //当前页的InputView
        public IInputView GetCurInputView()
        {
            return My.CurrentInputView;
        }

        //当前页的item
        public IItemView GetCurItemView()
        {
            try
            {
                // An invalid current item index is caught and returned as null.
                return My.CurrentInputView.ItemViews[My.CurItemIdx];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Splits the page, replaces one item and writes the joined text back to where it was read
        /// from: the view for the current page, or the model record for any other page. An
        /// out-of-range page or item changes nothing.
        /// </summary>
        public void SetData(int pageId, int itemId, string data)
        {
            if (pageId < 0 || pageId >= My.MainForm.Model.DataInfos.Count)
            {
                return;
            }

            List<string> datas = null;

            if (pageId == PageID)
            {
                datas = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(My.CurrentInputView.Text);
            }
            else
            {
                DataInfo dataInfo = My.MainForm.Model.DataInfos[pageId];

                datas = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(dataInfo.Data);
            }

            if (itemId < 0 || itemId >= datas.Count)
            {
                return;
            }

            datas[itemId] = data;

            if (pageId == PageID)
            {
                My.CurrentInputView.Text = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(datas);
            }
            else
            {
                My.MainForm.Model.DataInfos[pageId].Data = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(datas);
            }
        }


        //聚焦指定项目
        public void SetFocus(int itemId)
        {
            if (itemId < 0 || itemId >= My.CurrentInputView.ItemViews.Count)
            {
                return;
            }

            My.CurrentInputView.ItemViews[itemId].GetFocus();

            // Sets My.MaskSysPrgm after the focus change; this is the same flag the hooks clear
            // before each call.
            My.MaskSysPrgm = true;
        }

        /// <summary>
        /// Places the caret at pos with no selection; the item view must be a TextBox.
        /// </summary>
        public void SetItemSelPos(int itemId, int pos)
        {
            if (itemId < 0 || itemId >= My.CurrentInputView.ItemViews.Count)
            {
                return;
            }


            (My.CurrentInputView.ItemViews[itemId] as TextBox).SelectionStart = pos;
            (My.CurrentInputView.ItemViews[itemId] as TextBox).SelectionLength = 0;

            My.MaskSysPrgm = true;
        }

        //是否可以输入
        public void SetEnable(int itemId, bool Enabled)
        {
            if (itemId < 0 || itemId >= My.CurrentInputView.ItemViews.Count)
            {
                return;
            }

            // Any failure while setting Enabled, including a view that is not a TextBox, is
            // ignored.
            try
            {
                (My.CurrentInputView.ItemViews[itemId] as TextBox).Enabled = Enabled;
            }
            catch
            { }
        }

        public bool IsJP
        {
            get
            {
                if (My.Language == LanguageType.Jp)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// NextPage and Alert require the current view to be an InputViewBase.
        /// </summary>
        public void NextPage()
        {
            (My.CurrentInputView as InputViewBase).NextPage();
        }

        public void Alert(string msg)
        {
            (My.CurrentInputView as InputViewBase).BeginHint(msg);
        }

        public void MaskSysPrgm()
        {
            My.MaskSysPrgm = true;
        }

        private IRunTimeCtrl m_ICtrl;

        /// <summary>
        /// Starts as true; InitByCode sets it to false.
        /// </summary>
        private bool m_DllMode = true;
    }
}
