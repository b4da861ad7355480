/*
 * Starts the data input form from command-line arguments and appSettings, and supplies it with two
 * database-backed callbacks. Arguments 0 to 5 are passed to the form by position and later ones
 * are key=value extras. A numeric ProjectID enables image control and a raw-image handler that
 * copies an original image and its template from the image database to a temp folder. The prompt
 * handler looks up names or addresses in the info database. Both run their queries through Query
 * with positional @p parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    static class Program
    {
        /// <summary>
        /// 设定(appSettings)：InfoDBConnStr 姓名表、地址表所在的库
        /// </summary>
        private static NameValueCollection m_Settings;

        /// <summary>
        /// 应用程序的主入口点。
        /// 参数：数据文件 图像文件 作业名 作业种类 依存作业 录入员 [EW_xxx=值 ...]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Run blocks until the form closes, so the status line is printed after input ends.
            DataInput dataInput = Start(args, ConfigurationManager.AppSettings);
            Application.Run(dataInput);
            // 结束状态和统计
            Console.WriteLine(dataInput.GetCompleteStatus() + " " + dataInput.GetStatInfo());
        }

        /// <summary>
        /// 主程序的部分：录入画面和设定。ProjectID 有值时为全图模式(原图取得 Ctrl+K、Ctrl+E)，
        /// SaveSpecPath 为特殊图像的保存目录，提示信息(姓名、地址、邮编)从 InfoDBConnStr 的库取得。
        /// </summary>
        public static DataInput Start(string[] args, NameValueCollection settings)
        {
            Dictionary<string, string> ewInfos = new Dictionary<string, string>();
            // Arguments after the sixth are split at their first '=' into key and value; a
            // repeated key keeps the last value.
            for (int i = 6; i < args.Length; i++)
            {
                int idx = args[i].IndexOf('=');
                ewInfos[args[i].Substring(0, idx)] = args[i].Substring(idx + 1);
            }
            // Stored here so GetPrompt can read InfoDBConnStr later.
            m_Settings = settings;
            DataInput dataInput = new DataInput(args[0], args[1], args[2], args[3], args[4], args[5], ewInfos);
            // When ProjectID is missing or not an integer, TryParse sets My.ProjectID to 0 and no
            // raw-image handler is attached.
            if (int.TryParse(settings["ProjectID"], out My.ProjectID))
            {
                My.EnableImgCtrl = true;
                dataInput.GetRawImageEvent += new DataInput.GetRawImage(GetRawImage);
            }
            dataInput.SaveSpecPath = settings["SaveSpecPath"] ?? "";
            dataInput.GetPromptEvent += new DataInput.GetPrompt(GetPrompt);
            return dataInput;
        }

        /// <summary>
        /// 原图：图像名(a_b_批次_文件_区域)的批次、文件的原图(ORGIMG_项目ID)和模板(TEMPLATE_项目ID)，
        /// 写到 temp\RawImg\批次\项目ID\文件\区域(SaveRawImg 读取的形式)和 区域.xml
        /// </summary>
        private static void GetRawImage(string fileName, GetRawImageCallBack callBack)
        {
            // The name before the first dot is split at '_': part 2 is the batch, part 3 the file
            // and part 4 the area. Example: x_y_12_34_5.jpg gives batch 12 and file 34, and writes
            // 5 and 5.xml under RawImg\12\ProjectID\34.
            string[] ns = fileName.Split('.')[0].Split('_');
            int bid = Convert.ToInt32(ns[2]);
            int fid = Convert.ToInt32(ns[3]);
            string connStr = DBUtils.GetImgDBConnStr(My.DB, My.ProjectID.ToString());
            DataTable img = Query(connStr, "Select IMG From ORGIMG_" + My.ProjectID + " Where BATCH_ID = @p0 And FILE_ID = @p1", bid, fid);
            DataTable temp = Query(connStr, "Select TEMP_INFO From TEMPLATE_" + My.ProjectID + " Where BATCH_ID = @p0 And FILE_ID = @p1", bid, fid);
            // If either the image row or its template row is missing, the callback gets two empty
            // paths and nothing is written.
            if (img.Rows.Count == 0 || temp.Rows.Count == 0)
            {
                callBack("", "");
                return;
            }
            string path = Application.StartupPath + "\\..\\temp\\RawImg\\" + bid + "\\" + My.ProjectID + "\\" + fid + "\\";
            Directory.CreateDirectory(path);
            File.WriteAllBytes(path + ns[4], (byte[])img.Rows[0][0]);
            File.WriteAllBytes(path + ns[4] + ".xml", (byte[])temp.Rows[0][0]);
            callBack(path + ns[4], path + ns[4] + ".xml");
        }

        /// <summary>
        /// 提示信息：XING、MING 姓名表的 汉字--假名，ZIP、ZIP2、ADDR 地址表的 邮编--地址，
        /// CNADDR(省|市|区)地址表的 市--区。检索键为 LIKE 的模式。
        /// </summary>
        private static string[] GetPrompt(string funcKey, string searchKey)
        {
            string sql;
            List<string> keys = new List<string>();
            keys.Add(searchKey);
            switch (funcKey)
            {
                case "XING":
                    sql = "Select LN_NAME, LN_KANA From LASTNAME_INFO Where LN_NAME Like @p0 And IS_VALID = 1";
                    break;
                case "MING":
                    sql = "Select FN_NAME, FN_KANA From FIRSTNAME_INFO Where FN_NAME Like @p0 And IS_VALID = 1";
                    break;
                case "ZIP":
                case "ZIP2":
                    sql = "Select ZIP, ADDRESS From ADDR_INFO Where ZIP Like @p0";
                    break;
                case "ADDR":
                    sql = "Select ZIP, ADDRESS From ADDR_INFO Where ADDRESS Like @p0";
                    break;
                case "CNADDR":
                    sql = "Select CITY, DISTRICT From ADDR_INFO Where PROVINCE Like @p0 And CITY Like @p1 And DISTRICT Like @p2";
                    // CNADDR splits its key into province, city and district parts for @p0 to @p2;
                    // the other cases use the whole key as @p0.
                    keys = ItemsStrUtil.divStr(searchKey);
                    break;
                // Unknown keys return null rather than an empty array.
                default:
                    return null;
            }
            // 没有输入的部分不限定
            object[] values = new object[keys.Count];
            for (int i = 0; i < keys.Count; i++)
            {
                // An empty part becomes %, so that LIKE condition matches anything; non-empty
                // parts are passed as given, with no wildcard added.
                values[i] = keys[i] == "" ? "%" : keys[i];
            }
            DataTable tbl = Query(m_Settings["InfoDBConnStr"], sql, values);
            string[] infos = new string[tbl.Rows.Count];
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                // Each row becomes its first column, two dashes, then its second column.
                infos[i] = tbl.Rows[i][0] + "--" + tbl.Rows[i][1];
            }
            return infos;
        }

        /// <summary>
        /// 参数为 @p0、@p1 … 的查询
        /// </summary>
        private static DataTable Query(string connStr, string sql, params object[] values)
        {
            DataTable tbl = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(sql, connStr))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // The i-th value binds to @pi, so values must follow the order of the
                    // placeholders in sql.
                    da.SelectCommand.Parameters.AddWithValue("@p" + i, values[i]);
                }
                da.Fill(tbl);
            }
            return tbl;
        }
    }
}
