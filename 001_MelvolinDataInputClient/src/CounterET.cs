/*
 * Extends the base counter with a "DifferentCount" figure, which it writes into the tenth
 * comma-separated field of the base output.
 */
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    internal class CounterET : CounterBase
    {
        public CounterET()
        {
        }

        /// <summary>
        /// Named special counters take priority over everything else, and an unknown name returns
        /// -1.
        /// </summary>
        public override int Output(string item)
        {
            if (specialCounters.ContainsKey(item))
            {
                return specialCounters[item];
            }
            else if (item == "DifferentCount")
            {
                int dif = 0;
                for (int dataIndex = 0; dataIndex < Model.DataInfos.Count; ++dataIndex)
                {
                    DataInfo dataInfo = Model.DataInfos[dataIndex];

                    // Each page is compared with the first recorded data of its image. Items
                    // beyond that data are skipped, and items that are equal after trimming
                    // trailing white space add nothing to the count.
                    List<string> INFOs = ItemsStrUtil.divStr(Model.ImageInfos[dataIndex].DataInfos[0].Data);
                    List<string> items = ItemsStrUtil.divStr(dataInfo.Data);
                    int count = INFOs.Count - 1;
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (i > count)
                        {
                            break;
                        }
                        if (items[i].TrimEnd(new char[] { }) != INFOs[i].TrimEnd(new char[] { }))
                        {
                            dif += ItemsStrUtil.GetDiffChars(items[i], INFOs[i]);
                        }
                    }
                }
                return dif;
            }
            return -1;
        }

        public override string Output()
        {
            string[] outputData = base.Output().Split(',');
            int countOfDiff = Output("DifferentCount"); 
            // The base output must have at least ten fields; a count of -1 is written as "0".
            outputData.SetValue(countOfDiff == -1 ? "0" : countOfDiff.ToString(), 9);

            return string.Join(",", outputData);
        }
    }
}
