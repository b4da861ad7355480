/*
 * Defines event data carrying a project id and image text, a tool that builds the next page's data
 * entry from the next image's data for the dependency steps, and a helper that derives a
 * nine-digit code from a previous one. InitCTool reads the model through its controller and reads
 * My.MainForm's Cmd, DepCmd and WorkName. It adds one DataInfo, advances CurrentDataIndex and
 * deactivates itself when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;
using System.Data.OleDb;
using ShowImgArea;

namespace Melvolin.DataInput.Client
{ 
    public class CallCSEventArgs : EventArgs
    {
        public int ProjectId;
        public string ImgInfo;

        /// <summary>
        /// Neither constructor sets this, so it stays null unless assigned.
        /// </summary>
        public string InputData;
        public CallCSEventArgs() { }

        public CallCSEventArgs(int id, string info)
        {
            this.ProjectId = id;
            this.ImgInfo = info;
        }
    }

    class InitCTool : AbstractTool
    {
        public InitCTool(string name) : base(name) { }

        protected override void OnActivateTool()
        {
            try
            {
                Controller.Model.Counter.StartTimeCount();
                CollectionBase<ImageInfo> imgInfos = this.Controller.Model.ImageInfos;
                // With no images, or with as many data entries as images, there is no further page
                // to fill, so the timer is stopped and its output is committed instead.
                if (imgInfos.Count == 0 || imgInfos.Count == Controller.Model.DataInfos.Count)
                {
                    MessageBox.Show(StrDic.GetStr("ErrorCInit"));
                    Controller.Model.Counter.StopTimeCount();
                    int proj = 9;
                    string count = Controller.Model.Counter.Output();
                    My.MainForm.CommitData(proj, count, false);
                    return;
                }

                #region 判断新一页的数据是否一致
                // One InpDataInfo is built per comma-separated dependency step, in DepCmd order,
                // all from the image after the current data index.
                string[] depCmds = My.MainForm.DepCmd.Split(',');
                ImageInfo imgInfo = imgInfos[Controller.Model.CurrentDataIndex + 1];
                List<InpDataInfo> dataInfos = new List<InpDataInfo>();
                for (int i = 0; i < depCmds.Length; i++)
                {
                    InpDataInfo idi = new InpDataInfo();
                    idi.SetInfo(imgInfo.GetDataByType(depCmds[i]));
                    dataInfos.Add(idi);
                }
                string data = "";
                // RST takes the second step's data as is, so DepCmd needs at least two entries in
                // that case. Otherwise each later step's differences are merged into the first,
                // and any step with more items than the first is skipped.
                if (My.MainForm.Cmd == "RST")
                {
                    data = dataInfos[1].Data;
                }
                else
                {
                    for (int i = 1; i < depCmds.Length; i++)
                    {
                        if (dataInfos[0].ItemCnt >= dataInfos[i].ItemCnt)
                        {
                            dataInfos[0].GetDiffData(dataInfos[i]);
                        }
                    }
                    data = dataInfos[0].Data;
                }

                #endregion
                this.Controller.Model.AddDataInfo("", data, My.MainForm.WorkName);
                Controller.Model.Write("NextPageCount", false);
                this.Controller.Model.CurrentDataIndex += 1;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                // This runs on success, on the early return and after an error, so the tool does
                // not stay active.
                DeactivateTool();
            }
        }
    }


    class AutoGenFuncs
    {
        public string YBGenCode(string prevCode)
        {
            try
            {
                // Codes shorter than nine characters or containing '?' give an empty result, and
                // so does any parse failure, through the catch.
                if (prevCode.Length < 9)
                {
                    return "";
                }
                if (prevCode.IndexOf('?') >= 0)
                {
                    return "";
                }
                // For "123456780" the value is 12345679. The weighted sum is
                // 1*3+2+3*3+4+5*3+6+7*3+9 = 69, so the check digit is 9 and the result is
                // "123456799". If the incremented value has fewer than eight digits, indexing
                // digits throws and the result is empty.
                int val = Convert.ToInt32(prevCode.Substring(0, 8)) + 1;
                char[] digits = val.ToString().ToCharArray();
                int totSum = 0;
                for (int i = 0; i < 8; i++)
                {
                    if (i % 2 == 0)
                    {
                        totSum += Convert.ToInt32(digits[i].ToString()) * 3;
                    }
                    else
                    {
                        totSum += Convert.ToInt32(digits[i].ToString());
                    }
                }

                return val.ToString() + Convert.ToString(totSum % 10);
            }
            catch
            {
                return "";
            }

        }
    }
}
