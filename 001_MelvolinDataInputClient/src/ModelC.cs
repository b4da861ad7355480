/*
 * Loads an entry data file and keeps only the images where the versions entered under the DepCmd
 * steps disagree. LoadDataFile builds one DataInfo per step for each image, and CompareData and
 * CompareQues decide whether those versions match. When a typist id is given, kept images also get
 * a prompt entry, question info, template properties and a format view. Images that already hold
 * WorkName data are then gathered into DataInfos, with CurrentDataIndex moved to the last of them,
 * and the images are handed to the view's picture box. Any exception is shown in a message box and
 * makes the load return false.
 */
#region using
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using MELVOLIN.ZenvoTec.Utils;
#endregion using

namespace Melvolin.DataInput.Client
{
    public sealed class ModelC : ModelBase
    {
        public ModelC(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }
		
        private bool CompareData(string data1, string data2)
        {
            if (data1 == data2)
            {
                return true;
            }

            List<string> lists1 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(data1);
            List<string> lists2 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(data2);
            // ignore the ' ' and '　' char.
            if (lists1.Count == lists2.Count)
            {
                for (int i = 0; i < lists1.Count; i++)
                {
                    // delete the 'ignore' char.
                    lists1[i] = lists1[i].TrimEnd(new char[2]{' ','\u3000'});
                    lists2[i] = lists2[i].TrimEnd(new char[2]{' ','\u3000'});
                }
            }
            data1 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(lists1);
            data2 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(lists2);
            if (data1 == data2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares item by item, treating missing items as "" without trimming, so ["x"] and
        /// ["x",""] are equal: at index 1 both sides are "".
        /// </summary>
        private bool CompareQues(string ques1, string ques2)
        {
            if (ques1 == ques2)
            {
                return true;
            }

            List<string> lists1 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(ques1);
            List<string> lists2 = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(ques2);

            int total = Math.Max(lists1.Count, lists2.Count);
            for (int i = 0; i < total; i++)
            {
                string tmp1 = "";
                string tmp2 = "";
                if (i < lists1.Count)
                {
                    tmp1 = lists1[i];
                }
                if (i < lists2.Count)
                {
                    tmp2 = lists2[i];
                }
                if (tmp1 != tmp2)
                {
                    return false;
                }
            }

            return true;
        }
		public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId) 
		{
			try {
				
				entryData = new EntryData();
				// On a negative load result it returns false before ImageInfos is cleared, so
				// earlier images remain.
				if (entryData.loadDataFile(fileName)<0) {
					return false;
				}
                DataFile = fileName;
                bool binPrompt = IsHavePrompt(entryData);

				ImageInfos.Clear();
				bool IsAddEntryStep = false;
				// IsAddEntryStep is true only when addEntryStep returns -1; it later decides
				// whether existing WorkName data is gathered.
				if (TypistId != "" && entryData.addEntryStep(WorkName, TypistId) == -1) {
					IsAddEntryStep = true;
				}
				// At least two comma-separated steps are needed; with "1,2" the T1 and T2 data are
				// compared, and "1" alone returns false.
				string[] listDepCmd = DepCmd.Split(',');
				if (listDepCmd.Length < 2) {
					return false;
				}

                if (InpView != null)
                {
                    string strAnsImg;
                    try
                    {
                        // The "ans" property of record 0 holds a base64 image; any decoding or
                        // loading error is swallowed, and the loop below still runs.
                        strAnsImg = entryData.getPropValue(0, "ans");
                        if (strAnsImg != "")
                        {
                            MemoryStream ms = new MemoryStream(Convert.FromBase64String(strAnsImg));
                            InpView.picImage.AnsPic.AnsImg = System.Drawing.Image.FromStream(ms);
                        }
                        else
                        {
			//避免同时对作业导入导出时，影像会跑掉（answer的影像位置会跑到影像中间），宽度置为1则不显示
			InpView.picImage.AnsPic.Width = 1;
                        }
                    }
                    catch
                    {
                    }
                }

				for (int i = 0; i < entryData.getImgsCnt(); i++) {
                    // Images whose getImgVByID value is 0 are skipped. A value of 2 keeps the
                    // image only if OCRE data exists, and that data becomes the fallback
                    // imgTmpDataFile.
                    if (entryData.getImgVByID(i) != 0)
                    {
                        string imgTmpDataFile = "";
                        if (entryData.getImgVByID(i) == 2)
                        {
                            string tmpDataType = entryData.getDataByT(i, "OCRE", ref imgTmpDataFile);
                            if (tmpDataType != "OCRE")
                            {
                                continue;
                            }
                        }

						ImageInfo imageInfo = new ImageInfo();
						imageInfo.ID = i;
						imageInfo.FileName = entryData.getImgNByID(i);
                        imageInfo.LastType = entryData.getImgLTByID(i);

						List<DataInfo> dataInfos = new List<DataInfo>();
						string IgCmds = entryData.GetIgnoreCmds(i);
						if (IgCmds != "") {
							imageInfo.SetIgnoreCmds(IgCmds);
							IgCmds = "," + IgCmds + ",";
						}
						foreach(string cmd in listDepCmd){
							string tmpDataFile = "";
                            string dataType = entryData.getDataByT(i, "T" + cmd, ref tmpDataFile);
							DataInfo dataInfo = new DataInfo();
							dataInfo.FileName = imageInfo.FileName;
							dataInfo.Data = tmpDataFile;
                            // If the returned type is neither cmd nor "T"+cmd and OCRE data
                            // exists, the OCRE data is used; for cmd "1", a return of "T1" keeps
                            // the typed data.
                            if (dataType != cmd && dataType != "T" + cmd && imgTmpDataFile != "")
                            {
                                dataInfo.Data = imgTmpDataFile;
                            }
                            else
                            {
                                dataInfo.Data = tmpDataFile;
                            }
							dataInfo.Type = cmd;
							// The typist is looked up by the type actually returned, not by cmd.
							dataInfo.TypistId = entryData.getTypist(dataType);
							dataInfos.Add(dataInfo);
                                dataInfo.QuesInfo = entryData.GetQuestionInfo(i, dataType);
						}
						imageInfo.DataInfos = dataInfos;
						bool bDatasSame = false;
						// Each step is compared with the first; the first mismatch in data or
						// question info marks the image as differing, and images where all agree
						// are dropped.
						for (int j = 1; j < listDepCmd.Length; j++) {
							if (!CompareData(dataInfos[0].Data, dataInfos[j].Data) || !CompareQues(dataInfos[0].QuesInfo, dataInfos[j].QuesInfo)) {
								bDatasSame = true;
								break;
							}
						}
						if (bDatasSame) {
							ImageInfos.Add(imageInfo);
							if (TypistId != "") {
                                if (binPrompt)
                                {
                                    string tmpDataFile = "";
                                    string dataType = entryData.getDataByT(i, "P", ref tmpDataFile);
                                    // Without "P" data an empty P entry is still added, typed
                                    // "sys" and appended after the step entries, so the DepCmd
                                    // order of indices is kept.
                                    if (dataType != "P")
                                    {
                                        tmpDataFile = "";
                                    }

                                    DataInfo dataInfo = new DataInfo();
                                    dataInfo.FileName = imageInfo.FileName;
                                    dataInfo.Data = tmpDataFile;
                                    dataInfo.Type = "P";
                                    dataInfo.TypistId = "sys";
                                    imageInfo.DataInfos.Add(dataInfo);
                                }

								// Question info is taken from the first step only.
								if (dataInfos[0].QuesInfo != "") {
									imageInfo.QuestionInfo.SetQuestionInfo(dataInfos[0].QuesInfo);
								}
                                int cmdID = 0, dataTypeID = 0;
                                // Template ids come back through the ref arguments; each property
                                // of that template is copied into the image by name.
                                entryData.getTempCtrlByID(i,ref cmdID,ref dataTypeID);
                                IList<string> iprops= entryData.getIPropNames(cmdID,dataTypeID);
                                foreach (string iProp in iprops)
                                {
                                    imageInfo[iProp] = entryData.getIPropValue(cmdID, dataTypeID, iProp);
                                }
								imageInfo.FmtView = entryData.GetImgFV(i);
							}
						}
					}
				}
				// Without a typist the method returns before SetImgs, so the view is not updated.
				if (TypistId == "") {
					return true;
				}
				if (IsAddEntryStep) {
					for (int i = 0; i < ImageInfos.Count; i++) {
						string tmpDataFile = "";
						// Only kept images are searched; with three having WorkName data,
						// CurrentDataIndex becomes 2.
						if (entryData.getDataByT(ImageInfos[i].ID, WorkName, ref tmpDataFile) == WorkName) {
							DataInfo dataInfo = new DataInfo();
							dataInfo.FileName = ImageInfos[i].FileName;
							dataInfo.Data = tmpDataFile;
							dataInfo.Type = WorkName;
							DataInfos.Add(dataInfo);
						}
					}
					if (DataInfos.Count > 0) {
						CurrentDataIndex = DataInfos.Count - 1;
					}
				}
				InpView.picImage.SetImgs(mImageInfos);
				return true;
			}
			catch (Exception e) {
				MessageBox.Show(e.ToString());
				return false;
			}
		}
	}
}
