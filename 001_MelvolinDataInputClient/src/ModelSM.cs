/*
 * Loads an entry data file into image and data lists for one input session, and writes edited
 * values back. LoadDataFile builds a fresh EntryData, records a work step for the typist and shows
 * the answer image if one is stored. It then creates an ImageInfo for each image whose visibility
 * value is 1. When a typist id is given, it also adds to DataInfos an editable DataInfo that keeps
 * its loaded text under "StardValue". SaveDataFile pairs DataInfos and ImageInfos by index and
 * writes back only entries whose text or question info differs from what was loaded.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using MELVOLIN.ZenvoTec.Utils;



namespace Melvolin.DataInput.Client
{
    public sealed class ModelSM : ModelBase
    {
        public ModelSM(String dataFile,String WorkName, String DepCmd, String TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }

        /// <summary>
        /// Returns false when the loader reports a negative result, or after showing any exception
        /// in a message box; DataFile is set only after a successful load.
        /// </summary>
        public override bool LoadDataFile(String fileName, String WorkName,
                                       String DepCmd, String TypistId)
        {
            try
            {
                entryData = new MELVOLIN.ZenvoTec.Utils.EntryData();
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }

                this.DataFile = fileName;
                // Decides once for the whole file whether each image also gets a "P" entry.
                bool IsHave = IsHavePrompt(entryData);
                ImageInfos.Clear();
                entryData.addEntryStep(WorkName, TypistId);

                if (InpView != null)
                {
                    try
                    {
                        // The answer image is Base64 text in the "ans" property of index 0; when
                        // it is empty, the picture is narrowed to width 1, and any decode failure
                        // is ignored so loading continues.
                        string strAnsData = entryData.getPropValue(0, "ans");
                        if (strAnsData != "")
                        {
                            MemoryStream ms = new MemoryStream(Convert.FromBase64String(strAnsData));
                            InpView.picImage.AnsPic.AnsImg = Image.FromStream(ms);
                        }
                        else
                        {
                            InpView.picImage.AnsPic.Width = 1;
                        }
                    }
                    catch { }
                }
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    // Skipped images leave gaps, so ID keeps the file index: if image 1 is
                    // skipped, image 2 sits at list position 1 with ID 2.
                    if (entryData.getImgVByID(i) == 1)
                    {
                        ImageInfo info = new ImageInfo();
                        info.ID = i;
                        info.FileName = entryData.getImgNByID(i);
                        info.LastType = entryData.getImgLTByID(i);
                        string PID = entryData.getPropValue(i, "PID");
                        if (PID != "")
                        {
                            info.Properties.Add("PID", PID);
                        }
                        ImageInfos.Add(info);
                        // With an empty typist id only image metadata is gathered, and the method
                        // returns before SetImgs.
                        if (TypistId != "")
                        {
                            List<DataInfo> _dataInfos = new List<DataInfo>();

                            String datatype = "";
                            String strData = "";

                            // Without DepCmd the latest data is read; otherwise the data typed "T"
                            // plus DepCmd, e.g. "T2" for DepCmd "2".
                            if (String.IsNullOrEmpty(DepCmd))
                            {
                                entryData.getLastData(i, ref strData);
                            }
                            else
                            {
                                entryData.getDataByT(i, "T" + DepCmd, ref strData);
                            }

                            // The same text goes into two objects: one typed DepCmd in the image's
                            // own list, and one typed WorkName in the model's DataInfos, which is
                            // the value that gets edited and saved.
                            DataInfo stdData = new DataInfo();

                            stdData.FileName = info.FileName;
                            stdData.Data = strData;
                            stdData.Type = DepCmd;
                            _dataInfos.Add(stdData);

                            info.DataInfos = _dataInfos;

                            stdData = new DataInfo();
                            stdData.FileName = info.FileName;
                            stdData.Data = strData;
                            stdData.Type = WorkName;
                            // Holds the loaded text so SaveDataFile can tell whether the entry was
                            // edited.
                            stdData["StardValue"] = strData;
                            this.DataInfos.Add(stdData);

                            if (IsHave)
                            {
                                strData = "";
                                datatype = entryData.getDataByT(i, "P", ref strData);

                                // getDataByT returns the type it found; any type other than "P"
                                // counts as no prompt data.
                                if (datatype != "P")
                                {
                                    strData = "";
                                }

                                stdData = new DataInfo();
                                stdData.FileName = info.FileName;
                                stdData.Data = strData;
                                stdData.Type = "P";
                                stdData.TypistId = "sys";

                                info.DataInfos.Add(stdData);
                            }

                            string strQtype = entryData.GetQuestionInfo(i, DepCmd);
                            if (strQtype != "")
                            {
                                info.QuestionInfo.SetQuestionInfo(strQtype);
                            }

                            int prev = 0;
                            int next = 0;
                            // prev and next, filled here, select the range from which per-image
                            // properties are read, with values trimmed.
                            entryData.getTempCtrlByID(i, ref prev, ref next);
                            foreach (string strPropName in entryData.getIPropNames(prev, next))
                            {
                                info[strPropName] = entryData.getIPropValue(prev, next, strPropName).Trim();
                            }

                            info.FmtView = entryData.GetImgFV(i);
                        }
                    }
                }

                if (TypistId == "") return true;
                InpView.picImage.SetImgs(mImageInfos);

                return true;
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public override bool SaveDataFile()
        {
            try
            {
                for (int i = 0; i < DataInfos.Count; i++)
                {
                    // DataInfos[i] and ImageInfos[i] are matched by position, which relies on
                    // LoadDataFile, run with a typist id, adding them in the same order.
                    String strQtype = entryData.GetQuestionInfo(ImageInfos[i].ID, My.MainForm.DepCmd);

                    // Unchanged text with unchanged question info is not written.
                    if (!DataInfos[i].Data.Equals(DataInfos[i]["StardValue"]) ||
                        strQtype != ImageInfos[i].QuestionInfo.QuesInfo)
                    {
                        // addData is tried first; when it returns false, editData updates the
                        // existing entry instead.
                        if (!entryData.addData(ImageInfos[i].ID,
                                               DataInfos[i].Type,
                                               DataInfos[i].Data,
                                               ImageInfos[i].QuestionInfo.QuesInfo))
                        {
                            entryData.editData(ImageInfos[i].ID,
                                               DataInfos[i].Type,
                                               DataInfos[i].Data,
                                               ImageInfos[i].QuestionInfo.QuesInfo);
                        }
                    }
                    // The ignore flag is written for every entry on each save, whether or not its
                    // text changed.
                    if (ImageInfos[i].ImageAlertFlg)
                    {
                        entryData.SetIgnoreD(ImageInfos[i].ID, DataInfos[i].Type, true);
                    }
                    else
                    {
                        entryData.SetIgnoreD(ImageInfos[i].ID, DataInfos[i].Type, false);
                    }
                }

                // Returns the write result; any exception above is shown and gives false.
                return entryData.saveDataFile(this.DataFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
    }
}
