/*
 * Loads and saves the quality-check step. Every type listed in DepCmd (at least three) must have
 * data for an image, or the image is skipped. With a typist, each kept image gets one editable
 * DataInfo copied from the last type's entry. When addEntryStep returns -1, saved QCM values are
 * restored into the records and the index moves to the last restored record. Saving writes QCM for
 * each record in order until the first one without it, and it adds or edits data for records
 * marked C or B.
 */
using System;
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    public sealed class ModelQC : ModelBase
    {
        public ModelQC(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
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
                ImageInfos.Clear();
                bool havePrompt = false;
                // An empty TypistId means parse only: no entry step is added and no records are
                // built.
                if (TypistId != "")
                {
                    // A -1 result sets havePrompt, which later triggers the restore of saved QCM
                    // values.
                    if (entryData.addEntryStep(WorkName, TypistId) == -1)
                    {
                        havePrompt = true;
                    }
                }
                //判断配置是否合法
                string[] cmds = DepCmd.Split(',');
                // At least three types are needed.
                if (cmds.Length < 3)
                {
                    return false;
                }
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    ImageInfo info = new ImageInfo();
                    info.ID = i;
                    info.FileName = entryData.getImgNByID(i);
                    info.LastType = entryData.getImgLTByID(i);
                    string cmd = entryData.GetIgnoreCmds(i);
                    if (cmd != "")
                    {
                        info.SetIgnoreCmds(cmd);
                    }
                    bool bHaveData = false;
                    List<DataInfo> lstDataInfos = new List<DataInfo>();
                    for (int j = 0; j < cmds.Length; j++)
                    {
                        string data = "";
                        string Cmd = cmds[j];
                        // A type such as "E2" is looked up as "TE2" and accepted if the returned
                        // tag is "E2" or "TE2". Type keeps the listed name, while the typist and
                        // questions are read with the returned tag.
                        if (Cmd.StartsWith("E"))
                        {
                            Cmd = "T" + Cmd;
                        }
                        string cmdTag = entryData.getDataByT(i, Cmd, ref data);
                        if (cmdTag == cmds[j] || cmdTag == Cmd)
                        {
                            DataInfo dataInfo = new DataInfo();
                            dataInfo.FileName = info.FileName;
                            dataInfo.Data = data;
                            dataInfo.Type = cmds[j];
                            dataInfo.TypistId = entryData.getTypist(cmdTag);
                            lstDataInfos.Add(dataInfo);
                            dataInfo.QuesInfo = entryData.GetQuestionInfo(i, cmdTag);
                        }
                        else
                        {
                            // bHaveData is set when a type is missing; the scan stops and the
                            // image is skipped.
                            bHaveData = true;
                            break;
                        }
                    }
                    if (!bHaveData)
                    {
                        // Kept images are listed even without a typist, but they then get no
                        // DataInfos.
                        ImageInfos.Add(info);
                        info.FmtView = entryData.GetImgFV(i);
                        #region 没有标识符就可以读配置
                        if (TypistId != "")
                        {
                            info.DataInfos = lstDataInfos;
                            DataInfo dataInfo = new DataInfo();
                            dataInfo.FileName = lstDataInfos[0].FileName;
                            // The new record takes the last type's data, type and questions, and
                            // the first entry's file name. One record is appended per kept image,
                            // so DataInfos grows in step with ImageInfos.
                            dataInfo.Data = lstDataInfos[lstDataInfos.Count - 1].Data;
                            dataInfo.Type = lstDataInfos[lstDataInfos.Count - 1].Type;
                            dataInfo.QuesInfo = lstDataInfos[lstDataInfos.Count - 1].QuesInfo;
                            DataInfos.Add(dataInfo);
                            #region 解析QuestionInfo

                            if (dataInfo.QuesInfo != "")
                            {
                                info.QuestionInfo.SetQuestionInfo(dataInfo.QuesInfo);
                            }
                            #endregion
                            int preTmp = 0;
                            int preTmpIdx = 0;
                            entryData.getTempCtrlByID(i, ref preTmp, ref preTmpIdx);

                            foreach (string name in entryData.getIPropNames(preTmp, preTmpIdx))
                            {
                                // Property values are trimmed here.
                                info[name] = entryData.getIPropValue(preTmp, preTmpIdx, name).Trim();
                            }
                        }
                        #endregion
                    }
                }
                //如果没有用户名则只解析，不编辑
                if (TypistId == "")
                {
                    return true;
                }
                if (havePrompt)
                {
                    for (int i = 0; i < ImageInfos.Count; i++)
                    {
                        // Restores QCM in order until an image has none. Example: if images 0 and
                        // 1 have QCM and image 2 does not, CurrentDataIndex ends at 1.
                        string str = entryData.getPropValue(ImageInfos[i].ID, "QCM");
                        if (str == null)
                        {
                            break;
                        }
                        else
                        {
                            DataInfos[i]["QCM"] = str;
                            CurrentDataIndex = i;
                        }
                    }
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

        public override bool SaveDataFile()
        {
            try
            {
                for (int i = 0; i < DataInfos.Count; i++)
                {
                    // Only records up to the first one without QCM are saved; later records are
                    // not written even if they have QCM.
                    if (DataInfos[i]["QCM"] == null)
                    {
                        break;
                    }
                    string str = DataInfos[i]["QCM"];
                    entryData.setPropValue(ImageInfos[i].ID, "QCM", str);
                    // A 'C' or 'B' anywhere in the QCM string saves the data; if addData returns
                    // false, editData updates the existing entry instead.
                    if (str.IndexOf('C') >= 0 || str.IndexOf('B') >= 0)
                    {
                        if (!entryData.addData(ImageInfos[i].ID, My.MainForm.WorkName, DataInfos[i].Data,
                            ImageInfos[i].QuestionInfo.QuesInfo))
                        {
                            entryData.editData(ImageInfos[i].ID, My.MainForm.WorkName, DataInfos[i].Data,
                                ImageInfos[i].QuestionInfo.QuesInfo);
                        }
                    }
                }
                return entryData.saveDataFile(DataFile);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Counts consecutive records with QCM from the current index and returns the position just
        /// after the last one. Example: with the index at 2 and QCM on records 2 and 3 but not 4,
        /// the result is 4. If the current record has none, the result is index + 1.
        /// </summary>
        public override int GetCurFinishPos()
        {
            int currentPos = CurrentDataIndex;
            for (int i = CurrentDataIndex; i < DataInfos.Count; i++)
            {
                if (DataInfos[i]["QCM"] == null)
                {
                    break;
                }
                currentPos = i;
            }
            return currentPos + 1;
        }
    }
}
