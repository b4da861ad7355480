/*
 * Loads a data file into the model: for every image whose name ends with DepCmd it builds an
 * ImageInfo and two DataInfo records from the same stored data. One record is attached to the
 * image under the DepCmd type; the other is appended to the model's DataInfos under the WorkName
 * type, keeping a copy under "StardValue". When the file has prompts, each image also gets a "P"
 * record with typist "sys". A work step is added before images are read, and the image list goes
 * to the picture viewer at the end; any exception is shown and reported as false.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class ModelFDV : ModelBase
    {
        #region 构造函数
        public ModelFDV(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }
        #endregion

        #region 虚函数
        /// <summary>
        /// 装载数据文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                entryData = new EntryData();
                // A negative result means the file did not load; only entryData has been replaced
                // at that point.
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                DataFile = fileName;

                bool haveP = IsHavePrompt(entryData);

                // ImageInfos is cleared but DataInfos is not, so the one-to-one pairing of both
                // lists depends on DataInfos being empty here.
                ImageInfos.Clear();
                //添加作业步骤
                entryData.addEntryStep(WorkName, TypistId);

                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    // Any string ends with "", so an empty DepCmd keeps every image.
                    if (entryData.getImgNByID(i).EndsWith(DepCmd))
                    {
                        ImageInfo imageInfo = new ImageInfo();
                        imageInfo.ID = i;
                        imageInfo.FileName = entryData.getImgNByID(i);
                        imageInfo.LastType = entryData.getImgLTByID(i);
                        string pid = entryData.getPropValue(i, "PID");
                        if (pid != "")
                        {
                            imageInfo.Properties.Add("PID", pid);
                        }
                        ImageInfos.Add(imageInfo);
                        //装载资料
                        List<DataInfo> dataInfos = new List<DataInfo>();
                        string data = "";
                        // An empty DepCmd takes the last stored data; otherwise the data of type
                        // "T" + DepCmd is read, so DepCmd "2" reads type "T2".
                        if (string.IsNullOrEmpty(DepCmd))
                        {
                            entryData.getLastData(i, ref data);
                        }
                        else
                        {
                            entryData.getDataByT(i, "T"+DepCmd, ref data);
                        }
                        DataInfo dataInfo = new DataInfo();
                        dataInfo.FileName = imageInfo.FileName;
                        dataInfo.Data = data;
                        dataInfo.Type = DepCmd;
                        dataInfos.Add(dataInfo);
                        // The image's list is replaced, so its DepCmd record comes first and the
                        // "P" record added below comes second.
                        imageInfo.DataInfos = dataInfos;

                        dataInfo = new DataInfo();
                        dataInfo.FileName = imageInfo.FileName;
                        dataInfo.Data = data;
                        dataInfo.Type = WorkName;
                        // The loaded text is kept apart from Data under this key.
                        dataInfo["StardValue"] = data;
                        this.DataInfos.Add(dataInfo);

                        if (haveP)
                        {
                            data = "";
                            string type = entryData.getDataByT(i, "P", ref data);
                            // The returned type is checked; data of any other type is discarded,
                            // leaving an empty "P" record.
                            if (type != "P")
                            {
                                data = "";
                            }
                            dataInfo = new DataInfo();
                            dataInfo.FileName = imageInfo.FileName;
                            dataInfo.Data = data;
                            dataInfo.Type = "P";
                            dataInfo.TypistId = "sys";
                            imageInfo.DataInfos.Add(dataInfo);
                        }

                        //提问信息
                        string qInfo = entryData.GetQuestionInfo(i, DepCmd);
                        if (qInfo != "")
                        {
                            imageInfo.QuestionInfo.SetQuestionInfo(qInfo);
                        }
                        //格式控制信息
                        int tempPageId = 0;
                        int tempId = 0;
                        entryData.getTempCtrlByID(i, ref tempPageId, ref tempId);
                        foreach (string key in entryData.getIPropNames(tempPageId, tempId))
                        {
                            // Properties come from the image's template control and are trimmed
                            // before they are stored.
                            imageInfo[key] = entryData.getIPropValue(tempPageId, tempId, key).Trim();
                        }
                        //格式信息
                        imageInfo.FmtView = entryData.GetImgFV(i);
                    }
                }
                // The picture viewer gets the list only after all images and their records are
                // built.
                InpView.picImage.SetImgs(mImageInfos);
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return false;
            }
        }
        #endregion
    }
}
