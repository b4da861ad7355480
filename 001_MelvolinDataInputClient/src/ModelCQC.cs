/*
 * Loads a correction job that follows quality control: it reads the data file, registers the step
 * WorkName for the typist and builds an ImageInfo for each image whose QCM property contains C or
 * B. Each ImageInfo carries its QCM value, the DepCmd step's data with typist and question info,
 * the template control's properties and the format view. When the step already existed, this
 * step's saved data for the page is added through AddDataInfo. Afterwards the picture control gets
 * the image list and the current index moves to the last saved entry; any exception is shown in a
 * message box and gives false.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 质检后修改的Model：读入质检标记(QCM)中有C或B的页面和质检工序的数据
    /// </summary>
    public sealed class ModelCQC : ModelBase
    {
        public ModelCQC(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }

        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                // Each load replaces the previous EntryData, and a negative result returns false
                // before anything else changes.
                entryData = new EntryData();
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                DataFile = fileName;
                ImageInfos.Clear();
                bool haveCurData = false;
                //该工序已存在时，读出已修改的数据
                if (entryData.addEntryStep(WorkName, TypistId) == -1)
                {
                    haveCurData = true;
                }
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    //只读入有C或B标记的页面
                    string qcm = entryData.getPropValue(i, "QCM");
                    // E.g. "AC" or "B" is loaded, while "A" or an empty value is skipped.
                    if (qcm.IndexOf('C') < 0 && qcm.IndexOf('B') < 0)
                    {
                        continue;
                    }
                    ImageInfo imageInfo = new ImageInfo();
                    imageInfo.ID = i;
                    imageInfo.FileName = entryData.getImgNByID(i);
                    imageInfo.LastType = entryData.getImgLTByID(i);
                    // The QCM marks are kept on the image so they stay available after loading.
                    imageInfo["QCM"] = qcm;

                    //质检工序的数据
                    string data = "";
                    entryData.getDataByT(i, DepCmd, ref data);
                    DataInfo dataInfo = new DataInfo(imageInfo.FileName, data, DepCmd);
                    dataInfo.TypistId = entryData.getTypist(DepCmd);
                    dataInfo.QuesInfo = entryData.GetQuestionInfo(i, DepCmd);
                    List<DataInfo> dataInfos = new List<DataInfo>();
                    dataInfos.Add(dataInfo);
                    imageInfo.DataInfos = dataInfos;
                    if (dataInfo.QuesInfo != "")
                    {
                        imageInfo.QuestionInfo.SetQuestionInfo(dataInfo.QuesInfo);
                    }

                    int tempId = 0;
                    int ctrlNo = 0;
                    // The template id and control number locate the item properties that are
                    // copied into the image's indexer.
                    entryData.getTempCtrlByID(i, ref tempId, ref ctrlNo);
                    foreach (string name in entryData.getIPropNames(tempId, ctrlNo))
                    {
                        imageInfo[name] = entryData.getIPropValue(tempId, ctrlNo, name);
                    }
                    imageInfo.FmtView = entryData.GetImgFV(i);
                    ImageInfos.Add(imageInfo);

                    if (haveCurData)
                    {
                        string curData = "";
                        // The saved entry is added only when the returned step name equals
                        // WorkName, that is, when this step itself has data for the page.
                        if (entryData.getDataByT(i, WorkName, ref curData) == WorkName)
                        {
                            AddDataInfo(imageInfo.FileName, curData, WorkName);
                        }
                    }
                }
                InpView.picImage.SetImgs(mImageInfos);
                //从最后修改的页面继续
                if (DataInfos.Count > 0)
                {
                    // E.g. 3 saved entries give index 2; with none the index is left as it was.
                    CurrentDataIndex = DataInfos.Count - 1;
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception is shown with its full text and the load counts as failed.
                System.Windows.Forms.MessageBox.Show(e.ToString());
                return false;
            }
        }
    }
}
