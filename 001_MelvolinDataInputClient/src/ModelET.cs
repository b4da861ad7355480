/*
 * Loads a data file into the model for the ET step. When DepCmd is empty, a system step named
 * ETAns is added, and each image's last data is copied into it. A step for WorkName and TypistId
 * is added after that. Each image whose getImgVByID value is 1 becomes an ImageInfo carrying its
 * last data, an optional prompt entry, question info, control properties and format view. The list
 * is then passed to the image viewer. Any exception is shown in a message box and reported as
 * false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 銘柄タイプモデル
    /// </summary>
    internal class ModelET : ModelBase
    {
        public ModelET(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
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
                // A new EntryData is built on every load. If loadDataFile returns a negative
                // result, the load fails before DataFile or ImageInfos change.
                entryData = new EntryData();
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                DataFile = fileName;
                bool isHavePrompt = IsHavePrompt(entryData);
                ImageInfos.Clear();

                //回答フラグがない場合の処理
                if (DepCmd == "")
                {
                    // Only the local DepCmd parameter changes here. It names the new step and is
                    // used later to read question info. If adding the step fails, loading stops
                    // with false.
                    DepCmd = "ETAns";
                    if (entryData.addEntryStep(DepCmd, "Sys") < 0)
                    {
                        return false;
                    }
                    for (int i = 0; i < entryData.getImgsCnt(); i++)
                    {
                        string data = "";
                        entryData.getLastData(i, ref data);
                        //回答への戻すのデータ制限なし
                        entryData.addData(i, DepCmd, data, entryData.GetQuestionInfo(i, ""));
                    }
                }
                //ワークへの戻すのデータ制限確認
                entryData.addEntryStep(WorkName, TypistId);

                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    if (entryData.getImgVByID(i) != 1)
                        continue;

                    ImageInfo imgInfo = new ImageInfo();
                    imgInfo.ID = i;
                    imgInfo.FileName = entryData.getImgNByID(i);
                    imgInfo.LastType = entryData.getImgLTByID(i);

                    List<DataInfo> tmp = new List<DataInfo>();

                    string data = "";
                    // The type returned with the last data becomes the DataInfo's type, so the
                    // first entry records which step supplied its data.
                    string type = entryData.getLastData(i, ref data);
                    DataInfo ai = new DataInfo();
                    ai.FileName = imgInfo.FileName;
                    ai.Data = data;
                    ai.Type = type;
                    tmp.Add(ai);

                    imgInfo.DataInfos = tmp;

                    //提示中入力値を設定
                    if (isHavePrompt)
                    {
                        data = "";
                        type = entryData.getDataByT(i, "P", ref data);
                        // When the file has prompts, the prompt entry is added for every image.
                        // Its data is empty unless the image has a P entry.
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
                    string QuestionInfo = entryData.GetQuestionInfo(i, DepCmd);
                    if (QuestionInfo != "")
                    {
                        imgInfo.QuestionInfo.SetQuestionInfo(QuestionInfo);
                    }

                    //プロパティを取得
                    int ctrlIdx = 0;
                    int lastStep = 0;
                    // Properties come from the control template that getTempCtrlByID selects for
                    // the image, and their values are trimmed.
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
                InpView.picImage.SetImgs(mImageInfos);
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
        }
    }
}
