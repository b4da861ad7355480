/*
 * Counts mismatches for the V check and writes that count into field 7 of the base counter output.
 * Output(item) first returns a value from specialCounters when one exists for the item. For
 * "DifferentCount" it compares each entry's Data with its "StardValue" item by item, adding
 * GetDiffChars for each differing item. It then compares the image's question tag list with that
 * of its first data entry. Details go to TRACE. Any other item returns -1, which Output() writes
 * as 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class CounterV : CounterBase
    {
        public CounterV() { }

        public override int Output(string item)
        {
            if (specialCounters.ContainsKey(item))
            {
                return specialCounters[item];
            }

            StringBuilder logstr = new StringBuilder();
            // Vチェック不一致の計算
            if (item == "DifferentCount")
            {
                int VDiffCount = 0;
                for (int i = 0; i < this.Model.DataInfos.Count; i++)
                {
                    DataInfo dataInfo = this.Model.DataInfos[i];
                    ImageInfo imageInfo = this.Model.ImageInfos[i];

                    // An image is skipped when its ReliefInfo contains 0 and its alert flag is
                    // set.
                    if (imageInfo.ReliefInfo.IndexOf(0) >= 0 && imageInfo.ImageAlertFlg)
                    {
                        continue;
                    }

                    List<string> divList = ItemsStrUtil.divStr(dataInfo["StardValue"]);
                    List<string> div1List = ItemsStrUtil.divStr(dataInfo.Data);
                    // v is the last index in the StardValue list. If StardValue has 3 items, v is
                    // 2, and typed item 3 stops the loop, so extra typed items are not counted.
                    int v = divList.Count - 1;

                    for (int j = 0; j < div1List.Count; j++)
                    {
                        if (j > v)
                        {
                            //桁落ち分は計算しない
                            break;
                        }
                        // ReliefInfo numbers items from 1, so item j is checked as j + 1. Relief
                        // items that contain ★ or the character with code 7 are skipped.
                        if (imageInfo.ReliefInfo.IndexOf(j + 1) >= 0 && IsContainsELChar(div1List[j]))
                        {
                            continue;
                        }
                        // Trailing spaces are ignored when deciding whether two items differ.
                        if (div1List[j].TrimEnd() != divList[j].TrimEnd())
                        {
                            VDiffCount += ItemsStrUtil.GetDiffChars(div1List[j], divList[j]);
                            logstr.AppendLine(imageInfo.FileName + "第" + j + "项不一致：" + divList[j] + "----"
                                + div1List[j]);
                        }
                    }

                    // Tags are compared position by position only when the whole tag strings
                    // differ. A position missing from QuestionInfo counts as an empty string.
                    if (imageInfo.QuestionInfo.QuesInfo != imageInfo.DataInfos[0].QuesInfo)
                    {
                        List<string> div2List = ItemsStrUtil.divStr(imageInfo.QuestionInfo.QuesInfo);
                        List<string> div02List = ItemsStrUtil.divStr(imageInfo.DataInfos[0].QuesInfo);
                        for (int j = 0; j < div02List.Count; j++)
                        {
                            string tmp_str = "";
                            if (j < div2List.Count)
                            {
                                tmp_str = div2List[j];
                            }
                            if (tmp_str != div02List[j])
                            {
                                VDiffCount++;
                                logstr.AppendLine(imageInfo.FileName + "第" + j + "项付签不一致" + div02List[j]);
                            }
                        }

                        // Extra non-empty entries in QuestionInfo beyond the other list's length
                        // each add one.
                        for (int j = div02List.Count; j < div2List.Count; j++)
                        {
                            if (div2List[j] != "")
                            {
                                VDiffCount++;
                                logstr.AppendLine(imageInfo.FileName + "第" + j + "项付签不一致" + div2List[j]);
                            }
                        }
                    }

                    if (logstr.Length > 0)
                    {
                        TRACE.AddTrace(imageInfo.FileName + "[V]检查不一致, 详细情报：\r\n" + logstr.ToString());
                    }
                }

                return VDiffCount;
            }

            return -1;
        }

        /// <summary>
        /// 名前有穴埋め和選択
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsContainsELChar(string value)
        {
            // An empty value is never treated as containing the marker characters.
            if (value == "")
            {
                return false;
            }

            bool flag = false;
            char[] clist = value.ToCharArray();
            // The character with code 7 is treated like ★ as a marker.
            char spchar = Convert.ToChar(7);  // 特殊文字
            foreach (char c in clist)
            {
                if (c == '★' || c == spchar)
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        public override string Output()
        {
            string[] countResults = base.Output().Split(new char[] { ',' });
            int vCount = this.Output("DifferentCount");
            string countV = vCount == -1 ? "0" : vCount.ToString();
            // Index 7 requires the base output to have at least eight comma-separated fields.
            countResults[7] = countV;
            return string.Join(",", countResults);
        }
    }
}
