/*
 * Adds a modified-character count to the base counter output. Output(item) first returns any value
 * held in specialCounters; for "ModifyCount" it compares each record's entered items with its
 * "StardValue" items. Output() then writes that count into field 7 of the base comma string.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class CounterSM : CounterBase
    {
        public CounterSM()
        {

        }
        public override int Output(string item)
        {
            if (specialCounters.ContainsKey(item))
            {
                return specialCounters[item];
            }
            if (item == "ModifyCount")
            {
                // QuesCount comes from specialCounters or is -1, which Math.Max turns into 0, so
                // it only seeds the total.
                int itemCount = Math.Max(0, Output("QuesCount"));
                for (int i = 0; i < this.Model.DataInfos.Count; i++)
                {
                    if (this.Model.DataInfos[i]["StardValue"] != null)
                    {
                        List<string> itemValues = ItemsStrUtil.divStr(this.Model.DataInfos[i].Data);
                        List<string> std_itemValues = ItemsStrUtil.divStr(this.Model.DataInfos[i]["StardValue"]);
                        // With equal item counts, each differing item adds one: [ab,c] against
                        // [ab,d] adds 1.
                        if (itemValues.Count == std_itemValues.Count)
                        {
                            for (int j = 0; j < itemValues.Count; j++)
                            {
                                if (!itemValues[j].Equals(std_itemValues[j]))
                                    itemCount++;
                            }
                        }
                        else
                        {
                            // Otherwise every entered character counts: [abc] against [a,b] adds
                            // 3.
                            for (int j = 0; j < itemValues.Count; j++)
                            {
                                itemCount += itemValues[j].Length;
                            }
                        }
                    }
                }
                return itemCount;
            }
            // Names other than specialCounters keys and ModifyCount give -1.
            return (-1);
        }

        public override string Output()
        {
            string strOut = base.Output();
            // The base string needs at least eight comma fields or SetValue throws; a count of -1
            // is written as "0".
            string[] counters = strOut.Split(',');
            int off = Output("ModifyCount");
            string value = off == -1 ? "0" : off.ToString();
            counters.SetValue(value, 7);//修改字符数
            return string.Join(",", counters);
        }
    }
}
