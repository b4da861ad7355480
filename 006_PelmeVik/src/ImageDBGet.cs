/*
 * Reads the size of an original image straight from the image database, for the inner-network
 * case.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using MELVOLIN.ZenvoTec.Utils;

namespace PelmeVik
{
    /// <summary>
    /// 内网：从图像库读取图像
    /// </summary>
    public class ImageDBGet
    {
        /// <summary>
        /// 图像库中原图(ORGIMG_pid)的尺寸；切图时为切出区域的尺寸（服务接口 GetModeImgSize 的内网版）
        /// </summary>
        public void Fun_GenerateImage_2427_2426_2428(int pid, int nbid, int nfid, int nimgSeq, int isCut, int cutX, int cutY, int cutW, int cutH, int isBinV, out int w, out int h)
        {
            // The image database connection string is looked up in the main database by project
            // id. The table name is ORGIMG_ followed by that id, and the batch and file ids are
            // passed as parameters.
            DBAccess imgDB = new DBAccess(DBUtils.GetImgDBConnStr(new DBAccess(Config.ConnStr_D8MainDB), pid.ToString()));
            DataTable dt = new DataTable();
            imgDB.dataAdapter.SelectCommand.Parameters.AddWithValue("@bid", nbid);
            imgDB.dataAdapter.SelectCommand.Parameters.AddWithValue("@fid", nfid);
            imgDB.getDataFromDb("Select IMG From ORGIMG_" + pid + " Where BATCH_ID=@bid And FILE_ID=@fid", dt);
            if (dt.Rows.Count == 0)
            {
                // When no row matches, this throws instead of returning a size.
                throw new Exception("No Find Image!");
            }
            using (Image img = Image.FromStream(new MemoryStream((byte[])dt.Rows[0][0])))
            {
                // Cut sizes are clipped at the image edge: a width of 1000 with cutX 900 and cutW
                // 200 gives w = 100.
                w = isCut == 0 ? img.Width : Math.Min(cutW, img.Width - cutX);
                h = isCut == 0 ? img.Height : Math.Min(cutH, img.Height - cutY);
            }
        }
    }
}
