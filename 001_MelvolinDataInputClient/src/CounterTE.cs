/*
 * Counter whose output replaces the last field, the non-space character count, with a figure
 * derived from comparing each entered row against the first data entry of its image. It takes the
 * base output line, splits it at commas, overwrites the thirteenth field and joins the fields
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class CounterTE : CounterBase
    {
        public override string Output()
        {
            string baseOut = base.Output();
            string[] counter = baseOut.Split(',');
            try
            {
                // Rows whose reference data contain ★ or the character with code 7 go through
                // ItemsStrUtil.CompareString and add input length minus the ★-free comparison
                // result; every other row, flagged or not, adds its whole input length.
                char temp = Convert.ToChar(7);
                int TECount = 0;
                for (int i = 0; i < this.Model.DataInfos.Count; i++)
                {
                    ImageInfo img = this.Model.ImageInfos[i];
                    DataInfo inputData = this.Model.DataInfos[i];
                    DataInfo compData = img.DataInfos[0];
                    string inputStr = GetEntryData(inputData.Data);
                    if (compData.Data.Contains("★") || compData.Data.Contains(temp.ToString()))
                    {
                        string outputStr = "";
                        ItemsStrUtil.CompareString(inputStr, GetEntryData(compData.Data), ref outputStr);
                        outputStr = outputStr.Replace("★", "");
                        TECount += inputStr.Length - outputStr.Length;
                    }
                    else
                    {
                        TECount += inputStr.Length;
                    }
                }

                // Any failure before this line, such as an image with no DataInfos, is swallowed
                // and the base fields are returned unchanged.
                counter.SetValue(TECount.ToString(), 12);
            }
            catch { }
            return String.Join(",", counter);
        }

        private string GetEntryData(string data)
        {
            List<string> li = ItemsStrUtil.divStr(data);
            StringBuilder sb = new StringBuilder();
            foreach (string str in li)
            {
                sb.Append(str);
            }

            return sb.ToString();
        }

    }
}
