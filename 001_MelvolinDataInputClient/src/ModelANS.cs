/*
 * Loads answer-check data from an entry data file into the model and writes it back. Loading
 * records a work step, then builds one ImageInfo for each image whose visibility flag is 1. Each
 * holds its ANS data, an optional P record, question info and custom properties, and a matching
 * editable DataInfo of the work type is added to DataInfos. Saving depends on that pairing:
 * DataInfos[i] and ImageInfos[i] describe the same image, and the answer is written back to that
 * image's ID.
 */
using MELVOLIN.ZenvoTec.Utils;
using System.Collections.Generic;
using System.Windows.Forms;
using System;

namespace Melvolin.DataInput.Client
{
    //定义答案校对数据
    class ModelANS : ModelBase
    {
        public ModelANS(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }

        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                entryData = new EntryData();
                // A negative load result reports failure before the image list is cleared.
                if (entryData.loadDataFile(fileName) < 0)
                    return false;

                DataFile = fileName;

                //如果文件存在题型选择记录，则取出。
                bool r = IsHavePrompt(entryData);

                ImageInfos.Clear();

                entryData.addEntryStep(WorkName, TypistId);
                for (int index = 0; index < entryData.getImgsCnt(); index++)
                {
                    // Images with another visibility value are skipped, so ID keeps the index in
                    // the file while positions in ImageInfos can differ from it.
                    if (entryData.getImgVByID(index) == 1)
                    {
                        ImageInfo imageInfo1 = new ImageInfo();

                        imageInfo1.ID = index;
                        imageInfo1.FileName = entryData.getImgNByID(index);
                        imageInfo1.LastType = entryData.getImgLTByID(index);
                        string pid = entryData.getPropValue(index, "PID");
                        if (pid != "")
                        {
                            imageInfo1.Properties.Add("PID", pid);
                        }

                        List<DataInfo> dataInfo1 = new List<DataInfo>();

                        string data = "";
                        //取出图像的答案数据。
                        entryData.getDataByT(index, "ANS", ref data);
                        DataInfo dataInfo11 = new DataInfo();
                        dataInfo11.FileName = imageInfo1.FileName;
                        dataInfo11.Data = data;
                        dataInfo11.Type = "ANS";

                        dataInfo1.Add(dataInfo11);
                        imageInfo1.DataInfos = dataInfo1;

                        // The editable copy for the work type starts with the answer text and
                        // keeps that original answer as StardValue.
                        DataInfo dataInfo1editType = new DataInfo();
                        dataInfo1editType.FileName = imageInfo1.FileName;
                        dataInfo1editType.Data = data;
                        dataInfo1editType.Type = WorkName;
                        dataInfo1editType["StardValue"] = data;
                        DataInfos.Add(dataInfo1editType);


                        //如果有题型选择数据，则初始化。
                        if (r == true)
                        {
                            data = "";
                            string title = entryData.getDataByT(index, "P", ref data);
                            // The data is only used when the returned type is really P; otherwise
                            // the P record is created empty, still marked as added by the system.
                            if (title != "P")
                            {
                                data = "";
                            }

                            DataInfo dataInfo12 = new DataInfo();
                            dataInfo12.FileName = imageInfo1.FileName;
                            dataInfo12.Data = data;
                            dataInfo12.Type = "P";
                            dataInfo12.TypistId = "sys";//表示有系统增加产生

                            imageInfo1.DataInfos.Add(dataInfo12);
                        }

                        string questionInfo = entryData.GetQuestionInfo(index, DepCmd);
                        if (questionInfo != "")
                        {
                            imageInfo1.QuestionInfo.SetQuestionInfo(questionInfo);
                        }

                        imageInfo1.ExamPrompt = entryData.getPropValue(index, "EP");//读取表格的属性（"EP"）
                        imageInfo1.FmtView = entryData.GetImgFV(index);//读取表格的属性（"FV"）
                        //获取自定义控制属性
                        int ndietempid = 0;
                        int ncmdtempid = 0;
                        // The two template ids select which custom property names and values apply
                        // to this image; values are stored trimmed.
                        entryData.getTempCtrlByID(index, ref ndietempid, ref ncmdtempid);

                        //将各自定义控制属性保存到imageInfo1。
                        List<string> strArrayFVPara = entryData.getIPropNames(ndietempid, ncmdtempid);
                        foreach (string strPK in strArrayFVPara)
                        {
                            imageInfo1[strPK] = entryData.getIPropValue(ndietempid, ncmdtempid, strPK).Trim();
                        }
                        ImageInfos.Add(imageInfo1);

                    }
                }
                // The picture control receives the image list only after all images are built.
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
                    // Index i of DataInfos is written to the image at the same index in
                    // ImageInfos, together with that image's question info and exam prompt.
                    entryData.editData(ImageInfos[i].ID, "ANS", DataInfos[i].Data, ImageInfos[i].QuestionInfo.QuesInfo);
                    entryData.setPropValue(ImageInfos[i].ID, "EP", ImageInfos[i].ExamPrompt);
                }
                return entryData.saveDataFile(DataFile);//成功保存返回true，出错返回false
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
    }
}
