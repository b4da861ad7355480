/*
 * Parses positional string arrays into scheduling data and formats its dates for display. The
 * caller sets DoType (and ProfType for monthly statistics) before calling SetInfo, which picks the
 * array layout from DoType and fills the matching fields: today's date with work-unit bounds and
 * hour slots, a work day with its bookings, bare bookings, or labelled monthly statistic lines.
 * The two stored dates come back as yyyyMMdd strings or as Chinese long dates followed by a
 * weekday name built by GetWeekDay.
 */
namespace Melvolin.ZenvoTec.ExamExer {
    public class PlanDataInfo {
        /// <summary>
        /// Selects the layout SetInfo parses: 0, 1, 101 or 102, or 200; any other value parses
        /// nothing and SetInfo still returns true.
        /// </summary>
        public int DoType = 0;
        /// <summary>
        /// Written only when SetInfo fails and never cleared on success, so it is meaningful only
        /// right after a false return.
        /// </summary>
        public string LastErr = "";
        public int MinWorkUnit;
        public int MaxWorkUnit;
        /// <summary>
        /// Read only by the DoType 200 branch, where the value 3 switches the labels of the last
        /// two lines of each group.
        /// </summary>
        public int ProfType = 0;

        /// <summary>
        /// Holds the current time until SetInfo parses a date, so Today and DispToday never report
        /// an unset date.
        /// </summary>
        private System.DateTime m_Today;
        public System.Collections.Generic.List<string> MyHours;

        private System.DateTime m_WorkDay;
        public System.Collections.Generic.List<string> BookingInfo;
        public System.Collections.Generic.List<string> NewBookingInfo;
        public string CancelReason;
        public string StatMonth;
        public System.Collections.Generic.List<string> MonthStats;

