/*
 * Loads a data file for a step that works on selected images. Among images with a valid flag of 1,
 * it keeps those whose DepCmd entry contains character 7 or 9733, or whose ignore list names
 * DepCmd. With a typist, each kept image gets a DataInfo holding the DepCmd data and questions, an
 * optional P prompt record, its template properties and its format view. Without a typist, it only
 * builds the image list and returns before updating the picture control.
 */
using System;
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    internal class ModelTE : ModelBase
    {
        public ModelTE(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }

        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                entryData = new MELVOLIN.ZenvoTec.Utils.EntryData();
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                DataFile = fileName;
                // An empty DepCmd fails the load after the file has been read.
                if (DepCmd == "")
                {
                    return false;
                }
                bool havePrompt = IsHavePrompt(entryData);
                if (TypistId != "")
                {
                    entryData.addEntryStep(WorkName, TypistId);
                }
                ImageInfos.Clear();
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    if (entryData.getImgVByID(i) == 1)
                    {
                        ImageInfo info = new ImageInfo();
                        info.ID = i;
                        info.FileName = entryData.getImgNByID(i);
                        info.LastType = entryData.getImgLTByID(i);
                        bool haveData = false;
                        string data = "";
                        string cmdTag = entryData.getDataByT(i, DepCmd, ref data);
                        // The returned tag must equal DepCmd exactly for the content test to
                        // count.
                        if (cmdTag == DepCmd && IsContainsELChar(data))
                        {
                            haveData = true;
                        }
                        if (!haveData)
                        {
                            // Otherwise the image is still kept if DepCmd appears in its
                            // comma-separated ignore list.
                            string cmds = entryData.GetIgnoreCmds(i);
                            if (cmds != "")
                            {
                                string[] strs = cmds.Split(',');
                                foreach (string s in strs)
                                {
                                    if (s == DepCmd)
                                    {
                                        haveData = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (haveData)
                        {
                            ImageInfos.Add(info);
                            #region 没有标识符就可以读配置
                            if (TypistId != "")
                            {
                                List<DataInfo> temDatas = new List<DataInfo>();
                                DataInfo dataInfo = new DataInfo();
                                dataInfo.FileName = info.FileName;
                                dataInfo.Data = data;
                                // Type takes the returned tag, and the typist is set to "sys".
                                dataInfo.Type = cmdTag;
                                dataInfo.TypistId = "sys";
                                temDatas.Add(dataInfo);
                                dataInfo.QuesInfo = entryData.GetQuestionInfo(i, DepCmd);

                                info.DataInfos = temDatas;
                                #region 有P则读

                                if (havePrompt)
                                {
                                    data = "";
                                    // The variables are reused for the prompt lookup; a tag other
                                    // than "P" clears the data.
                                    cmdTag = entryData.getDataByT(i, "P", ref data);
                                    if (cmdTag != "P")
                                    {
                                        data = "";
                                    }
                                    dataInfo = new DataInfo();
                                    dataInfo.FileName = info.FileName;
                                    dataInfo.Data = data;
                                    dataInfo.Type = "P";
                                    dataInfo.TypistId = "sys";
                                    info.DataInfos.Add(dataInfo);
                                }

                                #endregion

                                int preTmp = 0;
                                int preTmpIdx = 0;
                                entryData.getTempCtrlByID(i, ref preTmp, ref preTmpIdx);

                                foreach (string name in entryData.getIPropNames(preTmp, preTmpIdx))
                                {
                                    info[name] = entryData.getIPropValue(preTmp, preTmpIdx, name);
                                }
                                info.FmtView = entryData.GetImgFV(i);
                            }
                            #endregion
                        }
                    }
                }
                //如果没有用户名则只解析，不编辑
                if (TypistId == "")
                {
                    // The parse-only path returns here, so the picture control is not given the
                    // images.
                    return true;
                }
                InpView.picImage.SetImgs(mImageInfos);
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Empty text gives false; any single matching character gives true. Example: "ab" followed
        /// by char 7 returns true.
        /// </summary>
        private bool IsContainsELChar(string value)
        {
            if (value == "")
            {
                return false;
            }
            char[] cs = value.ToCharArray();
            char c = Convert.ToChar(7);
            foreach (char d in cs)
            {
                if (d == c || d == 9733)//9733为星星符
                {
                    return true;

                }
            }
            return false;
        }
    }
}
