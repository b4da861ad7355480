/*
 * Holds one typist's ID, acce ID, token and connection string, and decides through IsPermit
 * whether that typist may act on an item. IsPermit queries the database through a new DBAccess
 * built from the stored connection string. Each time it grants permission it calls WriteOpLog,
 * which records the grant in FORBIDDEB_LOG_INFO at most once per typist, operation kind, type, id
 * and day. Values placed in SQL text go through ToSqlString or ToSqlNumber.
 */
using System;
using System.Data;
using System.Globalization;
using System.Data.SqlClient;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// 入力者資訊
    /// </summary>
    public class TypistInfo
    {
        /// <summary>
        /// 入力者資訊
        /// </summary>
        /// <param name="typistID">入力者番号</param>
        /// <param name="token"></param>
        /// <param name="acceID"></param>
        /// <param name="connStr">接続情報文字列</param>
        public TypistInfo(string typistID, string token, string acceID, string connStr)
        {
            // Only stores the values; no database access happens until IsPermit is called.
            this.typistID = typistID;
            this.acceID = acceID;
            this.connStr = connStr;
            this.token = token;
        }

        #region 声明

        /// <summary>
        /// 入力者番号
        /// </summary>
        private string typistID;

        /// <summary>
        /// acce_id
        /// </summary>
        private string acceID;

        /// <summary>
        /// 接続情報文字列
        /// </summary>
        private string connStr;

        /// <summary>
        /// Token
        /// </summary>
        private string token;

        #endregion

        #region プロパティ

        /// <summary>
        /// 入力者番号
        /// </summary>
        public string TypistID
        {
            set
            {
                this.typistID = value;
            }
            get
            {
                return this.typistID;
            }
        }

        /// <summary>
        /// acce_id
        /// </summary>
        public string AcceID
        {
            set
            {
                this.acceID = value;
            }
            get
            {
                return this.acceID;
            }
        }

        /// <summary>
        /// 接続情報文字列
        /// </summary>
        public string ConnStr
        {
            set
            {
                this.connStr = value;
            }
            get
            {
                return this.connStr;
            }
        }


        /// <summary>
        /// Token
        /// </summary>
        public string Token
        {
            set
            {
                this.token = value;
            }
            get
            {
                return this.token;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 発送先、所属名、所属コード（弊社コード）が入力禁止かどうか
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        /// <param name="op"></param>
        /// <returns></returns>
        public bool IsPermit(string id, string type, string op)
        {
            // A new DBAccess is built on each call. Each getDataFromDb and UpdateData call on it
            // opens and closes the connection itself.
            DBAccess db = new DBAccess(connStr);
            DataTable dt = new DataTable();
            string sql;

            // Deletion depends on the department alone: it is permitted only when the typist's
            // department name, trimmed, is exactly 管理. id and type matter only for the log row.
            if (op == "DELETE")
            {
                sql = "select A.DEPARTMENT_NAME ";
                sql += " from ";
                sql += " DEPARTMENT_INFO as A, ";
                sql += " TYPIST_INFO as B ";
                sql += " where ";
                sql += " B.TYPIST_ID='" + ToSqlString(typistID) + "'";
                sql += " and A.DEPARTMENT_ID=B.DEPARTMENT_ID";
                db.getDataFromDb(sql, dt);
                // With no matching typist and department row, permission is refused.
                if (dt.Rows.Count == 0) return false;

                if (dt.Rows[0][0].ToString().Trim() == "管理")
                {
                    WriteOpLog(db, id, type, op);
                    return true;
                }

                return false;
            }
            else
            {
                // 禁止入力テーブルにこの入力者が存在しとるかをチェックする。
                sql = "select * from FORBIDDEB_INFO";
                sql = sql + " where TYPIST_ID='" + ToSqlString(typistID) + "'";

                db.getDataFromDb(sql, dt);
                // A typist with no row in FORBIDDEB_INFO has no restrictions, so every operation
                // other than DELETE is permitted.
                if (dt.Rows.Count == 0)
                {
                    WriteOpLog(db, id, type, op);
                    return true;
                }

                // この入力者の場合、入力禁止テーブルにこの発送先が存在しとるかをチェックする

                dt = new DataTable();
                // A fresh table is used just above because Fill appends rows; reusing dt would
                // keep the first query's rows. This query extends the first one's text, so it
                // checks the same typist plus this id and type. A non-numeric id becomes
                // PERMIT_ID=NULL, which matches no row under the default ANSI_NULLS setting.
                sql = sql + " and PERMIT_ID=" + ToSqlNumber(id);
                sql = sql + " and FORBID_TYPE='" + ToSqlString(type) + "'";
                db.getDataFromDb(sql, dt);

                // Once the typist has any rows, permission needs a row for this exact id and type.
                if (dt.Rows.Count != 0)
                {
                    WriteOpLog(db, id, type, op);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// ログ記録
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        /// <param name="op"></param>
        /// <returns></returns>
        private void WriteOpLog(DBAccess db, string id, string type, string op)
        {
            try
            {
                // A non-numeric id gives NULL, and the grant is then not logged.
                string clId = ToSqlNumber(id);
                if (clId == "NULL") return;

                // M covers every operation other than DELETE.
                string opType = "M";
                if (op == "DELETE") opType = "D";

                string time = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                DataTable dt = new DataTable();

                #region 同じデーターをチェック
                string sql = "select * from FORBIDDEB_LOG_INFO";
                sql = sql + " where TYPIST_ID='" + ToSqlString(typistID) + "'";
                sql = sql + " and OP_TYPE='" + opType + "'";
                sql = sql + " and CL_TYPE='" + ToSqlString(type) + "'";
                sql = sql + " and CL_ID=" + clId;
                // The first eight characters are yyyyMMdd, so the LIKE matches any time logged on
                // the same day. A match means this grant was already logged that day, and nothing
                // is inserted.
                sql = sql + " and OP_TIME like '" + time.Substring(0, 8) + "%'";
                db.getDataFromDb(sql, dt);
                if (dt.Rows.Count > 0) return;
                #endregion

                // Values are positional, so their order must follow the table's column order:
                // typist, operation kind, type, id, time.
                sql = "insert into FORBIDDEB_LOG_INFO VALUES(";
                sql = sql + "'" + ToSqlString(typistID) + "',";
                sql = sql + "'" + opType + "',";
                sql = sql + "'" + ToSqlString(type) + "',";
                sql = sql + clId + ",";
                sql = sql + "'" + time + "')";

                // The result of UpdateData is not read. Together with the catch below, this means
                // logging never changes what IsPermit returns.
                db.UpdateData(sql);
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// SQL文字列リテラル用にエスケープする
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlString(string value)
        {
            // Doubles each single quote so the value stays inside a quoted literal: it's becomes
            // it''s, and null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// SQL数値リテラルに変換する（数値でなければNULL）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlNumber(string value)
        {
            // NumberStyles.Float allows surrounding spaces, a sign, a decimal point and an
            // exponent, with '.' as the separator. " 42 " gives 42, "1e3" gives 1000, and "1.50"
            // keeps its scale as 1.50, while "1,000", "" or null give the text NULL.
            decimal number;
            if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }
        #endregion
    }
}
