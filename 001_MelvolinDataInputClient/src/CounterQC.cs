/*
 * Builds QC statistics by taking the base counter's comma-separated output and overwriting some of
 * its fields. Output walks the model's data entries together with the image entry at the same
 * index. It counts the items that have a non-empty check mode. For images holding at least three
 * data entries, it also sums the differing characters between the entry's data and those three
 * entries, item by item. The result keeps the base field order.
 */
namespace Melvolin.DataInput.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELVOLIN.ZenvoTec.Utils;

    public class CounterQC : CounterBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CounterQC() : base()
        {

        }

        /// <returns>集計した結果</returns>
        public override string Output()
        {
            // Fields are positional, and values are written to indexes 0, 2, 7, 8 and 9, so the
            // base output must have at least ten fields.
            string[] outArray = base.Output().Split(',');
            int QC1Count = 0;
            int QC1DiffCount = 0;
            int QC1AllCount = 0;
            int QC2DiffCount = 0;

            for (int j = 0; j < this.Model.DataInfos.Count; j++)
            {
                ImageInfo imageInfo = this.Model.ImageInfos[j];
                DataInfo dataInfo = this.Model.DataInfos[j];

                // Images whose ImageAlertFlg is set add nothing to any count.
                if (!imageInfo.ImageAlertFlg)
                {
                    // A missing QCM value ends the whole scan, not just this entry, so no later
                    // entries are counted.
                    if(dataInfo[Constants.QCM] == null)
                    {
                        break;
                    }
                    string[] qcms = dataInfo[Constants.QCM].Split(',');

                    // Counts only the non-empty modes; for example "1,,C" adds 2.
                    foreach (string k in qcms)
                    {
                        if (k != "")
                        {
                            QC1Count = QC1Count + 1;
                        }
                    }

                    // Image entries 0 and 1 feed QC1DiffCount and QC2DiffCount, and entry 2 feeds
                    // QC1AllCount.
                    if (imageInfo.DataInfos.Count >= 3)
                    {
                        DataInfo dataInfo1 = imageInfo.DataInfos[0];
                        DataInfo dataInfo2 = imageInfo.DataInfos[1];
                        DataInfo dataInfo3 = imageInfo.DataInfos[2];

                        List<string> orglist = ItemsStrUtil.divStr(dataInfo.Data);
                        List<string> lastDataList = ItemsStrUtil.divStr(dataInfo1.Data);
                        List<string> thridDataList = ItemsStrUtil.divStr(dataInfo2.Data);
                        List<string> fouthDataList = ItemsStrUtil.divStr(dataInfo3.Data);

                        // Items are compared by position, so comparison runs only when the item
                        // count matches that of the first two image entries; the third list may be
                        // shorter and is bounds-checked below.
                        if (orglist.Count == lastDataList.Count && orglist.Count == thridDataList.Count)
                        {
                            List<string> QuesList = ItemsStrUtil.divStr(imageInfo.QuestionInfo.QuesInfo);
                            for (int i = 0; i < orglist.Count; i++)
                            {
                                // An item counts only when it differs from at least one of the
                                // first two entries; both differences are then added, and one of
                                // them may be zero.
                                if (orglist[i] != lastDataList[i] || orglist[i] != thridDataList[i])
                                {
                                    if (qcms[i] == Constants.QC1 || qcms[i] == Constants.QC2 || qcms[i] == Constants.QC3)
                                    {
                                        QC1DiffCount += ItemsStrUtil.GetDiffChars(orglist[i], lastDataList[i]);
                                        QC2DiffCount += ItemsStrUtil.GetDiffChars(orglist[i], thridDataList[i]);
                                    }
                                    else if (qcms[i] == Constants.QCC)
                                    {
                                        // In mode C, items flagged "1" in the question info are
                                        // skipped, as are items whose data contains '?'.
                                        if(QuesList.Count > i && QuesList[i] == "1")
                                        {
                                            continue;
                                        }
                                        if (orglist[i].IndexOf('?') < 0)
                                        {
                                            QC1DiffCount += ItemsStrUtil.GetDiffChars(orglist[i], lastDataList[i]);
                                            QC2DiffCount += ItemsStrUtil.GetDiffChars(orglist[i], thridDataList[i]);
                                            if (fouthDataList.Count > i)
                                            {
                                                QC1AllCount += ItemsStrUtil.GetDiffChars(orglist[i], fouthDataList[i]);
                                            }
                                        }

                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Field 0 goes up by one on each call, while fields 2, 7, 8 and 9 are replaced rather
            // than added to.
            int count = Convert.ToInt32(outArray[0]) + 1;
			outArray.SetValue(count.ToString(), 0);
			outArray.SetValue(QC1Count.ToString(), 2);
			outArray.SetValue(QC1DiffCount.ToString(), 7);
			outArray.SetValue(QC2DiffCount.ToString(), 8);
			outArray.SetValue(QC1AllCount.ToString(), 9);

			return string.Join(",", outArray);
        }
    }
}
