/*
 * Overrides the last comma-separated field of the base counter output with a count of typed
 * characters weighed against each image's "AutoValue" data. It changes the output only when at
 * least one image, among the first DataInfos.Count images, has an AutoValue entry. Otherwise the
 * base output is returned unchanged. Images are matched to entries by index, so ImageInfos must
 * hold at least as many items as DataInfos.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class CounterE : CounterBase 
    {
        public CounterE() { }

        public override string Output()
        {
            // どのTemplを取得してIDEカウントをオフラインでも実行
            bool dbCompZone = false;
            // The scan stops at the first image with an AutoValue entry.
            for (int i = 0; i < this.Model.DataInfos.Count; i++)
            {
                ImageInfo imageInfo = this.Model.ImageInfos[i];
                DataInfo tempDataInfo = imageInfo.GetDataByType("AutoValue");

                if (null != tempDataInfo)
                {
                    dbCompZone = true;
                    break;
                }
            }

            if (dbCompZone)
            {
                string[] countResults = base.Output().Split(new char[] { ',' });
                int iCount = 0;

                for (int i = 0; i < this.Model.DataInfos.Count; i++)
                {
                    // Images with ImageAlertFlg set add nothing to the count.
                    if (!this.Model.ImageInfos[i].ImageAlertFlg)
                    {
                        ImageInfo imageInfo = this.Model.ImageInfos[i];
                        DataInfo tempDataInfo = imageInfo.GetDataByType("AutoValue");
                        DataInfo dataInfo = this.Model.DataInfos[i];
                        //エラー情報を存在
                        List<string> QIchecklist = ItemsStrUtil.divStr(dataInfo.Data);

                        //比較Templなし
                        if (null == tempDataInfo)
                        {
                            for (int j = 0; j < QIchecklist.Count; j++)
                            {
                                // Without an AutoValue entry, every typed character except ★ is
                                // counted.
                                iCount += QIchecklist[j].Replace("★", "").Length;
                            }
                            continue;
                        }

                        // Items are joined without a separator and with ★ removed, so the
                        // comparison sees one continuous string.
                        string splitStr = "";
                        foreach (string temp in QIchecklist)
                        {
                            splitStr += temp.Replace("★", "");
                        }

                        string diffChar = "";

                        // CompareString fills diffChar. The next step adds splitStr's length less
                        // the length of diffChar without ★, so 10 characters and a 3-character
                        // diffChar add 7.
                        ItemsStrUtil.CompareString(splitStr, tempDataInfo.Data, ref diffChar);

                        // Characters equal to the AutoValue text are not counted. Example: 10
                        // typed characters with 3 differing give 3.
                        iCount += splitStr.Length - diffChar.Replace("★", "").Length;
                    }
                }

                // Only the last field is replaced, and the other base fields keep their values.
                countResults[countResults.Length - 1] = iCount.ToString();
                return string.Join(",", countResults);
            }

            return base.Output();
        }      
    }
}
