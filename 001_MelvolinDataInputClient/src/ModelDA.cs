/*
 * Loads and saves the entry data for the DA mode through EntryData. Loading keeps only visible
 * images whose file name equals the view's current image name. Each kept image gets one DataInfo
 * from its last data, question info from the view, and the properties of its template control.
 * Saving writes each data entry back to its image when the data differs from StardValue or the
 * question info changed, then sets the image's ignore flag and saves the file. SaveDataFile pairs
 * DataInfos[i] with ImageInfos[i] by index, so the two lists must line up.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public sealed class ModelDA : ModelBase
    {
        public ModelDA(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        { }

        public override bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId)
        {
            try
            {
                entryData = new EntryData();
                // At this point entryData is already replaced, but DataFile and ImageInfos still
                // hold their earlier values.
                if (entryData.loadDataFile(fileName) < 0)
                {
                    return false;
                }
                DataFile = fileName;
                ImageInfos.Clear();
                entryData.addEntryStep(WorkName, TypistId);
                for (int i = 0; i < entryData.getImgsCnt(); i++)
                {
                    // Only images with visibility 1 count. ID keeps the image's position in the
                    // file, not its position in ImageInfos.
                    if (entryData.getImgVByID(i) == 1)
                    {
                        ImageInfo imgInfo = new ImageInfo();
                        imgInfo.ID = i;
                        imgInfo.FileName =
                            entryData.getImgNByID(i);
                        imgInfo.LastType =
                            entryData.getImgLTByID(i);
                        if (imgInfo.FileName == this.InpView.ImageName)
                        {
                            List<DataInfo> diList = new List<DataInfo>();
                            string data = "";
                            entryData.getLastData(i, ref data);
                            DataInfo di = new DataInfo();
                            di.FileName = imgInfo.FileName;
                            di.Data = data;
                            // The empty type marks this entry as the last data found rather than a
                            // named step.
                            di.Type = "";
                            diList.Add(di);
                            imgInfo.DataInfos = diList;

                            imgInfo.QuestionInfo.SetQuestionInfo(this.InpView.Fusen);

                            int col = 0;
                            int row = 0;

                            entryData.getTempCtrlByID(i, ref col, ref row);

                            foreach (string prop in entryData.getIPropNames(col, row))
                            {
                                // Property values are trimmed here.
                                string value = entryData.getIPropValue(col, row, prop).Trim();
                                imgInfo[prop] = value;
                            }
                            imgInfo.FmtView = entryData.GetImgFV(i);
                            ImageInfos.Add(imgInfo);
                        }
                    }
                }
                // The filtered list is handed to the picture area.
                this.InpView.picImage.SetImgs(mImageInfos);
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
        }

        public override bool SaveDataFile()
        {
            try
            {
                for (int i = 0; i < DataInfos.Count; i++)
                {               
                    string quesInfo = entryData.GetQuestionInfo(ImageInfos[i].ID, "");

                    if (!DataInfos[i].Data.Equals(DataInfos[i]["StardValue"]) ||
                       quesInfo != ImageInfos[i].QuestionInfo.QuesInfo)
                    {
                        // A false result from addData is taken to mean the entry already exists,
                        // so the same values are passed to editData instead.
                        if (!entryData.addData(ImageInfos[i].ID, DataInfos[i].Type, DataInfos[i].Data,
                                                ImageInfos[i].QuestionInfo.QuesInfo))
                        {
                            entryData.editData(ImageInfos[i].ID, DataInfos[i].Type, DataInfos[i].Data,
                                               ImageInfos[i].QuestionInfo.QuesInfo);
                            
                        }
                    }

                    // The ignore flag is written for every entry, whether or not its data was
                    // written.
                    if (ImageInfos[i].ImageAlertFlg)
                    {
                        entryData.SetIgnoreD(ImageInfos[i].ID, DataInfos[i].Type, true);
                    }
                    else
                    {
                        entryData.SetIgnoreD(ImageInfos[i].ID, DataInfos[i].Type, false);
                    }
                }
                // The result is the save result. An exception from any step is shown and reported
                // as false.
                return entryData.saveDataFile(DataFile);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
                return false;
            }
        }
    }
}
