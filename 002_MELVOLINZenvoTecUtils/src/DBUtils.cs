/*
 * Reads connection strings for several databases from the SYS_SET table through a caller-supplied
 * DBAccess. It picks a project's image database from PD_ACTWORK_INFO joined to PD_SVR_INFO, and
 * falls back to SYS_SET when the project has no entry. The static ImgDBType field is shared state:
 * the image lookups set it to 0 for the SYS_SET string and to 1 for the project-specific one.
 * GetNewPID allocates the next project ID in PROJECT_LOG on the main database.
 */
using System;
using System.Data;


namespace MELVOLIN.ZenvoTec.Utils
{
    public class DBUtils
    {
        /// <summary>
        /// Set by GetImgDBConnStr and by the overloads that take only a pid; callers read it
        /// afterwards to learn which source supplied the last image connection string.
        /// </summary>
        static public int ImgDBType = 0;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s; null becomes an empty literal.
        /// </summary>
        static internal string SqlEscape(string value)
        {
            if (value == null)
                return "";
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the empty string for a null MainDB; otherwise returns the first column of the
        /// first SYS_SET row, so SYS_SET must hold at least one row or the row indexer throws. The
        /// other SYS_SET readers below follow the same pattern.
        /// </summary>
        static public string GetImgDBConnStr(DBAccess MainDB)
        {
            if (MainDB == null)
                return "";
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select IMGSVR_CONSTR From SYS_SET", tbl);
            // Marks the result as coming from SYS_SET; the project-specific overloads rely on this
            // reset when they fall back here.
            ImgDBType = 0;
            return tbl.Rows[0][0].ToString();
        }
        static public string GetDataDBConnStr(DBAccess MainDB)
        {
            if (MainDB == null)
                return "";
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select DATA_CONSTR From SYS_SET", tbl);
            return tbl.Rows[0][0].ToString();
        }
        static public string GetWebDBConnStr(DBAccess MainDB)
        {
            if (MainDB == null)
                return "";
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select WEB_CONSTR From SYS_SET", tbl);
            return tbl.Rows[0][0].ToString();
        }
        static public string GetUPDBConnStr(DBAccess MainDB)
        {
            if (MainDB == null)
                return "";
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select UPLUS_CONSTR From SYS_SET", tbl);
            return tbl.Rows[0][0].ToString();
        }
        static public string GetSZDBConnStr(DBAccess MainDB)
        {
            if (MainDB == null)
                return "";
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select SZ_CONSTR From SYS_SET", tbl);
            return tbl.Rows[0][0].ToString();
        }
        static public string GetLogDBConnStr(DBAccess MainDB)
        {
            if (MainDB == null)
                return "";
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select LOG_CONSTR From SYS_SET", tbl);
            return tbl.Rows[0][0].ToString();
        }
        static public string GetInfoDBConnStr(DBAccess MainDB)
        {
            if (MainDB == null)
                return "";
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select INFOSVR_CONSTR From SYS_SET", tbl);
            return tbl.Rows[0][0].ToString();
        }

        static public string GetImgDBConnStr(DBAccess MainDB, string pid, out int ImgDBType)
        {
            // This out parameter hides the static field. It starts at 0 so a fallback return
            // reports the SYS_SET source, and becomes 1 only when the project's server row is
            // found.
            ImgDBType = 0;
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select B.CONN_STR From PD_ACTWORK_INFO A, PD_SVR_INFO B Where A.PDSVR_NAME=B.PDSVR_NAME And PROJECT_ID='" + SqlEscape(pid) + "'", tbl);
            // When the project has no row, or its server name has no match in PD_SVR_INFO, the
            // general image string from SYS_SET is returned instead.
            if (tbl.Rows.Count == 0)
                return GetImgDBConnStr(MainDB);
            ImgDBType = 1;
            return tbl.Rows[0][0].ToString();

        }

        /// <summary>
        /// Same lookup and fallback as GetImgDBConnStr with a pid, but returns the server's
        /// CONN_STR2 column.
        /// </summary>
        static public string GetImgDBConnStr2(DBAccess MainDB, string pid, out int ImgDBType)
        {
            ImgDBType = 0;
            DataTable tbl = new DataTable();
            MainDB.getDataFromDb("Select B.CONN_STR2 From PD_ACTWORK_INFO A, PD_SVR_INFO B Where A.PDSVR_NAME=B.PDSVR_NAME And PROJECT_ID='" + SqlEscape(pid) + "'", tbl);
            if (tbl.Rows.Count == 0)
                return GetImgDBConnStr(MainDB);
            ImgDBType = 1;
            return tbl.Rows[0][0].ToString();

        }

        static public string GetImgDBConnStr(DBAccess MainDB, string pid)
        {
            // Passes the static field as the out argument, so this overload records the chosen
            // source in the shared ImgDBType.
            return GetImgDBConnStr(MainDB, pid, out ImgDBType);
        }

        static public string GetImgDBConnStr2(DBAccess MainDB, string pid)
        {
            return GetImgDBConnStr2(MainDB, pid, out ImgDBType);
        }

        /// <summary>
        /// Reads COMPANY_CONSTR, which GetNewPID compares with the work connection to decide
        /// whether it needs a separate main connection.
        /// </summary>
        static public string GetMainDBConnStr(DBAccess workDB)
        {
            if (workDB == null)
                return "";
            DataTable tbl = new DataTable();
            workDB.getDataFromDb("Select COMPANY_CONSTR From SYS_SET", tbl);
            return tbl.Rows[0][0].ToString();
        }
        /// <summary>
        /// Takes MAX+1 from PROJECT_LOG on the main database and inserts into PROJECT_LOG on the
        /// main database. The work database is reused only when the connection strings match. Two
        /// callers running at the same time can read the same MAX.
        /// </summary>
        static public int GetNewPID(DBAccess workDB, string workDBKey,string prjType)
        {
            string mainDBConn = GetMainDBConnStr(workDB);
            DBAccess mainDB = workDB;
            if (mainDBConn != workDB.connString)
                mainDB = new DBAccess(mainDBConn);
            DataTable tbl = new DataTable();
            // With an empty PROJECT_LOG, Max is null, Isnull turns it into 0 and the first ID is
            // 1; with IDs up to 41 the next is 42.
            mainDB.getDataFromDb("Select Isnull(Max(PROJECT_ID), 0) + 1 PID From PROJECT_LOG", tbl);
            int pid = Convert.ToInt32(tbl.Rows[0][0]);
            mainDB.UpdateData("Insert PROJECT_LOG Values(" + pid + ",'" + SqlEscape(workDBKey) + "','" + SqlEscape(prjType) + "')");
            return pid;
        }

    }
}
