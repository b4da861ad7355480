/*
 * Holds one source's data and question notes split into per-item lists, and compares two such
 * sources item by item. SetInfo must be called first, since the lists are only created there;
 * reads outside the lists give an empty string.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class InpDataInfo
    {
        private List<string> Datas;
        private List<string> Quess;

        public void SetInfo(DataInfo di)
        {
            this.Datas = ItemsStrUtil.divStr(di.Data);
            this.Quess = ItemsStrUtil.divStr(di.QuesInfo);
        }


        public string GetItemData(int idx)
        {
            if(idx>=0 && idx<this.Datas.Count)
            {
                return this.Datas[idx];
            }
            return "";
        }

        public string GetItemQues(int idx)
        {
            if (idx >= 0 && idx < this.Quess.Count)
            {
                return this.Quess[idx];
            }
            return "";
        }

        public int ItemCnt
        {
            get
            {
                return this.Datas.Count;
            }
        }

        /// <summary>
        /// Replaces this object's items with the comparison against idi over the longer of the two
        /// lists, appending when idi is longer. Where both items are line marks the result keeps
        /// the larger count, for example $L2 and $L3 give $L3.
        /// </summary>
        public void GetDiffData(InpDataInfo idi)
        {
            int cnt = Math.Max(idi.ItemCnt,this.ItemCnt);
            for (int i = 0; i < cnt; i++)
            {
                string tempD = "";
                int mc = GetRowMark(this.GetItemData(i), idi.GetItemData(i));
                if (mc > 0)
                {
                    tempD = "$L" + mc;
                }
                else
                {
                    ItemsStrUtil.CompareString(this.GetItemData(i), idi.GetItemData(i), ref tempD);
                }

                if (i < this.Datas.Count)
                {
                    this.Datas[i] = tempD;
                }
                else
                {
                    this.Datas.Add(tempD);
                }
            }
        }

        /// <summary>
        /// Returns 0 unless both values are $L marks with numeric counts.
        /// </summary>
        private int GetRowMark(string v1, string v2)
        {
            try
            {
                if (v1.StartsWith("$L") && v2.StartsWith("$L"))
                {
                    int z1 = Convert.ToInt32(v1.Substring(2));
                    int z2 = Convert.ToInt32(v2.Substring(2));
                    return Math.Max(z1,z2);
                }
            }
            catch { }
            return 0;
        }

        public int GetDiffCharNum(InpDataInfo idi)
        {
            // Only this object's items are counted; items holding an ASCII or full-width question
            // mark are skipped, and extra items in idi are ignored.
            int diffChars = 0;
            for (int i = 0; i < this.Datas.Count; i++)
            {
                if (!this.Datas[i].Contains("?") && !this.Datas[i].Contains("？"))
                {
                    diffChars += ItemsStrUtil.GetDiffChars(this.Datas[i], idi.GetItemData(i));
                }

            }
            return diffChars;
        }


        public string Data
        {
            get
            {
                return ItemsStrUtil.combStrs(this.Datas);
            }
        }
    }
}
