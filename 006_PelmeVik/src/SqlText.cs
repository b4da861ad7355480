/*
 * Wraps the database reads, and one update, that run against the main database and a per-project
 * image database. Each method opens a new DBAccess, fills a DataTable from SQL built with
 * string.Format or concatenation, and reads the first row when one exists. Integer parameters go
 * into the SQL as they are. String parameters first pass through SqlQuote, which doubles single
 * quotes, or SqlNumber, which parses them and writes them back as a number. A missing row is
 * handled per method: some throw, some return "", null or -1, and several wrap any failure in a
 * new Exception prefixed with the method name.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;
using System.Data;
using System.Windows.Forms;

namespace PelmeVik
{
    public static class SqlText
    {
        /// <summary>
        /// Reads the WORK_MODE '2419' CONFIG_INFO for a template control as a comma list. Item 0 is
        /// OutType, item 1 is InputType, and the rest are taken six at a time into dAreaDef.
        /// Example: "a,b,1,2,3,4,5,6,7,8,9,10,11,12" has 14 items and (14 - 2) % 6 == 0, so two
        /// arrays result, {1..6} and {7..12}.
        /// </summary>
        public static void Get_WXEntrySelectItem_SubDArea_Parm_2419(int TEMP_ID, int CTRL_NO, out string OutType, out string InputType, out List<string[]> dAreaDef)
        {
            DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
            DataTable dt = new DataTable();
            dbA.getDataFromDb(string.Format("SELECT CONFIG_INFO FROM WX_ENTRY_CONFIG WHERE (TEMP_ID = {0}) AND (CTRL_NO = {1}) And WORK_MODE='2419' ",
                TEMP_ID, CTRL_NO), dt);

            // Created before the lookup, so dAreaDef is an empty list rather than null whenever
            // the items after the first two are not a multiple of six.
            dAreaDef = new List<string[]>();

            if (dt != null && dt.Rows.Count > 0)
            {
                string ConfigItems = (dt.Rows[0]["CONFIG_INFO"].ToString());
                string[] myConfig = ConfigItems.Split(',');

                OutType = myConfig[0];
                // A value with fewer than two items makes these indexes throw. No row at all
                // throws the "No Find SubDArea!" exception below.
                InputType = myConfig[1];

                if ((myConfig.Length - 2) % 6 == 0)
                {
                    int DAREA_COUNT = (myConfig.Length - 2) / 6;
                    for (int i = 0; i < DAREA_COUNT; i++)
                    {
                        string[] dataDef = new string[6];
                        dataDef[0] = myConfig[2 + i * 6];
                        dataDef[1] = myConfig[2 + i * 6 + 1];
                        dataDef[2] = myConfig[2 + i * 6 + 2];
                        dataDef[3] = myConfig[2 + i * 6 + 3];
                        dataDef[4] = myConfig[2 + i * 6 + 4];
                        dataDef[5] = myConfig[2 + i * 6 + 5];

                        dAreaDef.Add(dataDef);
                    }
                }
            }
            else throw new Exception("No Find SubDArea!");
        }

        /// <summary>
        /// Reads the WORK_MODE '2427' CONFIG_INFO and splits it with ItemsStrUtil.divStr. The first
        /// three items give ShowTitle, Vselect and Vunselect, and items four and five, when both
        /// exist, give Hcode and Vcode. A lone fourth item is ignored and both codes stay empty. No
        /// row, or fewer than three items, throws.
        /// </summary>
        public static void Get_WXEntrySelectByRule_Parm_2427(int TEMP_ID, int CTRL_NO,
            out string ShowTitle, out string Vselect, out string Vunselect,out string Hcode,out string Vcode)
        {
            DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
            DataTable dt = new DataTable();
            dbA.getDataFromDb(string.Format("SELECT CONFIG_INFO FROM WX_ENTRY_CONFIG WHERE (TEMP_ID = {0}) AND (CTRL_NO = {1}) And WORK_MODE='2427' ",
                TEMP_ID, CTRL_NO), dt);

            if (dt != null && dt.Rows.Count > 0)
            {
                string ConfigItems = (dt.Rows[0]["CONFIG_INFO"].ToString());
                List<string> configInfo = ItemsStrUtil.divStr(ConfigItems);
                if (configInfo.Count >= 3)
                {
                    ShowTitle = configInfo[0];
                    Vselect = configInfo[1];
                    Vunselect = configInfo[2];
                    Hcode = "";
                    Vcode = "";
                    if (configInfo.Count >= 5)
                    {
                        Hcode = configInfo[3];
                        Vcode = configInfo[4];
                    }
                    return;
                }
            }
            throw new Exception("No Find Get_SelectByRuleInfo!");
        }

        /// <summary>
        /// Returns CTRL_PARAM from the first BM_WXENTRY_INFO row for the policy and step, and
        /// throws when there is none.
        /// </summary>
        public static string Get_WXEntryCtrlParm(int POLI_ID, int STEP_ID)
        {
            DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
            DataTable dt = new DataTable();
            dbA.getDataFromDb(string.Format("SELECT CTRL_PARAM FROM BM_WXENTRY_INFO WHERE (BM_POLI_ID = {0}) AND (BM_POLI_STEPID = {1}) ",
                POLI_ID, STEP_ID), dt);

            if (dt != null && dt.Rows.Count > 0)
            {
                string CTRL_PARAM = (dt.Rows[0]["CTRL_PARAM"].ToString());
                return CTRL_PARAM;
            }
            throw new Exception("No Find Get_WXEntryCtrlParm!");
        }


        /// <summary>
        /// 得到控件所代表区域
        /// </summary>
        /// <param name="TEMP_ID"></param>
        /// <param name="CTRL_NO"></param>
        /// <returns></returns>
        public static int[] GetCtrlArea(int TEMP_ID,int CTRL_NO)
        {
            // Returns the control's rectangle as {CTRL_X, CTRL_Y, CTRL_W, CTRL_H} from
            // TEMP_DETAIL_INFO. Each column must hold an integer, and a missing row throws.
            DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
            DataTable dt = new DataTable();
            dbA.getDataFromDb(
                string.Format(
                @"SELECT * FROM TEMP_DETAIL_INFO WHERE (TEMP_ID = {0}) AND (CTRL_NO = {1})"
                , TEMP_ID, CTRL_NO), dt);

            int[] ctrlArea=new int[4];
            if (dt != null && dt.Rows.Count > 0)
            {
                ctrlArea[0] = Convert.ToInt32(dt.Rows[0]["CTRL_X"].ToString());
                ctrlArea[1] = Convert.ToInt32(dt.Rows[0]["CTRL_Y"].ToString());
                ctrlArea[2] = Convert.ToInt32(dt.Rows[0]["CTRL_W"].ToString());
                ctrlArea[3] = Convert.ToInt32(dt.Rows[0]["CTRL_H"].ToString());
                return ctrlArea;
            }
            throw new Exception("No Find CtrlArea!");
        }


        /// <summary>
        /// 根据openid得TYPIST_ID
        /// </summary>
        /// <param name="openID"></param>
        /// <returns></returns>
        public static string Get_TypistID_ForOpenID(string openID)
        {
            // Returns the trimmed TYPIST_ID bound to the open id in Config.BindTableName, or ""
            // when no row matches. Any failure is rethrown with the method name prefixed.
            try
            {
                string ret = "";
                DataTable dataResult = new DataTable();
                DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
                dbA.getDataFromDb("Select TYPIST_ID From " + Config.BindTableName + " Where WX_OPENID='" + SqlQuote(openID) + "'", dataResult);
                if (dataResult.Rows.Count > 0)
                {
                    ret = dataResult.Rows[0][0].ToString().Trim();
                }
                return ret.Trim();
            }
            catch (Exception err)
            {
                throw new Exception("Get_TypistID_ForOpenID():No Find typist_id!" + err.Message);
            }
        }



        /// <summary>
        /// 得到录入界面对应的控件名
        /// </summary>
        /// <param name="poliID"></param>
        /// <param name="stepID"></param>
        /// <returns></returns>
        public static string GetWXEntryCtrlClassName(int poliID,int stepID)
        {
            // Returns CTRL_NAME untrimmed, or "" when no row exists for the policy and step.
            try
            {
                DBAccess dbA1 = new DBAccess(Config.ConnStr_D8MainDB);
                DataTable dt1 = new DataTable();
                dbA1.getDataFromDb("Select CTRL_NAME From BM_WXENTRY_INFO " +
                    "Where BM_POLI_ID=" + poliID +
                    " And BM_POLI_STEPID=" + stepID
                    , dt1);

                if (dt1.Rows.Count == 0)
                {
                    return "";
                }
                string claName = dt1.Rows[0][0].ToString();
                return claName;
            }
            catch (Exception err)
            {
                throw new Exception("GetWXEntryCtrlClassName():" + err.Message);
            }
        }

        /// <summary>
        /// 得到帮助信息的HTML文件路径
        /// </summary>
        /// <param name="POLI_ID"></param>
        /// <param name="POLI_STEPID"></param>
        /// <returns></returns>
        public static String Get_HelpPathInfo(string POLI_ID, string POLI_STEPID)
        {
            // Builds the help page path from HELP_UPTTIME. Example: POLI_ID "3", POLI_STEPID "2"
            // and a value "v1" give GetEntryHelpNetDir + "3_2/v1.html". An empty value or no row
            // gives GetEntryHelpNetDir + "NullHelpInfo.html".
            try
            {
                string helpFile = "";
                DBAccess dbA1 = new DBAccess(Config.ConnStr_D8MainDB);
                DataTable dt1 = new DataTable();
                dbA1.getDataFromDb("Select HELP_UPTTIME From BM_WXENTRY_INFO " +
                    "Where BM_POLI_ID='" + SqlQuote(POLI_ID) +
                    "' And BM_POLI_STEPID='" + SqlQuote(POLI_STEPID) + "'"
                    , dt1);

                if (dt1.Rows.Count > 0)
                {
                    helpFile = dt1.Rows[0][0].ToString().Trim();
                }
                if (helpFile != "")
                {
                    return Config.GetEntryHelpNetDir + POLI_ID + "_" + POLI_STEPID + "/" + helpFile+".html";
                }
                else return Config.GetEntryHelpNetDir+"NullHelpInfo.html";
            }
            catch (Exception err)
            {
                throw new Exception("Get_HelpPathInfo():" + err.Message);
            }
        }

        /// <summary>
        /// 得到业务流程明细信息
        /// </summary>
        /// <param name="POLI_ID"></param>
        /// <param name="POLI_STEPID"></param>
        /// <returns></returns>
        public static DataTable Get_PoliDetailInfo(string POLI_ID,string POLI_STEPID)
        {
            // SqlNumber rejects a non-numeric id with a FormatException, which is wrapped like any
            // other failure. The returned table may be empty.
            try
            {
                DataTable dt1 = new DataTable();
                DBAccess dbA1 = new DBAccess(Config.ConnStr_D8MainDB);
                // The CASE turns a stored EW_LIMIT_TIME of 0 into 30, so callers never receive 0
                // in that column.
                dbA1.getDataFromDb("Select case EW_LIMIT_TIME when 0 then 30 else EW_LIMIT_TIME end EW_LIMIT_TIME,"+
                    "BM_BYIMG,BM_WORK_FACTOR,BM_ERR_FACTOR "+
                    "From BM_POLICYSTEP_INFO " +
                    "Where BM_POLI_ID="+ SqlNumber(POLI_ID) +" And BM_POLI_STEPID="+ SqlNumber(POLI_STEPID)
                    , dt1);
                return dt1;
            }
            catch (Exception err)
            {
                throw new Exception("Get_PoliDetailInfo():" + err.Message);
            }
        }

        /// <summary>
        /// 获取任务的最后状态返回时间(用于判定任务是否超时)
        /// </summary>
        /// <param name="PROJECT_ID"></param>
        /// <param name="BATCH_ID"></param>
        /// <param name="WORK_NAME"></param>
        /// <param name="TYPIST_ID"></param>
        /// <returns></returns>
        public static DateTime? Get_WXTaskLastState(string PROJECT_ID, string BATCH_ID, string WORK_NAME, string TYPIST_ID)
        {
            // Returns REQ_TIME from the first matching WX_ENTRY_LOG row, or null when none
            // matches. A null argument or a time that cannot be parsed surfaces as the wrapped
            // exception.
            try
            {
                // Both names are padded on the right with spaces to 10 characters before the
                // comparison, so "abc" becomes "abc" plus seven spaces; longer values stay as they
                // are. Update_WXTaskLastState_CommitTime_废除 pads the same way.
                WORK_NAME = WORK_NAME.PadRight(10, ' ');
                TYPIST_ID = TYPIST_ID.PadRight(10, ' ');
                DataTable dt = new DataTable();
                DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
                dbA.getDataFromDb(
                    string.Format(
                  @"Select [REQ_TIME] from [WX_ENTRY_LOG] where [PROJECT_ID]={0} and [BATCH_ID]={1} and [WORK_NAME]='{2}' and [TYPIST_ID]='{3}'  "
                    , SqlNumber(PROJECT_ID), SqlNumber(BATCH_ID), SqlQuote(WORK_NAME), SqlQuote(TYPIST_ID))
                    , dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return Convert.ToDateTime(dt.Rows[0][0].ToString());
                }
                return null;
            }
            catch (Exception err)
            {
                throw new Exception("Get_WXTaskLastState():" + err.Message);
            }
        }



        /// <summary>
        /// Sets COMMIT_TIME on the matching log rows and returns true when UpdateData returns a
        /// positive number.
        /// </summary>
        public static bool Update_WXTaskLastState_CommitTime_废除(string PROJECT_ID, string BATCH_ID, string WORK_NAME,string TYPIST_ID,string finishTime)
        {
            try
            {
                WORK_NAME = WORK_NAME.PadRight(10, ' ');
                TYPIST_ID = TYPIST_ID.PadRight(10, ' ');

                DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
                int dt = dbA.UpdateData(
                    string.Format(
                        @"Update [WX_ENTRY_LOG] set [COMMIT_TIME] = '{4}'  where [PROJECT_ID]={0} and [BATCH_ID]={1} and [WORK_NAME]='{2}' and [TYPIST_ID]='{3}'  "
                        , SqlNumber(PROJECT_ID), SqlNumber(BATCH_ID), SqlQuote(WORK_NAME), SqlQuote(TYPIST_ID), SqlQuote(finishTime)));
                if (dt > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception err)
            {
                throw new Exception("Update_WXTaskLastState_CommitTime():" + err.Message);
            }
        }

        public static DataTable Get_CurrDayLog()
        {
            try
            {
                // Today's window: REQ_TIME must lie strictly between today's midnight and
                // tomorrow's, so a row stamped exactly at today's midnight is left out. The bounds
                // are written with DateTime.ToString(), so their format follows the current
                // culture.
                DateTime dtb = DateTime.Now.Date;
                DateTime dte = DateTime.Now.Date.AddDays(1);

                DataTable logInfo = new DataTable();
                DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
                string strLogSql = string.Format("Select * from [WX_ENTRY_LOG] where [REQ_TIME]<'{0}' and [REQ_TIME]>'{1}' order by [TYPIST_ID] asc ", dte.ToString(), dtb.ToString());
                dbA.getDataFromDb(strLogSql, logInfo);
                return logInfo;
            }
            catch
            {

            }
            // Any failure is swallowed and reported as null, unlike the methods above that
            // rethrow.
            return null;
        }

        /// <summary>
        /// Returns every log row for the typist, matching TYPIST_ID exactly as given, without the
        /// 10-character padding Get_WXTaskLastState applies. Returns null on any failure.
        /// </summary>
        public static DataTable Get_TypistEntryLog(string TYPIST_ID)
        {
            try
            {
                DataTable logInfo = new DataTable();
                DBAccess dbA = new DBAccess(Config.ConnStr_D8MainDB);
                string strLogSql = string.Format("Select * from [WX_ENTRY_LOG] where [TYPIST_ID] = '{0}'", SqlQuote(TYPIST_ID));
                dbA.getDataFromDb(strLogSql, logInfo);
                return logInfo;
            }
            catch
            {

            }
            return null;
        }


        /// <summary>
        /// 得到task关联的TEMP_ID和CTR_NO
        /// </summary>
        /// <param name="TEMP_ID"></param>
        /// <param name="CTRL_NO"></param>
        /// <param name="pid"></param>
        /// <param name="bid"></param>
        /// <param name="fid"></param>
        /// <param name="imgSeq"></param>
        public static void GetTEMPInfo(out int TEMP_ID, out int CTRL_NO,
            int pid, int bid, int fid, int imgSeq)
        {
            // Looks up TEMP_ID and CTRL_NO for one image in the project's DIVIMG_<pid> table. That
            // table is reached through a connection string that DBUtils.GetImgDBConnStr derives
            // from the main database and pid. Both outputs stay -1 when no row matches.
            try
            {
                TEMP_ID = -1;
                CTRL_NO = -1;
                DBAccess dbB = new DBAccess(Config.ConnStr_D8MainDB);
                DBAccess dbImageDb = new DBAccess(DBUtils.GetImgDBConnStr(dbB, pid.ToString()));
                DataTable dataTemp = new DataTable();
                dbImageDb.getDataFromDb("Select TEMP_ID,CTRL_NO "+
                    " From DIVIMG_" + pid +
                    " Where BATCH_ID=" + bid + " And FILE_ID=" + fid + " And IMG_SEQ=" + imgSeq, dataTemp);

                if (dataTemp.Rows.Count > 0)
                {
                    TEMP_ID = Convert.ToInt32(dataTemp.Rows[0]["TEMP_ID"].ToString());
                    CTRL_NO = Convert.ToInt32(dataTemp.Rows[0]["CTRL_NO"].ToString());
                }
            }
            catch (Exception err)
            {
                throw new Exception("GetTEMPInfo():" + err.Message);
            }
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string SqlQuote(string value)
        {
            // Doubles every single quote so the value can sit between quotes in SQL; for example,
            // O'Neil becomes O''Neil. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 校验SQL中不加引号的数值
        /// </summary>
        private static string SqlNumber(string value)
        {
            // Trims the value, parses it as a 64-bit integer and returns the parsed form, so " 007
            // " becomes "7". Null, empty, fractional or out-of-range input throws a
            // FormatException.
            long number;
            if (value == null || !long.TryParse(value.Trim(), out number))
            {
                throw new FormatException("Invalid numeric value: " + value);
            }
            return number.ToString();
        }

    }
}
