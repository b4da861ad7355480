/*
 * Loads an exam step's data file into the model. For every visible page it builds an ImageInfo
 * holding the page's template properties, one DataInfo per dependency step in DepCmd, an optional
 * prompt entry, the question info and the EP exam prompt. Data already entered for this step goes
 * into DataInfos, and the current index moves to the last of those entries. Files of thirty or
 * more pages whose count divides by five are sampled: one random page per block of five stays
 * visible, and the rest are marked invisible in the loaded entry data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Data.OleDb;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class ModelExam : ModelBase
    {
        /// <summary>
        /// This becomes true once any loaded page has a non-empty EP property. It is separate from
        /// the local haveExamPrompt, which decides whether P entries are built.
        /// </summary>
        public bool HaveExamPrompt;
        public ModelExam(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
            : base(dataFile, WorkName, DepCmd, TypistId, inpView)
        { }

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
                bool haveExamPrompt = IsHavePrompt(entryData);
                ImageInfos.Clear();
                bool haveCurData = false;
                // A result of -1 is treated as the step already existing, so existing data for
                // WorkName is read back further down.
                if (entryData.addEntryStep(WorkName, TypistId) == -1)
                {
                    haveCurData = true;
                }

                //判断是否进行抽检
                Random rdm = new Random();
                bool doSample = false;
                int sampleStep = 1;
                // With 30 pages there are six blocks, starting at 0, 5, ..., 25. With 32 pages the
                // count does not divide by five, so every visible page loads with step 1.
                // Divisibility keeps i + j below the page count.
                if (entryData.getImgsCnt() >= 30 && entryData.getImgsCnt() % 5 == 0)
                {
                    doSample = true;
                    sampleStep = 5;
                }

                for (int i = 0; i < entryData.getImgsCnt(); i += sampleStep)
                {
                    int sampleI = i;

                    if (doSample)
                    {
                        //现在只做每五页抽一查
                        sampleI += rdm.Next(0, 5);
                        for (int j = 0; j < 5; j++)
                        {
                            if (i + j != sampleI)
                            {
                                entryData.setImgVByID(i + j, 0);
                            }
                        }
                    }
                    // If the chosen page was already invisible, the whole block yields nothing.
                    if (entryData.getImgVByID(sampleI) == 1)
                    {
                        ImageInfo imgInfo = new ImageInfo();
                        imgInfo.ID = sampleI;
                        imgInfo.FileName = entryData.getImgNByID(sampleI);
                        imgInfo.LastType = entryData.getImgLTByID(sampleI);

                        int col = 0;
                        int row = 0;

                        entryData.getTempCtrlByID(sampleI, ref col, ref row);
                        foreach (string prop in entryData.getIPropNames(col, row))
                        {
                            // Unlike ModelDA, values are not trimmed here.
                            string value = entryData.getIPropValue(col, row, prop);
                            imgInfo[prop] = value;
                        }

                        List<DataInfo> diList = new List<DataInfo>();
                        if (!string.IsNullOrEmpty(DepCmd))
                        {
                            //获取相关工序的数据
                            foreach (string ot in DepCmd.Split(','))
                            {

                                string data = "";
                                string otData = entryData.getDataByT(sampleI, ot, ref data);
                                // getDataByT returns the step name it found, and any other result
                                // means ot has no data. The entry then gets empty data but still
                                // carries its type, typist and question info.
                                if (otData != ot)
                                {
                                    data = "";
                                }
                                DataInfo di = new DataInfo();
                                di.FileName = imgInfo.FileName;
                                di.Data = data;
                                di.Type = ot;
                                di.TypistId = entryData.getTypist(ot);
                                di.QuesInfo = entryData.GetQuestionInfo(sampleI, ot);

                                diList.Add(di);
                            }
                        }
                        // The prompt entry always comes after the dependency entries and is
                        // attributed to sys.
                        if (haveExamPrompt)
                        {
                            //获取Prompt
                            string epData = "";
                            string p = entryData.getDataByT(sampleI, "P", ref epData);
                            if (p != "P")
                            {
                                epData = "";
                            }
                            DataInfo epInfo = new DataInfo();
                            epInfo.FileName = imgInfo.FileName;
                            epInfo.Data = epData;
                            epInfo.Type = "P";
                            epInfo.TypistId = "sys";
                            diList.Add(epInfo);
                        }
                        imgInfo.DataInfos = diList;
                        string quesInfo = entryData.GetQuestionInfo(sampleI, WorkName);
                        // An empty question info leaves the new ImageInfo's default in place.
                        if (quesInfo != "")
                        {
                            imgInfo.QuestionInfo.SetQuestionInfo(quesInfo);
                        }
                        imgInfo.ExamPrompt = entryData.getPropValue(sampleI, "EP");
                        if (!HaveExamPrompt && imgInfo.ExamPrompt != "")
                        {
                            HaveExamPrompt = true;
                        }
                        //该页已经录入过该工序的数据，将原数
                        //据读出
                        if (haveCurData)
                        {
                            string curData = "";
                            // Only pages that hold data for WorkName add an entry, so DataInfos
                            // can be shorter than ImageInfos.
                            if (entryData.getDataByT(sampleI, WorkName, ref curData) == WorkName)
                            {
                                DataInfo curI = new DataInfo();
                                curI.FileName = imgInfo.FileName;
                                curI.Data = curData;
                                curI.Type = WorkName;
                                this.DataInfos.Add(curI);
                            }
                        }
                        imgInfo.FmtView = entryData.GetImgFV(sampleI);
                        ImageInfos.Add(imgInfo);
                    }
                }
                InpView.picImage.SetImgs(mImageInfos);
                // Loading resumes at the last entry already entered. If there is none,
                // CurrentDataIndex keeps its previous value.
                if (DataInfos.Count > 0)
                {
                    CurrentDataIndex = DataInfos.Count - 1;
                }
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
