/*
 * Turns a loaded EntryData file into the lists the input view works on. ModelSMTE keeps visible
 * images whose data for one command still carries a mark character, or whose ignore list names
 * that command, and pairs each with an editable DataInfo. ModelRST loads two commands per visible
 * image and keeps only the images where the two entries disagree. Both call loadDataFile on a new
 * EntryData, reset ImageInfos and pass the kept images to picImage.SetImgs (ModelSMTE only when
 * TypistId is non-empty); any exception is shown in a message box and the load returns false.
 * ModelSMTE adds to ImageInfos and DataInfos together so the same index refers to the same image,
 * which its SaveDataFile relies on when it writes changes and ignore flags back before saving;
 * ModelRST's SaveDataFile writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// Model for a single command: each kept image gets a reference entry typed DepCmd and an
	/// editable entry typed WorkName, and DataInfos[i] always belongs to ImageInfos[i].
	/// </summary>
	internal class ModelSMTE : ModelBase
	{
        public ModelSMTE(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId,inpView)
        {
        }
        /// <summary>
        /// Builds a fresh EntryData on every call; a negative result from loadDataFile ends the
        /// load with false before DataFile or ImageInfos are touched.
        /// </summary>
        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                entryData = new MELVOLIN.ZenvoTec.Utils.EntryData();
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                this.DataFile = fileName;

                //是否制作校对提示
                IsHavePrompt(entryData);

                this.ImageInfos.Clear();
                // The entry step is recorded once per load, before any image is scanned.
                entryData.addEntryStep(WorkName, TypistId);
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    // Only images whose visibility flag equals 1 are used, so ImageInfo.ID holds
                    // the entry index i, not the position in ImageInfos; with IDs 0..4 and only 1
                    // and 3 visible, ImageInfos[0].ID is 1.
                    if (entryData.getImgVByID(i) != 1)
                        continue;

                    ImageInfo imageInfo = new ImageInfo();
                    imageInfo.ID = i;
                    imageInfo.FileName = entryData.getImgNByID(i);
                    imageInfo.LastType = entryData.getImgLTByID(i);
                    // PID is stored only when the entry has a non-empty value.
                    string PID = entryData.getPropValue(i, "PID");
                    if (PID != "")
                    {
                        imageInfo.Properties.Add("PID", PID);
                    }

                    // With an empty TypistId no image is added and the picture box is not
                    // refreshed, so the lists stay empty.
                    if (TypistId != "")  //正常录入
                    {
                        bool needInput = false;
                        string data = "";
                        // getDataByT fills data by ref and returns the type it found; the image
                        // needs input only when that type is DepCmd and the data still holds a
                        // mark character, for example "12★4".
                        string dataType = entryData.getDataByT(i, DepCmd, ref data);
                        if (dataType == DepCmd && IsContainsELChar(data))
                        {
                            needInput = true;
                        }
                        // Fallback: GetIgnoreCmds gives a comma-separated list, so with "A,B" and
                        // DepCmd "B" the image is still taken even without a mark character.
                        if (!needInput)
                        {
                            string ignoreCmds = entryData.GetIgnoreCmds(i);
                            if (ignoreCmds != "")
                            {
                                foreach (string cmd in ignoreCmds.Split(','))
                                {
                                    if (cmd == DepCmd)
                                    {
                                        needInput = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (needInput)
                        {
                            // ImageInfos and DataInfos grow together only here, which keeps their
                            // indexes paired for SaveDataFile.
                            ImageInfos.Add(imageInfo);
                            List<DataInfo> dataInfoList = new List<DataInfo>();
                            DataInfo dataInfo = new DataInfo();
                            dataInfo.FileName = imageInfo.FileName;
                            dataInfo.Data = data;
                            dataInfo.Type = DepCmd;
                            dataInfoList.Add(dataInfo);
                            imageInfo.DataInfos = dataInfoList;

                            // The WorkName entry is the one the user edits; StardValue keeps the
                            // loaded text so SaveDataFile can tell whether it changed.
                            dataInfo = new DataInfo();
                            dataInfo.FileName = imageInfo.FileName;
                            dataInfo.Data = data;
                            dataInfo.Type = WorkName;
                            dataInfo["StardValue"] = data;
                            DataInfos.Add(dataInfo);

                            // Question info is applied only when the file has some for DepCmd.
                            string quesInfo = entryData.GetQuestionInfo(i, DepCmd);
                            if (quesInfo != "")
                            {
                                imageInfo.QuestionInfo.SetQuestionInfo(quesInfo);
                            }
                            int b = 0;
                            int L = 0;
                            // getTempCtrlByID fills b and L by ref; the pair selects which
                            // property names and values are copied, and the values are trimmed.
                            entryData.getTempCtrlByID(i, ref b, ref L);
                            foreach (string v in entryData.getIPropNames(b, L))
                            {
                                imageInfo[v] = entryData.getIPropValue(b, L, v).Trim();
                            }
                            imageInfo.FmtView = entryData.GetImgFV(i);
                        }
                    }
                }
                if (TypistId != "")
                {
                    My.MainForm.picImage.SetImgs(mImageInfos);
                }
                return true;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
                return false;
            }
        }
        /// <summary>
        /// Returns true as soon as any character is U+2605 or the control character 7; an empty
        /// string gives false without scanning.
        /// </summary>
        private bool IsContainsELChar(string value)
        {
            if (value == "")
                return false;
            char[] chars = value.ToCharArray();
            char bellChar = Convert.ToChar(7);
            foreach (char ch in chars)
            {
                if (ch == '\u2605' || ch == bellChar)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Walks DataInfos by index and reads ImageInfos at the same index; the stored question
        /// text is fetched for the command in My.MainForm.DepCmd to compare with the edited one.
        /// </summary>
        public override bool SaveDataFile()
        {
            try
            {
                for (int i = 0; i < this.DataInfos.Count; i++)
                {
                    string quesInfo = entryData.GetQuestionInfo(ImageInfos[i].ID, My.MainForm.DepCmd);
                    // Data is written only when the text differs from its StardValue snapshot or
                    // the question info changed, so unedited entries are left as loaded.
                    if (!DataInfos[i].Data.Equals(DataInfos[i]["StardValue"]) || quesInfo != ImageInfos[i].QuestionInfo.QuesInfo)
                    {
                        // addData is tried first; when it returns false, editData writes the same
                        // values instead.
                        if (!entryData.addData(ImageInfos[i].ID, DataInfos[i].Type, DataInfos[i].Data, ImageInfos[i].QuestionInfo.QuesInfo))
                        {
                            entryData.editData(ImageInfos[i].ID, DataInfos[i].Type, DataInfos[i].Data, ImageInfos[i].QuestionInfo.QuesInfo);
                        }
                    }
                    // The ignore flag is written for each entry on every save, set from
                    // ImageAlertFlg, whether or not the data changed.
                    if (ImageInfos[i].ImageAlertFlg)
                    {
                        entryData.SetIgnoreD(ImageInfos[i].ID, DataInfos[i].Type, true);
                    }
                    else
                    {
                        entryData.SetIgnoreD(ImageInfos[i].ID, DataInfos[i].Type, false);
                    }
                }
                // The save result comes from saveDataFile; an exception is shown and gives false.
                return entryData.saveDataFile(this.DataFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
        }
	}
    /// <summary>
    /// Model that compares two typists' entries for the same images and keeps only those where they
    /// differ.
    /// </summary>
    internal class ModelRST : ModelBase
    {
        public ModelRST(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }
        public override bool LoadDataFile(string fileName, string workName, string DepCmd, string typist)
        {
            try
            {
                this.entryData = new MELVOLIN.ZenvoTec.Utils.EntryData();
                if (this.entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                this.DataFile = fileName;

                this.ImageInfos.Clear();

                // b says whether a prompt is made; it later decides whether a "P" entry is
                // appended to each differing image.
                bool b=IsHavePrompt(entryData);

                // DepCmd must hold exactly two comma-separated commands, such as "A1,A2"; any
                // other count fails the load after the file is loaded and ImageInfos is cleared.
                string[] dpCmds = DepCmd.Split(',');
                if (dpCmds.Length != 2)
                {
                    return false;
                }
                // The answer picture comes from the Base64 "ans" property of entry 0; without it
                // the picture width is set to 1, which ImgPage.CreatePage treats as not to be
                // shown, and any decode failure is ignored.
                if (InpView != null)
                {
                    try
                    {
                        string ansStr = entryData.getPropValue(0, "ans");
                        if (ansStr != "")
                        {
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(Convert.FromBase64String(ansStr));
                            InpView.picImage.AnsPic.AnsImg = System.Drawing.Image.FromStream(ms);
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
                    if (entryData.getImgVByID(i) != 1)
                        continue;

                    ImageInfo imageInfo = new ImageInfo();
                    imageInfo.ID = i; 
                    imageInfo.FileName = entryData.getImgNByID(i);
                    imageInfo.LastType = entryData.getImgLTByID(i);
                    List<DataInfo> dataInfoList = new List<DataInfo>();
                    // One DataInfo per command in DepCmd order, so dataInfoList[0] and [1] are the
                    // two entries being compared; data starts as an empty string before each
                    // lookup.
                    foreach (string dp in dpCmds)
                    {
                        string data = "";
                        entryData.getDataByT(i, dp, ref data);
                        DataInfo dataInfo = new DataInfo();
                        dataInfo.FileName = imageInfo.FileName;
                        dataInfo.Data = data;
                        dataInfo.Type = dp;
                        dataInfo.TypistId = entryData.getTypist(dp);
                        dataInfoList.Add(dataInfo);
                        dataInfo.QuesInfo = entryData.GetQuestionInfo(i, dp);
                    }

                    imageInfo.DataInfos = dataInfoList;
                    List<string> datas1 = ItemsStrUtil.divStr(dataInfoList[0].Data);
                    List<string> datas2 = ItemsStrUtil.divStr(dataInfoList[1].Data);

                    // When the first entry has more items, the second is padded with empty items
                    // and gets the first's line marks at the same positions, so marks do not count
                    // as differences: ["x","$L3","y"] against ["x","z"] turns the second into
                    // ["x","$L3",""].
                    if (datas1.Count > datas2.Count)
                    {
                        for (int j = 0; j < datas1.Count; j++)
                        {
                            if (j >= datas2.Count)
                            {
                                datas2.Add("");
                            }
                            else
                            {
                                if (IsLineMark(datas1[j]))
                                    datas2[j] = datas1[j];
                            }
                        }
                     
                        dataInfoList[1].Data = ItemsStrUtil.combStrs(datas2);
                    }
                    // An image is kept only when the two data strings or the two question infos
                    // differ.
                    if (dataInfoList[0].Data != dataInfoList[1].Data || dataInfoList[0].QuesInfo != dataInfoList[1].QuesInfo)
                    {
                        // With a prompt, a third entry typed "P" and typist "sys" is appended; its
                        // data is cleared when getDataByT does not return type "P".
                        if (b)
                        {
                            string pData = "";
                            string pType = entryData.getDataByT(i, "P", ref pData);
                            if (pType != "P")
                            {
                                pData = "";
                            }

                            DataInfo PdataInfo = new DataInfo();
                            PdataInfo.FileName = imageInfo.FileName;
                            PdataInfo.Data = pData;
                            PdataInfo.Type = "P";
                            PdataInfo.TypistId = "sys";
                            dataInfoList.Add(PdataInfo);
                        }
                        int lineCnt = 0;
                        int lineIdx = 0;
                        // getTempCtrlByID fills lineCnt and lineIdx, which select the property
                        // names and values copied onto the image.
                        entryData.getTempCtrlByID(i,ref lineCnt,ref lineIdx);

                        foreach (string v in entryData.getIPropNames(lineCnt, lineIdx))
                        {
                            imageInfo[v] = entryData.getIPropValue(lineCnt, lineIdx, v);
                        }
                        imageInfo.FmtView = entryData.GetImgFV(i);
                        this.ImageInfos.Add(imageInfo);
                    }
                }
                InpView.picImage.SetImgs(mImageInfos);
                return true;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
                return false;
            }
        }
        /// <summary>
        /// Reports success without writing anything to the file.
        /// </summary>
        public override bool SaveDataFile()
        {
            return true;
        }
        /// <summary>
        /// True only for "$L" followed by a positive integer: "$L3" gives true, while "$L0", "$L"
        /// and "$Lx" give false because the value is not above zero or the conversion throws.
        /// </summary>
        private bool IsLineMark(string d)
        {
            if (d.StartsWith("$L"))
            {
                d = d.Substring(2);
                try
                {
                    if (Convert.ToInt32(d) > 0)
                        return true;
                   
                }
                catch { }
            }
            return false;
        }
    }
}
