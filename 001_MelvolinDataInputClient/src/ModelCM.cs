/*
 * Loads a check job: it reads the data file, registers the step WorkName for the typist and builds
 * an ImageInfo for each image that is shown and has check entries. Each ImageInfo carries the
 * DepCmd step's data with its typist and question info, the check entries, the template control's
 * properties and the format view. When the step already existed, this step's saved data for the
 * page is added through AddDataInfo. Afterwards the image list goes to the picture control and the
 * current index moves to the last saved entry; any exception is shown in a message box and gives
 * false.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 校对作业的Model：读入有检查信息的页面，依赖工序的数据和各页的检查信息
    /// </summary>
    public sealed class ModelCM : ModelBase
    {
        public ModelCM(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }

        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                // Each load replaces the previous EntryData.
                entryData = new EntryData();
                // A failed load returns false before DataFile or ImageInfos are touched.
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                DataFile = fileName;
                ImageInfos.Clear();
                bool haveCurData = false;
                //该工序已存在时，读出已校对的数据
                if (entryData.addEntryStep(WorkName, TypistId) == -1)
                {
                    haveCurData = true;
                }
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    //只读入显示且有检查信息的页面
                    if (entryData.getImgVByID(i) != 1 || entryData.getEPCnt(i) == 0)
                    {
                        continue;
                    }
                    ImageInfo imageInfo = new ImageInfo();
                    imageInfo.ID = i;
                    imageInfo.FileName = entryData.getImgNByID(i);
                    imageInfo.LastType = entryData.getImgLTByID(i);

                    //依赖工序的数据（没有时取之前工序的数据）
                    List<DataInfo> dataInfos = new List<DataInfo>();
                    string data = "";
                    entryData.getDataByT(i, DepCmd, ref data);
                    // The dependent step's data becomes the only entry in this image's DataInfos.
                    DataInfo dataInfo = new DataInfo(imageInfo.FileName, data, DepCmd);
                    dataInfo.TypistId = entryData.getTypist(DepCmd);
                    dataInfo.QuesInfo = entryData.GetQuestionInfo(i, DepCmd);
                    dataInfos.Add(dataInfo);
                    imageInfo.DataInfos = dataInfos;
                    if (dataInfo.QuesInfo != "")
                    {
                        imageInfo.QuestionInfo.SetQuestionInfo(dataInfo.QuesInfo);
                    }

                    //检查信息，FuncName为"函数名(参数,...,数据类型)"
                    for (int k = 0; k < entryData.getEPCnt(i); k++)
                    {
                        string msg = "";
                        string funcName = "";
                        // The type is returned, while the message and function name come back
                        // through the ref arguments.
                        int type = entryData.getEPValue(i, k, ref msg, ref funcName);
                        imageInfo.CheckInfos.Add(new CheckInfo(type, funcName, msg));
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
                            DataInfo curInfo = AddDataInfo(imageInfo.FileName, curData, WorkName);
                            // Records the dependent step's data on the saved entry under
                            // "StardValue".
                            curInfo["StardValue"] = data;
                        }
                    }
                }
                // The picture control gets the image list only after every page has been built.
                InpView.picImage.SetImgs(mImageInfos);
                //从最后校对的页面继续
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
