/*
 * Builds the counter output by taking the base counter's comma-separated fields, adding one to the
 * sample count in field 0, and writing per-type difference statistics into fields 10 and 11. Each
 * data record whose image is not alert-flagged is compared with that image's record of every
 * DepCmd type. Each type with a positive difference adds its differing characters to one total and
 * 1 to another. Each statistics field lists one value per DepCmd type, joined with '|'.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melvolin.DataInput.Client
{
    internal class CounterC :  CounterBase
    {
        public CounterC()
        {
        }

        public override string Output()
        {
            string[] counters = base.Output().Split(',');
            List<int> stataDifChars = new List<int>();
            List<int> stataDifItems = new List<int>();
            string[] cmds = My.MainForm.DepCmd.Split(',');
            for (int i = 0; i < cmds.Length; i++)
            {
                stataDifChars.Add(0);
                stataDifItems.Add(0);
            }
            // The loop runs over data records, not images, so images that have no data record yet
            // are not counted; the same index selects the image.
            for (int i = 0; i < Model.DataInfos.Count; i++)
            {
                ImageInfo imageInfo = Model.ImageInfos[i];
                if (imageInfo.ImageAlertFlg)
                {
                    continue;
                }
                DataInfo dataInfo = Model.DataInfos[i];
                List<String> dataCells = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(dataInfo.Data);
                InpDataInfo curData = new InpDataInfo();
                curData.SetInfo(Model.DataInfos[i]);
                for (int j = 0; j < cmds.Length; j++)
                {
                    InpDataInfo compData = new InpDataInfo();
                    compData.SetInfo(imageInfo.GetDataByType(cmds[j]));
                    // Example: with DepCmd "A,B", a record that differs from A by 3 characters and
                    // matches B gives character totals 3|0 and item totals 1|0.
                    int diffCharNum = curData.GetDiffCharNum(compData);
                    if (diffCharNum > 0)
                    {
                        stataDifChars[j] += diffCharNum;
                        stataDifItems[j]++;
                    }
                }
            }
            // Field 0 must parse as an integer, and the base output needs at least 12 fields for
            // the writes to indexes 10 and 11.
            int sampleCount = Convert.ToInt32(counters[0]) + 1;
            counters.SetValue(sampleCount.ToString(), 0);
           
            System.Text.StringBuilder sbb1 = new System.Text.StringBuilder();
            sbb1.Append(stataDifChars[0]);
            System.Text.StringBuilder sbb2 = new System.Text.StringBuilder();
            sbb2.Append(stataDifItems[0]);
            for (int i = 1; i < stataDifChars.Count; i++)
            {
                sbb1.Append("|" + stataDifChars[i]);
                sbb2.Append("|" + stataDifItems[i]);
            }
           
            counters.SetValue(sbb1.ToString(), 10);
            counters.SetValue(sbb2.ToString(), 11);
            return String.Join(",", counters);
        }
    }
}
