/*
 * Reads settings from a config table in a separate database. Init opens the main database and gets
 * from it the connection string of that config database. GetConfig then reads one value by key,
 * and GetConfigLines splits such a value into lines. Init must run before either method, because
 * both use the static m_InfoDB.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class InfoUtils
    {
        static DBAccess m_MainDB = null;
        static DBAccess m_InfoDB = null;

        /// <summary>
        /// 初始化接続字符串
        /// </summary>
        /// <param name="ConnStr">数据库连接字符串</param>
        public static void Init(string ConnStr)
        {
            // Later calls do nothing, even with a different connection string.
            if (m_MainDB != null) return;

            //初始化主数据库连接
            m_MainDB = new DBAccess(ConnStr);

            //初始化Config数据库
            m_InfoDB = new DBAccess(DBUtils.GetInfoDBConnStr(m_MainDB));
        }

        /// <summary>
        /// 取得配置信息表设定值
        /// </summary>
        /// <param name="key">配置Key</param>
        /// <returns>配置值</returns>
        public static string GetConfig(string key)
        {
            DataTable dt = new DataTable();
            // Quotes are doubled so the key stays inside the string literal; a null key searches
            // for "".
            string safeKey = key == null ? "" : key.Replace("'", "''");
            m_InfoDB.getDataFromDb("Select CONFIG From CONFIG_INFO Where CONFIG_KEY=N'" + safeKey +"'", dt);

            // A missing key gives "", the same as a stored empty value; only the first row is
            // read.
            if (dt.Rows.Count == 0) return "";
            return dt.Rows[0][0].ToString();
        }
        #region 取得按行分割的配置信息


        /// <summary>
        /// 按行分割的配置信息
        /// </summary>
        /// <param name="key">配置信息key</param>
        /// <returns>配置行信息</returns>
        public static List<string> GetConfigLines(string key)
        {
            List<string> arrConfig = new List<string>();
            String configValue = GetConfig(key);
            if (configValue != "")
            {
                String[] arr = configValue.Split('\n');
                String value;

                foreach (String valueInfo in arr)
                {
                    // Splitting on '\n' and trimming '\r' handles both line endings, so
                    // "a\r\n\r\nb" yields ["a", "b"] after empty lines are dropped.
                    value = valueInfo.Trim('\r');
                    if (value.Length == 0) continue;

                    arrConfig.Add(value);
                }
            }

            return arrConfig;
        }
        #endregion
    }
}