        public PlanDataInfo() {
            m_Today = System.DateTime.Now;
            MyHours = new System.Collections.Generic.List<string>();
            m_WorkDay = System.DateTime.Now;
            BookingInfo = new System.Collections.Generic.List<string>();
            NewBookingInfo = new System.Collections.Generic.List<string>();
            CancelReason = "";
            StatMonth = "";
            MonthStats = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// 将字符串数组解析到对象
        /// </summary>
        /// <param name="infos">字符串数组</param>
        /// <returns>解析成功返回true,失败时错误信息见LastErr</returns>
        public bool SetInfo(string[] infos) {
            // Any failure, such as too few entries, non-numeric text or an impossible month or
            // day, is caught here and becomes a false return. Fields assigned before the failing
            // step keep their new values.
            try {
                if (DoType == 0) {
                    // The length check does not require digits. Characters 0–3 give the year, 4–5
                    // the month and 6–7 the day; Convert or the DateTime constructor throws on bad
                    // text.
                    if (infos[0].Length != 8) {
                        throw (new System.Exception("当前日期格式非法" + infos[0]));
                    }
                    m_Today = new System.DateTime(System.Convert.ToInt32(infos[0].Substring(0, 4)),
                        System.Convert.ToInt32(infos[0].Substring(4, 2)),
                        System.Convert.ToInt32(infos[0].Substring(6)));

                    // Entries 1 and 2 must exist; every later entry becomes an hour slot, so a
                    // 5-entry array yields 2 slots.
                    MinWorkUnit = System.Convert.ToInt32(infos[1]);
                    MaxWorkUnit = System.Convert.ToInt32(infos[2]);
                    MyHours.Clear();

                    for (int i = 3; i < infos.Length; i++) {
                        MyHours.Add(infos[i]);
                    }

                } else if (DoType == 1) {
                    if (infos[0].Length != 8) {
                        throw (new System.Exception("工作日期格式非法" + infos[0]));
                    }
                    m_WorkDay = new System.DateTime(System.Convert.ToInt32(infos[0].Substring(0, 4)),
                        System.Convert.ToInt32(infos[0].Substring(4, 2)),
                        System.Convert.ToInt32(infos[0].Substring(6)));

                    BookingInfo.Clear();

                    for (int i = 1; i < infos.Length; i++) {
                        BookingInfo.Add(infos[i]);
                    }
                } else if (DoType == 101 || DoType == 102) {
                    // These types carry no date, so the whole array, including entry 0, becomes
                    // booking lines.
                    BookingInfo.Clear();

                    for (int i = 0; i < infos.Length; i++) {
                        BookingInfo.Add(infos[i]);
                    }
                } else if (DoType == 200) {
                    // Three totals come first, then groups of seven entries from index 3. A
                    // 10-entry array gives one group reading indices 3 to 9. An 11-entry array
                    // starts a second group at 10, fails reading index 11 and returns false,
                    // leaving MonthStats partly filled.
                    MonthStats.Clear();
                    MonthStats.Add(string.Format("当月累计预约时段{0}", infos[0]));
                    MonthStats.Add(string.Format("完成累计工作时间{0}小时", infos[1]));
                    MonthStats.Add(string.Format("当月人均作业时段{0}个", infos[2]));
                    for (int i = 3; i < infos.Length; i = i + 7) {
                        MonthStats.Add(infos[i]);
                        MonthStats.Add(string.Format("预约时段{0}个", infos[i + 1]));
                        MonthStats.Add(string.Format("总预约时段{0}个", infos[i + 2]));
                        // An empty count selects a fixed sentence instead of formatting an empty
                        // number into the text.
                        if (infos[i + 3] == "") {
                            MonthStats.Add("作业时段全部预约出去");
                        } else {
                            MonthStats.Add(string.Format("有{0}个未预约时段", infos[i + 3]));
                        }
                       MonthStats.Add(string.Format("作业时间{0}小时", infos[i + 4]));
                       if (infos[i + 5] == "") {
                            MonthStats.Add("作业量尚未统计");
                        } else {
                            if (ProfType == 3) {
                                MonthStats.Add(string.Format("作业效率{0}", infos[i + 5]));
                            } else {
                                MonthStats.Add(string.Format("作业积分{0}个", infos[i + 5]));
                            }  
                        }
                        if (ProfType == 3) {
                            MonthStats.Add(string.Format("处理图像{0}张", infos[i + 6]));
                        } else {
                            MonthStats.Add(string.Format("录入字符{0}个", infos[i + 6]));
                        }
                    }
                }

                return true;
            } catch (System.Exception e) {
                LastErr = "数据非法(" + e.Message + ")";
                return false;
            }
        }

        
        /// <summary>
        /// Uses the same yyyyMMdd form that SetInfo parses, so the value can be sent back
        /// unchanged.
        /// </summary>
        public string Today {
            get { return m_Today.ToString("yyyyMMdd"); }
        }

        public string WorkDay {
            get { return m_WorkDay.ToString("yyyyMMdd"); }
        }

        /// <summary>
        /// Long date, a full-width space, then the weekday name.
        /// </summary>
        public string DispToday {
            get {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("今天是");
                sb.Append(m_Today.ToString("yyyy年MM月dd日") + "　");
                GetWeekDay(m_Today, sb);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Appends to the caller's builder rather than returning text. Wednesday is the fallback
        /// branch, so all seven days are covered.
        /// </summary>
        private void GetWeekDay(System.DateTime dt, System.Text.StringBuilder sb) {
            if (dt.DayOfWeek == System.DayOfWeek.Friday) {
                sb.Append("星期五");
            } else if (dt.DayOfWeek == System.DayOfWeek.Monday) {
                sb.Append("星期一");
            } else if (dt.DayOfWeek == System.DayOfWeek.Saturday) {
                sb.Append("星期六");
            } else if (dt.DayOfWeek == System.DayOfWeek.Sunday) {
                sb.Append("星期日");
            } else if (dt.DayOfWeek == System.DayOfWeek.Thursday) {
                sb.Append("星期四");
            } else if (dt.DayOfWeek == System.DayOfWeek.Tuesday) {
                sb.Append("星期二");
            } else {
                sb.Append("星期三");
            }
        }


        /// <summary>
        /// Month and day only, followed by an ordinary space rather than the full-width one used in
        /// the long forms.
        /// </summary>
        public string DispWorkDay {
            get {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(m_WorkDay.ToString("MM月dd日") + " ");
                GetWeekDay(m_WorkDay, sb);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Same layout as DispToday without its leading phrase, applied to the work day.
        /// </summary>
        public string DispLongWorkDay {
            get {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(m_WorkDay.ToString("yyyy年MM月dd日") + "　");
                GetWeekDay(m_WorkDay, sb);
                return sb.ToString();
            }
        }
    }
}
