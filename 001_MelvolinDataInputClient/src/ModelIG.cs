/*
 * Loads and saves a data file for the IG step. Loading adds the WorkName step and keeps only
 * images whose getImgVByID value is 1 and whose GetIgnoreCmds value is not empty. When adding the
 * step returns -1, existing WorkName data is restored into DataInfos in image order. Restoring
 * stops at the first image without such data, and CurrentDataIndex is set to the last restored
 * record. Saving writes back each DataInfo whose data differs from its StardValue, or whose
 * question info has changed, and then saves the file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 入力グループモデル
    /// </summary>
    internal class ModelIG : ModelBase
    {
        public ModelIG(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        { }

        /// <summary>
        /// データファイルをロードを行う。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>成功フラグ</returns>
        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                entryData = new EntryData();
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                DataFile = fileName;
                bool isHavePrompt = IsHavePrompt(entryData);
                ImageInfos.Clear();

                //発呼前のワークなしの場合、ワーク段階を追加
                bool needSaveData = false;
                // A -1 result from addEntryStep turns on the restore step below; any other result
                // leaves DataInfos untouched.
                if (entryData.addEntryStep(WorkName, TypistId) == -1)
                {
                    needSaveData = true;
                }
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    if (entryData.getImgVByID(i) != 1 || entryData.GetIgnoreCmds(i) == "")
                        continue;

                    ImageInfo imgInfo = new ImageInfo();
                    imgInfo.ID = i;
                    imgInfo.FileName = entryData.getImgNByID(i);
                    imgInfo.LastType = entryData.getImgLTByID(i);

                    List<DataInfo> tmp = new List<DataInfo>();

                    string data = "";
                    entryData.getLastData(i, ref data);
                    DataInfo ai = new DataInfo();
                    ai.FileName = imgInfo.FileName;
                    ai.Data = data;
                    // The first entry is typed with DepCmd, whichever step supplied its data.
                    ai.Type = DepCmd;
                    tmp.Add(ai);

                    imgInfo.DataInfos = tmp;
                    //提示中入力値を設定
                    if (isHavePrompt)
                    {
                        data = "";
                        string type = entryData.getDataByT(i, "P", ref data);
                        if (type != "P")
                        {
                            data = "";
                        }
                        ai = new DataInfo();
                        ai.FileName = imgInfo.FileName;
                        ai.Data = data;
                        ai.Type = "P";
                        ai.TypistId = "sys";
                        imgInfo.DataInfos.Add(ai);
                    }
                    //QuestionInfoを取得
                    string QuestionInfo = entryData.GetQuestionInfo(i, "");
                    if (QuestionInfo != "")
                    {
                        imgInfo.QuestionInfo.SetQuestionInfo(QuestionInfo);
                    }
                    //プロパティを取得
                    int ctrlIdx = 0;
                    int lastStep = 0;
                    entryData.getTempCtrlByID(i, ref ctrlIdx, ref lastStep);
                    List<string> Names = entryData.getIPropNames(ctrlIdx, lastStep);
                    foreach (string propertity in Names)
                    {
                        imgInfo[propertity] = entryData.getIPropValue(ctrlIdx, lastStep, propertity).Trim();
                    }
                    //FormatView
                    imgInfo.FmtView = entryData.GetImgFV(i);
                    ImageInfos.Add(imgInfo);
                }
                if (needSaveData)
                {
                    for (int i = 0; i < ImageInfos.Count; i++)
                    {
                        string data = "";
                        // Restoring stops at the first image without WorkName data, so DataInfos
                        // holds only a leading run of images. Example: data for images 0 and 1 but
                        // not image 2 gives two DataInfos and a CurrentDataIndex of 1.
                        if (entryData.getDataByT(ImageInfos[i].ID, WorkName, ref data) == WorkName)
                        {
                            DataInfo di = new DataInfo();
                            di.FileName = ImageInfos[i].FileName;
                            di.Data = data;
                            di.Type = WorkName;
                            DataInfos.Add(di);
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (DataInfos.Count > 0)
                    {
                        CurrentDataIndex = DataInfos.Count - 1;
                    }
                }
                InpView.picImage.SetImgs(mImageInfos);
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// データファイルをセーブを行う。
        /// </summary>
        /// <returns>成功フラグ</returns>
        public override bool SaveDataFile()
        {
            try
            {
                // DataInfos[i] is paired with ImageInfos[i] by position, so DataInfos must not be
                // longer than ImageInfos.
                for (int i = 0; i < DataInfos.Count; i++)
                {
                    // The stored question info is read with the input view's DepCmd and compared
                    // with the question info held on the image.
                    string QuestionInfo = entryData.GetQuestionInfo(ImageInfos[i].ID, InpView.DepCmd);
                    //入力値が変更あるかどうかのチェック
                    if (!DataInfos[i].Data.Equals(DataInfos[i]["StardValue"]) ||
                        QuestionInfo != ImageInfos[i].QuestionInfo.QuesInfo)
                    {
                        // When addData reports false, the entry is written through editData
                        // instead, so an existing entry is overwritten.
                        if (!entryData.addData(ImageInfos[i].ID, DataInfos[i].Type, DataInfos[i].Data, ImageInfos[i].QuestionInfo.QuesInfo))
                        {
                            entryData.editData(ImageInfos[i].ID, DataInfos[i].Type, DataInfos[i].Data, ImageInfos[i].QuestionInfo.QuesInfo);
                        }
                    }
                }
                // The result of saveDataFile is returned as is. Any exception is shown in a
                // message box and returns false.
                return entryData.saveDataFile(DataFile);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
        }
    }
}
