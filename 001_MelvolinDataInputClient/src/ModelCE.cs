/*
 * Loads a data file for comparing two entries of each image, named by the two types in DepCmd.
 * Only images with a valid flag of 1 are read, and an image is kept only when its two entries
 * differ in data or in questions after normalising. Each kept image gets an optional P prompt
 * record, the first entry's question info, its template properties and its format view. Load
 * returns false on a file error, a bad DepCmd or an exception; SaveDataFile writes nothing and
 * reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvolin.DataInput.Client
{
    internal class ModelCE : ModelBase
    {
        public ModelCE(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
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
                // IsHavePrompt is checked before the entry step is added.
                bool havePrompt = IsHavePrompt(entryData);

                ImageInfos.Clear();

                entryData.addEntryStep(WorkName, TypistId);
                //判断配置是否合法
                string[] cmds = DepCmd.Split(',');
                // Exactly two types are needed, because the comparison reads records [0] and [1].
                if (cmds.Length != 2)
                {
                    return false;
                }
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    if (entryData.getImgVByID(i) == 1)
                    {
                        ImageInfo info = new ImageInfo();
                        info.ID = i;
                        info.FileName = entryData.getImgNByID(i);
                        info.LastType = entryData.getImgLTByID(i);
                        List<DataInfo> lstDataInfos = new List<DataInfo>();
                        foreach (string s in cmds)
                        {
                            string data = "";
                            entryData.getDataByT(i, s, ref data);

                            DataInfo dataInfo = new DataInfo();
                            dataInfo.FileName = info.FileName;
                            dataInfo.Data = data;
                            dataInfo.Type = s;
                            dataInfo.TypistId = entryData.getTypist(s);
                            lstDataInfos.Add(dataInfo);
                            dataInfo.QuesInfo = entryData.GetQuestionInfo(i, s);
                        }
                        info.DataInfos = lstDataInfos;
                        // Images whose two entries agree are left out. Positions in ImageInfos can
                        // therefore differ from the file's image numbers, which stay in info.ID.
                        if (!CompareData(lstDataInfos[0].Data, lstDataInfos[1].Data)||
                            !CompareQues(lstDataInfos[0].QuesInfo, lstDataInfos[1].QuesInfo))
                        {
                            #region Prompt

                            if (havePrompt)
                            {
                                string data = "";
                                // getDataByT returns the tag it found; any tag other than "P"
                                // means no prompt, so the data is cleared. The prompt becomes a
                                // third DataInfo with typist "sys".
                                string cmdTag = entryData.getDataByT(i, "P", ref data);
                                if (cmdTag != "P")
                                {
                                    data = "";
                                }
                                DataInfo dataInfo = new DataInfo();
                                dataInfo.FileName = info.FileName;
                                dataInfo.Data = data;
                                dataInfo.Type = "P";
                                dataInfo.TypistId = "sys";
                                info.DataInfos.Add(dataInfo);
                            }
                            #endregion
                            #region 解析QuestionInfo

                            if (lstDataInfos[0].QuesInfo != "")
                            {
                                // Question info is taken from the first entry only.
                                info.QuestionInfo.SetQuestionInfo(lstDataInfos[0].QuesInfo);
                            }
                            #endregion

                            //调节参数
                            
                            int preTmp=0;
                            int preTmpIdx=0;
                            // The two out values select the template whose property names and
                            // values are copied onto the image.
                            entryData.getTempCtrlByID(i, ref preTmp, ref preTmpIdx);

                            foreach (string name in entryData.getIPropNames(preTmp, preTmpIdx))
                            {
                                info[name] = entryData.getIPropValue(preTmp, preTmpIdx, name);
                            }
                            info.FmtView = entryData.GetImgFV(i);
                            ImageInfos.Add(info);
                        }
                    }
                }
                // Hands the loaded images to the view's picture control.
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
            return true;
        }

        /// <summary>
        /// Exact equality passes at once. Otherwise, when both have the same item count, trailing
        /// ASCII and full-width spaces are trimmed from each item before recombining. Example:
        /// items ["ab ", "c"] and ["ab", "c"] compare equal. When the counts differ, nothing is
        /// trimmed.
        /// </summary>
        private bool CompareData(string data1, string data2)
        {
            if (data1 == data2)
            {
                return true;
            }
            List<string> lst1 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(data1);
            List<string> lst2 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(data2);
            if (lst1.Count == lst2.Count)
            {
                for (int i = 0; i < lst1.Count; i++)
                {
                    lst1[i] = lst1[i].TrimEnd(new char[] { ' ', '　' });
                    lst2[i] = lst2[i].TrimEnd(new char[] { ' ', '　' });
                }
            }
            data1 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(lst1);
            data2 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(lst2);
            if (data1 == data2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Missing positions count as "", so ["1"] and ["1", ""] compare equal.
        /// </summary>
        private bool CompareQues(string ques1, string ques2)
        {
            if (ques1 == ques2)
            {
                return true;
            }
            List<string> lst1 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(ques1);
            List<string> lst2 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(ques2);
            int count = Math.Max(lst1.Count, lst2.Count);
            for (int i = 0; i < count; i++)
            {
                string q1 = "";
                string q2 = "";
                if (i < lst1.Count)
                {
                    q1 = lst1[i];
                }
                if (i < lst2.Count)
                {
                    q2 = lst2[i];
                }
                if (q1 != q2)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
