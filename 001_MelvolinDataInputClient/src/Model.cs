/*
 * Loads an entry data file into the model. It reads the file, sets the answer picture on the input
 * view, and builds an ImageInfo for each image for which getImgVByID returns 1. With a typist,
 * each ImageInfo also gets its template properties, the data records of the DepCmd types, an
 * optional P record and question info. If registering the entry step returns -1, saved WorkName
 * data is reloaded into the model's own DataInfos and the current index moves to the last of these
 * records. Any exception is shown in a message box and the method returns false.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;
using System.Drawing;
using System.IO;

namespace Melvolin.DataInput.Client
{
    public sealed class Model : ModelBase
    {
        public Model(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }
        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                entryData = new EntryData();
                // A negative result returns false before DataFile or the image list change.
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                this.DataFile = fileName;
                // The P record is added only when the data has a prompt and DepCmd is not exactly
                // "P"; with DepCmd "P" the P data arrives through the DepCmd loop instead.
                bool billExists = IsHavePrompt(entryData);
                if ("P" == DepCmd)
                {
                    billExists = false;
                }
                this.ImageInfos.Clear();
                bool extraCE = false;
                // extraCE is set only when a typist is given and addEntryStep returns -1; it
                // decides below whether existing WorkName data is read back.
                if (TypistId != "" && entryData.addEntryStep(WorkName, TypistId) == -1)
                {
                    extraCE = true;
                }
                if (this.InpView != null)
                {
                    try
                    {
                        // Property "ans" of entry 0 holds a Base64 image. When it is empty, the
                        // answer picture is narrowed to 1 pixel, and decoding errors do not stop
                        // loading.
                        string strBase64 = entryData.getPropValue(0, "ans");
                        if (strBase64 != "")
                        {
                            MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(strBase64));
                            this.InpView.picImage.AnsPic.AnsImg = Image.FromStream(stream);
                        }
                        else
                        {
                            this.InpView.picImage.AnsPic.Width = 1;
                        }
                    }
                    catch { }
                }
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    if (entryData.getImgVByID(i) != 1)
                    {
                        continue;
                    }
                    // For work names containing "SAE", only the first and last image indexes are
                    // kept, provided they passed the check above. Example: 5 images → indexes 0
                    // and 4.
                    if (WorkName.Contains("SAE"))
                    {
                        if (i != 0 && i != entryData.getImgsCnt() - 1)
                        {
                            continue;
                        }
                    }
                    ImageInfo imageInfo = new ImageInfo();
                    imageInfo.ID = i;
                    imageInfo.FileName = entryData.getImgNByID(i);
                    imageInfo.LastType = entryData.getImgLTByID(i);
                    this.ImageInfos.Add(imageInfo);
                    // Everything below needs a typist; without one an ImageInfo holds only its ID,
                    // file name and last type.
                    if (TypistId != "")
                    {
                        int ctrlID, pageID;
                        ctrlID = pageID = 0;
                        // ctrlID and pageID locate the image's template, whose properties are
                        // copied into the ImageInfo by name.
                        entryData.getTempCtrlByID(i, ref ctrlID, ref pageID);
                        foreach (String name in entryData.getIPropNames(ctrlID, pageID))
                        {
                            imageInfo[name] = entryData.getIPropValue(ctrlID, pageID, name);
                        }
                        imageInfo.FmtView = entryData.GetImgFV(i);
                        List<DataInfo> DataInfos = new List<DataInfo>();
                        if (!String.IsNullOrEmpty(DepCmd))
                        {
                            string[] DepCmds = DepCmd.Split(',');
                            foreach (string cmd in DepCmds)
                            {
                                String result = "";
                                // Data is requested as "T" + type, and a returned type of either
                                // the bare or the prefixed name is accepted. Any other result
                                // skips that type, and Type stores the bare name.
                                string entryTyp = entryData.getDataByT(i, "T" + cmd, ref result);
                                if (entryTyp != cmd && entryTyp != "T" + cmd)
                                {
                                    continue;
                                }
                                DataInfo dataInfo = new DataInfo();
                                dataInfo.FileName = imageInfo.FileName;
                                dataInfo.Data = result;
                                dataInfo.Type = cmd;
                                dataInfo.TypistId = entryData.getTypist(entryTyp); //GetTypist
                                DataInfos.Add(dataInfo);
                                dataInfo.QuesInfo = entryData.GetQuestionInfo(i, entryTyp); //GetQuesInfo
                            }
                        }
                        imageInfo.DataInfos = DataInfos;
                        // With billExists every kept image gets a P record with typist "sys", with
                        // empty data when the image has no P data.
                        if (billExists)
                        {
                            string result = "";
                            string entryTyp = entryData.getDataByT(i, "P", ref result);
                            if (entryTyp != "P")
                            {
                                result = "";
                            }
                            DataInfo dataInfo = new DataInfo();
                            dataInfo.FileName = imageInfo.FileName;
                            dataInfo.Data = result;
                            dataInfo.Type = "P";
                            dataInfo.TypistId = "sys";
                            imageInfo.DataInfos.Add(dataInfo);
                        }
                        //2011-07-27 添加质疑信息取得
                        string strQ = entryData.GetQuestionInfo(i, WorkName);
                        // Question info for WorkName takes precedence; the whole DepCmd string is
                        // used only when that is empty.
                        if (strQ != "")
                        {
                            imageInfo.QuestionInfo.SetQuestionInfo(strQ);
                        }
                        else if(DepCmd != "")
                        {
                            strQ = entryData.GetQuestionInfo(i, DepCmd);
                            if (strQ != "")
                            {
                                imageInfo.QuestionInfo.SetQuestionInfo(strQ);
                            }
                        }
                        
                        if (extraCE)
                        {
                            string result = "";
                            // Only images whose WorkName data is found get a record, so DataInfos
                            // can be shorter than ImageInfos and indexes line up only while every
                            // earlier image has one.
                            if (entryData.getDataByT(i, WorkName, ref result) == WorkName)
                            {
                                DataInfo dataInfo = new DataInfo();
                                dataInfo.FileName = imageInfo.FileName;
                                dataInfo.Data = result;
                                dataInfo.Type = WorkName;
                                this.DataInfos.Add(dataInfo);
                            }
                        }
                    }
                }
                if (TypistId == "")
                {
                    return true;
                }

                // The current index goes to the last reloaded record so that input resumes there;
                // with no records it is left unchanged.
                InpView.picImage.SetImgs(this.ImageInfos);
                if (this.DataInfos.Count > 0)
                {
                    this.CurrentDataIndex = this.DataInfos.Count - 1;
                }
                return true;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
                return false;
            }
        }
    }
}
