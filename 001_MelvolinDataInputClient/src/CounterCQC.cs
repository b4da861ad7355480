/*
 * Adjusts the base counter's comma-separated output for this step. The first field is incremented
 * by one. The eighth field is replaced by a count of records whose data equals the first data
 * entry of the image at the same position; that count is non-zero only when the main form has a
 * DepCmd.
 */
using System;

namespace Melvolin.DataInput.Client
{
    public class CounterCQC : CounterBase
    {
		public CounterCQC()
			: base()
		{
		}
        
        public override int Output(string item)
        {
			if (specialCounters.ContainsKey(item))
			{
				return specialCounters[item];
			}
			if (item == "SameCount")
			{
				int intSameCount = 0;
				CollectionBase<ImageInfo> imageInfos = Model.ImageInfos;
				CollectionBase<DataInfo> dataInfos = Model.DataInfos;
				for (int i = 0; i < dataInfos.Count; i++)
				{
					if (!(string.IsNullOrEmpty(My.MainForm.DepCmd)) &&
						dataInfos[i].Data.Equals(imageInfos[i].DataInfos[0].Data))
					{
						intSameCount++;
					}
				}
				return intSameCount;
			}
			return -1;
        }

        public override string Output()
        {
			string[] results = base.Output().Split(new char[] { ',' });
			// Example: a base output starting with "4," comes back starting with "5,".
			int icount = Convert.ToInt32(results[0]) + 1;
			results.SetValue(icount.ToString(), 0);

			string strCounter = (Output("SameCount") == -1) ? "0" : Output("SameCount").ToString();
			results.SetValue(strCounter, 7);

			return string.Join(",", results);
        }
    }
}
