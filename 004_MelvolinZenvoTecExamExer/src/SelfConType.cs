/*
 * Holds one record's eight text fields, a Status code, a DataFile string, and per-key image bytes
 * and string info. SetInfo fills the text fields from a split array, and GetDivImg looks up the
 * images.
 */
using System.Collections.Generic;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class SelfConType
    {
        public string PrjType;
        public string Poli;
        public string Step;
        public string BatGroup;
        public string Uptdate;
        public string FormID;
        public string FUptdate;
        public string Cnt;
        public int Status;
        public string DataFile = "";
        public Dictionary<string, byte[]> ImgDic = new Dictionary<string, byte[]>();
        public Dictionary<string, string> EWInfos = new Dictionary<string, string>();

        /// <summary>
        /// Reads eight consecutive entries starting at idx, so infos needs at least idx + 8
        /// elements. For idx 3 it reads infos[3] through infos[10].
        /// </summary>
        public void SetInfo(string[] infos, int idx)
        {
            PrjType = infos[idx];
            Poli = infos[idx + 1];
            Step = infos[idx + 2];
            BatGroup = infos[idx + 3];
            Uptdate = infos[idx + 4];
            FormID = infos[idx + 5];
            FUptdate = infos[idx + 6];
            Cnt = infos[idx + 7];
        }

        public byte[] GetDivImg(string key)
        {
            if (ImgDic.ContainsKey(key)) return ImgDic[key];
            return null;
        }
    }
}
