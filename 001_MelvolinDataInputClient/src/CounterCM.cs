/*
 * Extends the base counter with a modification count. For each DataInfo it compares the items of
 * Data with the items of the record's StardValue baseline, and it adds the question count to that
 * total. Output() writes this count and CheckFunCount into fixed positions 7 and 8 of the base's
 * comma-separated result.
 */
using System;
using System.Collections.Generic;
namespace Melvolin.DataInput.Client
{
    public class CounterCM : CounterBase
    {
        public CounterCM()
        {
        }

        public override int Output(string item)
        {
            // Values in specialCounters take precedence over every computed item, ModifyCount
            // included.
            if (specialCounters.ContainsKey(item))
            {
                return specialCounters[item];
            }
            if (item == "ModifyCount")
            {
                // Math.Max turns a -1 "unknown" result for QuesCount into 0.
                int modifyCount = Math.Max(0, Output("QuesCount"));
                for (int i = 0; i < this.Model.DataInfos.Count; i++)
                {
                    List<string> lstV = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(this.Model.DataInfos[i].Data);
                    List<string> lstB = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(this.Model.DataInfos[i]["StardValue"]);
                    // Items are paired by position; lstB is indexed with the same j as lstV.
                    for (int j = 0; j < lstV.Count; j++)
                    {
                        if (!lstV[j].Equals(lstB[j]))
                        {
                            modifyCount++;
                        }
                    }
                }
                return modifyCount;
            }
            return -1;
        }

        public override string Output()
        {
            string[] strs = base.Output().Split(',');
            int nModify = Output("ModifyCount");
            string sModify = nModify == -1 ? "0" : nModify.ToString();
            // The base output needs at least nine fields; a -1 count is written as "0".
            strs.SetValue(sModify, 7);
            string sFun = Output("CheckFunCount") == -1 ? "0" : Output("CheckFunCount").ToString();
            strs.SetValue(sFun, 8);
            return string.Join(",", strs);
        }
    }
}
