/*
 * Loads an entry data file for batch and free translation and turns each visible image in it into
 * an ImageInfo. LoadDataFile reads the file through EntryData and shows the optional "ans"
 * picture. For each visible image it collects one data source, plus a prompt entry for
 * question-and-answer files, along with question info and template properties. It then hands the
 * picture view its image list. Errors are shown in a message box and reported as false, and saving
 * does nothing.
 */
using System;
using System.Collections.Generic;

using System.IO;
using Melvolin.DataInput;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 用于批量翻译和意译的处理逻辑
    /// </summary>
    public sealed class ModelT:ModelBase
    {
        public ModelT(string dataFile,string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        {
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="WorkName"></param>
        /// <param name="DepCmd"></param>
        /// <param name="TypistId"></param>
        /// <returns></returns>
        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                //  加载数据
                entryData = new EntryData();
                // A negative result from loadDataFile means the file could not be loaded. In that
                // case DataFile and the image list stay untouched.
                if (entryData.loadDataFile(fileName) < 0)
                    return false;

                DataFile = fileName;
                //  判断是否为问答数据录入
                bool bIsPrompt = IsHavePrompt(entryData);
                // The list is cleared before filling, so loading a second file does not keep
                // images from the first one.
                ImageInfos.Clear();
                string strAns;
                //  获取附图的数据源
                if (InpView != null)
                {
                    try
                    {
                        // The "ans" property of entry 0 holds the attached picture as Base64 text.
                        strAns = entryData.getPropValue(0, "ans");
                        if (strAns != "")
                        {
                            MemoryStream ms = new MemoryStream(Convert.FromBase64String(strAns));
                            InpView.picImage.AnsPic.AnsImg = System.Drawing.Image.FromStream(ms);
                        }
                        else//不显示该幅附图
                            InpView.picImage.AnsPic.Width = 1;
                    }
                    catch { }

                }

                string strData;
                DataInfo dataInfo;
                for (int j = 0; j < entryData.getImgsCnt(); j++)
                {
                    // Only images whose visibility flag is 1 are kept. For example, with flags 1,
                    // 0, 1 for images 0 to 2, the list holds two entries, with IDs 0 and 2. ID
                    // keeps the original index.
                    if (entryData.getImgVByID(j) == 1) //  显示
                    {
                        ImageInfo imageInfo = new ImageInfo();
                        imageInfo.ID = j;
                        //  此处把文件名视为URL，不组合http
                        imageInfo.FileName = entryData.getImgNByID(j);
                        imageInfo.LastType = entryData.getImgLTByID(j);

                        //  获取数据源
                        List<DataInfo> dataList = new List<DataInfo>();
                        // When DepCmd is given, the data recorded for that type is loaded and
                        // labeled with DepCmd. Otherwise the latest data is loaded with whatever
                        // type it was stored under.
                        if (!string.IsNullOrEmpty(DepCmd))
                        {
                            string strDataTmp = "";
                            entryData.getDataByT(j, DepCmd,ref strDataTmp);
                            dataInfo = new DataInfo();
                            dataInfo.FileName = imageInfo.FileName;
                            dataInfo.Data = strDataTmp;
                            dataInfo.Type = DepCmd;
                            dataList.Add(dataInfo);
                        }
                        else
                        {
                            //  获取数据源
                            strData = "";
                            string strType = entryData.getLastData(j, ref strData);
                            dataInfo = new DataInfo();
                            dataInfo.FileName = imageInfo.FileName;
                            dataInfo.Data = strData;
                            dataInfo.Type = strType;
                            dataList.Add(dataInfo);
                        }
                        imageInfo.DataInfos = dataList;

                        if (bIsPrompt)
                        {
                            strData = "";
                            // getDataByT returns the type it actually found. If that is not "P",
                            // the prompt text is blanked, so there is always exactly one prompt
                            // entry, possibly empty, typed "P" and attributed to "sys".
                            string strType = entryData.getDataByT(j, "P",ref strData);
                            if (strType != "P")
                                strData = "";
                            dataInfo = new DataInfo();
                            dataInfo.FileName = imageInfo.FileName;
                            dataInfo.Data = strData;
                            dataInfo.Type = "P";
                            dataInfo.TypistId = "sys";

                            imageInfo.DataInfos.Add(dataInfo);
                        }

                        //  获取题目信息
                        string strQuestInfo = entryData.GetQuestionInfo(j, DepCmd);
                        if (strQuestInfo != "")
                        {
                            imageInfo.QuestionInfo.SetQuestionInfo(strQuestInfo);
                        }

                        //  获取修改属性
                        int FrmID = 0, ImgGrpID=0;
                        // The image's form ID and image-group ID select which set of template
                        // properties applies to it.
                        entryData.getTempCtrlByID(j, ref FrmID, ref ImgGrpID);

                        foreach (string name in entryData.getIPropNames(FrmID, ImgGrpID))
                        {
                            // Property values are trimmed before they are stored on the image.
                            imageInfo[name] = entryData.getIPropValue(FrmID, ImgGrpID, name).Trim();
                        }

                        imageInfo.FmtView = entryData.GetImgFV(j);
                        ImageInfos.Add(imageInfo);
                    }
                }

                //  设置图片
                InpView.picImage.SetImgs(mImageInfos);

                return true;
            }
            catch (Exception ce)
            {
                // Any failure during loading, including a bad data file or image entry, is shown
                // to the user as the full exception text, and the load reports false.
                System.Windows.Forms.MessageBox.Show(ce.ToString());
                return false;
            }
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <returns></returns>
        public override bool SaveDataFile()
        {
            // Saving always reports success without writing anything.
            return true;
        }
    }
}
