/*
 * Works out a planned finish time for a project batch from a rule and writes it to the database.
 * Each rule is an ETBase subclass. ETDefDay and ETDefHour take comma-separated pairs of creation
 * deadline and finish time (DDHHMM or HHMM), and ETAfterMins takes a minute count. AnalyParam must
 * run before GetFinishTime, because parsing fills the state that GetFinishTime reads. A false
 * parse or a DateTime.MinValue finish time stops the ETUtils methods before any insert, and parse
 * errors are shown to the user in message boxes rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class ETUtils
    {
        /// <summary>
        /// Reads the rule name and parameter for the project type from ET_DEF_INFO, using only the
        /// first matching row. An unknown rule name, a rejected parameter or a missing finish time
        /// returns false with nothing written. On success the finish time goes into ET_PROJECT_INFO
        /// and, with the same timestamp, into ET_PRJ_LOG in the log database, whose connection
        /// string is derived from mainDB.
        /// </summary>
        static public bool CreateETPrj(string prjType, int pid, DBAccess mainDB)
        {
            DataTable tbl = new DataTable();
            mainDB.getDataFromDb("Select ET_RULE, ET_RULE_PARAM From ET_DEF_INFO Where PROJECT_TYPE='" + DBUtils.SqlEscape(prjType) + "'", tbl);
            if (tbl.Rows.Count == 0)
                return false;
            string strEtRule = tbl.Rows[0][0].ToString();
            string strEtParam = tbl.Rows[0][1].ToString();
            ETBase etBase = null;
            // Rule names are matched exactly, case included; any other value leaves etBase null.
            if (strEtRule == "ETDefDay")
                etBase = new ETDefDay( );
            else if(strEtRule == "ETDefHour")
                etBase = new ETDefHour();
            else if (strEtRule == "ETAfterMins")
                etBase = new ETAfterMins();
            if (etBase == null)
                return false;
            if (!etBase.AnalyParam(strEtParam))
                return false;
            DateTime FinishTime = etBase.GetFinishTime();
            if (FinishTime == DateTime.MinValue)
                return false;
            mainDB.UpdateData("Insert ET_PROJECT_INFO(PROJECT_ID,FINISH_TIME) Values(" + pid + ",'" + FinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            DBAccess logDB = new DBAccess(DBUtils.GetLogDBConnStr(mainDB));
            logDB.UpdateData("Insert ET_PRJ_LOG Values(" + pid + ",'" + FinishTime.ToString("yyyy-MM-dd HH:mm:ss")+ "','ETUtils')");
            return true;
        }

        /// <summary>
        /// Takes the parameter string directly and infers the rule from its shape instead of
        /// reading ET_DEF_INFO. It returns -1 on any failure. Otherwise it inserts into
        /// ET_PROJECT_INFO, writes no log row, and returns the minutes from now to the finish time.
        /// </summary>
        static public int CreateETPrj(string prjType, int pid, DBAccess mainDB, string config)
        {
            if (string.IsNullOrEmpty(config))
                return -1;
            ETBase etBase = null;
            string[] arrCon = config.Split(',');
            // A single all-digit token such as "90" means a minute count. An even count of two or
            // more tokens means time pairs, and the first token's width picks the format:
            // "0930,1200" goes to ETDefHour, while any other width goes to ETDefDay. Odd counts
            // above one, or a single non-numeric token, leave etBase null.
            if (arrCon.Length == 1 && System.Text.RegularExpressions.Regex.IsMatch(config, @"^\d+$"))
            {
                etBase = new ETAfterMins();
            }
            else if (arrCon.Length >= 2&& arrCon.Length % 2 == 0)
            {
                if (arrCon[0].Length == 4)
                    etBase = new ETDefHour();
                else
                    etBase = new ETDefDay();
            }

            if (etBase == null)
                return -1;
            if (!etBase.AnalyParam(config))
                return -1;
            DateTime FinishTime = etBase.GetFinishTime();
            if (FinishTime == DateTime.MinValue)
                return -1;
            mainDB.UpdateData("Insert ET_PROJECT_INFO(PROJECT_ID,FINISH_TIME) Values(" + pid + ",'" + FinishTime.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            // Convert.ToInt32 rounds the double to the nearest whole number. An ETAfterMins value
            // of 30 therefore returns 30, even though a little time has passed since GetFinishTime
            // read the clock (about 29.99 minutes).
            return Convert.ToInt32((FinishTime - DateTime.Now).TotalMinutes);
        }

        /// <summary>
        /// Joins PROJECT_INFO to ET_DEF_INFO on PROJECT_TYPE. It returns false when the project's
        /// type has no rule row and true otherwise; the query result is only checked for having a
        /// row.
        /// </summary>
        public bool EditPrjTime(int pid, DBAccess mainDB, DateTime endTime)
        {
            DataTable tbl = new DataTable();
            StringBuilder sbSql = new StringBuilder();
            sbSql.AppendLine("Select A.ET_RULE, A.ET_RULE_PARAM From ET_DEF_INFO A, PROJECT_INFO B");
                sbSql.AppendLine("Where A.PROJECT_TYPE=B.PROJECT_TYPE And B.PROJECT_ID=" + pid);
            mainDB.getDataFromDb(sbSql.ToString(), tbl);
            if (tbl.Rows.Count == 0)
                return false;
            return true;
        }
    }
    /// <summary>
    /// Contract shared by the three rules. AnalyParam parses and validates a parameter string into
    /// instance state, and GetFinishTime computes a finish time from that state and the current
    /// clock.
    /// </summary>
    public abstract class ETBase
    {
        public abstract string ETName { get;} 
        public abstract string ETDesp { get; }
        public abstract bool AnalyParam(string config);
        public abstract DateTime GetFinishTime();
    }
    public class ETDefDay : ETBase
    {
        /// <summary>
        /// Rebuilt on every AnalyParam call and sorted ascending by DefTime after a successful
        /// parse.
        /// </summary>
        public List<ETDefHourInfo> m_DefTimes = new List<ETDefHourInfo>();
        public override string ETName
        {
            get { return "ETDefDay";}
        }
        public override string ETDesp
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("在一个指定时间前创建的批次，计划终了时间都为一个指定的固定时间。");
                sb.AppendLine("定义的方式为：创建时间1,计划终了时间1,创建时间2,计划终了时间2,...");
                sb.AppendLine("定义必须成对出现，可定义多对时间。时间定义的格式为DDHHMM，如15日9点半定义为150930。"); 
                return sb.ToString();
            } 
        }
        public override bool AnalyParam(string config)
        {
            // Clearing first means a failed parse keeps only the pairs accepted before the failing
            // one, never pairs from an earlier call.
            m_DefTimes.Clear();
            string[] arrCon = config.Split(',');
            // The loop below steps by two and reads arrCon[i + 1], so the entries must come in
            // pairs.
            if (arrCon.Length < 2 || arrCon.Length % 2 != 0)
            {
                MessageBox.Show("请定义时间参数", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            for (int i = 0; i < arrCon.Length; i += 2 )
            {
                if (!CheckTime(arrCon[i]))
                    return false;
                if (!CheckTime(arrCon[i+1]))
                    return false;
                // Both strings are fixed-width digits, so string order matches time order.
                // "150930,151200" passes, while equal values or "151200,150930" are rejected.
                if (arrCon[i].CompareTo(arrCon[i + 1]) >= 0)
                {
                    MessageBox.Show("定义的一组时间内，计划终了时间必须大于创建时间", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                ETDefHourInfo newInfo = new ETDefHourInfo();
                newInfo.DefTime = arrCon[i];
                newInfo.EndTime = arrCon[i + 1];
                m_DefTimes.Add(newInfo);
            }
            ETHComparer etComparer = new ETHComparer();
            // Sorting by DefTime lets GetFinishTime take the first pair whose creation deadline
            // has not yet passed.
            m_DefTimes.Sort(etComparer);
            return true;
        }
        /// <summary>
        /// Accepts exactly six characters read as DD, HH and MM, with day 1–31, hour 1–24 and
        /// minute 0–59. Non-numeric parts make Convert.ToInt32 throw, which lands in the catch. The
        /// day is not checked against the length of any particular month.
        /// </summary>
        private bool CheckTime(string time)
        {
            if(time.Length!=6)
            {
                MessageBox.Show("定义时间" + time + "不是6位", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            try
            {
                int day = Convert.ToInt32(time.Substring(0,2));
                int hour = Convert.ToInt32(time.Substring(2, 2));
                int min = Convert.ToInt32(time.Substring(4));
                if (day < 1 || day > 31)
                {
                    MessageBox.Show("定义时间" + time + "小时不在范围内", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (hour < 1 || hour > 24)
                {
                    MessageBox.Show("定义时间" + time + "小时不在范围内", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (min < 0 || min > 59)
                {
                    MessageBox.Show("定义时间" + time + "分钟不在范围内", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
            catch 
            {
                MessageBox.Show("定义时间" + time + "非法", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Formats the current time as "ddHHmm" and compares it with each DefTime in sorted order,
        /// using the first pair not yet passed. The finish date is built in the current year and
        /// month. If no pair qualifies, DateTime.MinValue is returned, which the callers treat as
        /// failure.
        /// </summary>
        public override DateTime GetFinishTime()
        {
            DateTime Now = DateTime.Now;
            string NowTime = Now.ToString("ddHHmm");
            for (int i = 0; i < m_DefTimes.Count; i++)
            {
                if (NowTime.CompareTo(m_DefTimes[i].DefTime) <= 0)
                {
                    int Day = Convert.ToInt32(m_DefTimes[i].EndTime.Substring(0,2));
                    DateTime dateTimeFinish = DateTime.MinValue;
                    // The DateTime constructor throws when the day exceeds the month's length or
                    // the hour is outside 0–23. Each throw lowers Day by one, so "310930" in April
                    // becomes April 30 at 09:30. Once Day falls below 28, the pair is dropped and
                    // the outer loop moves on to the next pair.
                    while (true)
                    {
                        try
                        {
                            dateTimeFinish = new DateTime(Now.Year, Now.Month, Day, Convert.ToInt32(m_DefTimes[i].EndTime.Substring(2, 2)), Convert.ToInt32(m_DefTimes[i].EndTime.Substring(4)), 0);
                            break;
                        }
                        catch
                        {
                            Day--;
                            if (Day < 28)
                            {
                                break;
                            }
                        }
                    }
                    if (dateTimeFinish != DateTime.MinValue)
                        return dateTimeFinish;
                }

            }
            return DateTime.MinValue;
        }
        
    }

    public class ETDefHour : ETBase
    {
        /// <summary>
        /// Same layout as ETDefDay.m_DefTimes, but holding HHMM strings.
        /// </summary>
        public List<ETDefHourInfo> m_DefTimes = new List<ETDefHourInfo>();
        public override string ETName
        {
            get { return "ETDefHour";}
        }
        public override string ETDesp
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("在一个指定时间前创建的批次，计划终了时间都为一个指定的固定时间。");
                sb.AppendLine("定义的方式为：创建时间1,计划终了时间1,创建时间2,计划终了时间2,...");
                sb.AppendLine("定义必须成对出现，可定义多对时间。时间定义的格式为HHMM，如9点半定义为0930。"); 
                return sb.ToString();
            } 
        }
        public override bool AnalyParam(string config)
        {
            m_DefTimes.Clear();
            string[] arrCon = config.Split(',');
            if (arrCon.Length < 2 || arrCon.Length % 2 != 0)
            {
                MessageBox.Show("请定义时间参数", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            for (int i = 0; i < arrCon.Length; i += 2)
            {
                if (!CheckTime(arrCon[i]))
                    return false;
                if (!CheckTime(arrCon[i + 1]))
                    return false;
                if (arrCon[i].CompareTo(arrCon[i + 1]) >= 0)
                {
                    MessageBox.Show("定义的一组时间内，计划终了时间必须大于创建时间", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                ETDefHourInfo newInfo = new ETDefHourInfo();
                newInfo.DefTime = arrCon[i];
                newInfo.EndTime = arrCon[i + 1];
                m_DefTimes.Add(newInfo);
            }
            ETHComparer etComparer = new ETHComparer();
            m_DefTimes.Sort(etComparer);
            return true;
        }
        /// <summary>
        /// Accepts exactly four characters read as HH and MM, with hour 1–24 and minute 0–59.
        /// Non-numeric parts fall into the catch.
        /// </summary>
        private bool CheckTime(string time)
        {

            if(time.Length!=4)
            {
                MessageBox.Show("定义时间" + time + "不是4位", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            try
            {
                int hour = Convert.ToInt32(time.Substring(0,2));
                int min = Convert.ToInt32(time.Substring(2));
                if (hour < 1 || hour > 24)
                {
                    MessageBox.Show("定义时间" + time + "小时不在范围内", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (min < 0 || min > 59)
                {
                    MessageBox.Show("定义时间" + time + "分钟不在范围内", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
            catch 
            {
                MessageBox.Show("定义时间" + time + "非法", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// The fallback indexes m_DefTimes[0], so it relies on AnalyParam having stored at least
        /// one pair. An end hour of 24 means midnight at the end of that day.
        /// </summary>
        public override DateTime GetFinishTime()
        {
            DateTime Now = DateTime.Now;
            string NowTime = Now.ToString("HHmm");
            // Example with pairs 0930→1200 and 1500→1800. At 10:15, "1015" is past "0930" but not
            // "1500", which gives 18:00 today. At 16:00 no pair matches, so the fallback gives
            // 12:00 tomorrow.
            for (int i = 0; i < m_DefTimes.Count; i++)
            {
                if (NowTime.CompareTo(m_DefTimes[i].DefTime) <= 0)
                    return Now.Date.AddHours(Convert.ToInt32(m_DefTimes[i].EndTime.Substring(0,2))).AddMinutes(Convert.ToInt32(m_DefTimes[i].EndTime.Substring(2)));

            }
            Now = DateTime.Now.AddDays(1);
            return Now.Date.AddHours(Convert.ToInt32(m_DefTimes[0].EndTime.Substring(0, 2))).AddMinutes(Convert.ToInt32(m_DefTimes[0].EndTime.Substring(2)));
        }
        
    }

    /// <summary>
    /// Orders pairs by their DefTime string; for digit strings of equal width this is chronological
    /// order.
    /// </summary>
    public class ETHComparer : IComparer<ETDefHourInfo>
     {
         int IComparer<ETDefHourInfo>.Compare(ETDefHourInfo data1, ETDefHourInfo data2)
         {
             return (data1.DefTime.CompareTo(data2.DefTime));
         }
     }

    public class ETAfterMins : ETBase
    {
        /// <summary>
        /// Minute count set by AnalyParam; it stays 0 until AnalyParam succeeds.
        /// </summary>
        private int m_DefMin = 0;
        #region ETBase 成员

        public override string ETName
        {
            get { return "ETAfterMins";}
        }
        public override string ETDesp
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("指定一个分钟数，项目批次创建创建时间追加这个分钟数，为这个批次的计划终了时间");
                return sb.ToString();
            } 
        }
        /// <summary>
        /// Negative or non-integer input is rejected with an error box. A value below 10, including
        /// 0, asks the user to confirm: answering Yes rejects the value and No keeps it.
        /// </summary>
        public override bool AnalyParam(string config)
        {
            try
            {
                m_DefMin = Convert.ToInt32(config);
                if (m_DefMin < 0)
                {
                    MessageBox.Show("指定的分钟数必须是一个正整数", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (m_DefMin < 10)
                {
                    if (MessageBox.Show("指定的分钟数过小，请确认是否设置错误？", "确认信息", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        return false;
                }  
                    
                return true;
            }
            catch
            {
                MessageBox.Show("指定的分钟数必须是一个正整数", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }

        public override DateTime GetFinishTime()
        {
            // The minutes are counted from the moment of this call, not from when the parameter
            // was parsed.
            return DateTime.Now.AddMinutes(m_DefMin);
        }
        #endregion
    }


}
