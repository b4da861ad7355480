/*
 * Collects candidate format rows for an image, grouped under a string key, and returns them by key
 * and position. AddData wraps its arguments in a FmtData and appends it to that key's list,
 * creating the list on first use. Entries therefore keep their insertion order, and duplicates are
 * kept side by side. GetFmtData reads them back and turns a missing key or a bad index into null.
 */
using System.Collections.Generic;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// フォーマット定義判定用の画像一時データセット
    /// </summary>
    public class ImageFmtData
    {
        private Dictionary<string, List<FmtData>> DataDic = new Dictionary<string, List<FmtData>>();
        /// <summary>
        /// 候補画像ID
        /// </summary>
        public int ImgID = 0;
        /// <summary>
        /// 候補情報追加
        /// </summary>
        public void AddData(string key, int ImgSeq, int RowID, int ParentID, string Data, string Ques)
        {
            FmtData fmtdata = new FmtData();
            fmtdata.ImgSeq = ImgSeq;
            fmtdata.RowID = RowID;
            fmtdata.ParentID = ParentID;
            fmtdata.Data = Data;
            fmtdata.Ques = Ques;

            List<FmtData> ListData;
            if (DataDic.ContainsKey(key))
                ListData = DataDic[key];
            else
            {
                ListData = new List<FmtData>();
                DataDic.Add(key, ListData);
            }
            ListData.Add(fmtdata);
        }
        /// <summary>
        /// キーによって候補情報を取得する
        /// </summary>
        public FmtData GetFmtData(string key)
        {
            // Index 0 is the first row that was added under the key.
            return GetFmtData(key, 0);
        }

        /// <summary>
        /// キーとインデックスによって候補情報を取得する
        /// </summary>
        public FmtData GetFmtData(string key, int idx)
        {
            try
            {
                if (DataDic.ContainsKey(key))
                    return DataDic[key][idx];
                else
                    return null;
            }
            catch
            {
                // An index outside the list, a negative one included, throws and ends here as
                // null; a null key ends here the same way.
                return null;
            }
        }
    }
    public class FmtData
    {
        /// <summary>
        /// 表画像連番
        /// </summary>
        public int ImgSeq;
        /// <summary>
        /// 行番号
        /// </summary>
        public int RowID;
        /// <summary>
        /// 親行番号
        /// </summary>
        public int ParentID;
        /// <summary>
        /// データ
        /// </summary>
        public string Data;
        /// <summary>
        /// 質問
        /// </summary>
        public string Ques;
    }
}
