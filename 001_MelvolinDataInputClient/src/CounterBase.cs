/*
 * Keeps entry statistics for an input session: a running total, per-key category counts in a
 * string-keyed table, and two stopwatches for overall and paused time. Callers add counts through
 * the Write overloads and time the session with StartTimeCount, PauseTimeCount and StopTimeCount.
 * StopTimeCount copies both stopwatches into the table as whole seconds under AllTimeCount and
 * PauseTimeCount. Output() combines those values with the model's image and data lists into one
 * comma-separated line, trimming data items in the model as it goes, and Restore reads the same
 * positions back. Subscribers hear about count changes and ClearAll through two events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// Every public member except ClearAll is virtual; CounterTE builds on this class and replaces
    /// Output().
    /// </summary>
    public abstract class CounterBase: ICounter
    {
        protected int mCount = 0;                                   // 录入计数   
        /// <summary>
        /// Category totals keyed by name. The Write overloads add to it, StopTimeCount stores the
        /// time snapshots here, and Restore sets AllTimeCount, FunKeyCount and ErrorCount; a key
        /// never written reads as -1 through Output(string).
        /// </summary>
        protected Dictionary<string, int> specialCounters = null;   // 各种特殊按键统计
        protected IModel mModel;                                    // 系统数据模型   
        /// <summary>
        /// Runs from the first StartTimeCount until StopTimeCount and keeps running through pauses,
        /// so paused time is inside its total.
        /// </summary>
        protected Stopwatch allTime = null;                         // 全部时间统计
        /// <summary>
        /// Accumulates only between PauseTimeCount and the next StartTimeCount or StopTimeCount;
        /// Output() subtracts its snapshot from the overall time to get billable time.
        /// </summary>
        protected Stopwatch pauseTime = null;                       // 暗凸时间统计

        protected CounterBase()
        {
            this.specialCounters = new Dictionary<string, int>();
            this.allTime = new Stopwatch();
            this.pauseTime = new Stopwatch();
        }

        public event EventHandler<CountEventArgs> OnCounterChange;
        public event EventHandler<StringEventArgs> OnCounterClear;

        /// <summary>
        /// 清空事件响应函数
        /// </summary>
        protected void RaiseOnClear()
        {
            if (this.OnCounterClear != null)
            {
                this.OnCounterClear(this, new StringEventArgs(""));
            }
        }

        /// <summary>
        /// 计数改变事件响应函数
        /// </summary>
        /// <param name="msg">计数标志</param>
        protected void RaiseOnCounterChange(string msg)
        {
            if (this.OnCounterChange != null)
            {
                // The first argument is always empty; the second carries the key passed to
                // Write(string), or an empty string from Write().
                this.OnCounterChange(this, new CountEventArgs("", msg));
            }
        }

        /// <summary>
        /// 录入计数
        /// </summary>
        public virtual int Count 
        {
            get
            {
                return this.mCount;
            }
            set
            {
                this.mCount = value;
            }
        }

        /// <summary>
        /// 数据模型
        /// </summary>
        public virtual IModel Model
        {
            get
            {
                return this.mModel;
            }
            set
            {
                this.mModel = value;
            }
        }

        /// <summary>
        /// 开始计时
        /// </summary>
        public virtual void StartTimeCount()
        {
            // Repeated calls leave allTime running without restarting it, and any pause in
            // progress ends here, so resuming is what closes a pause.
            if (!this.allTime.IsRunning) allTime.Start();
            if (this.pauseTime.IsRunning) this.pauseTime.Stop();
        }

        /// <summary>
        /// 暗凸计时
        /// </summary>
        public virtual void PauseTimeCount()
        {
            // allTime is not stopped, so paused seconds are counted in both stopwatches and
            // removed only by the subtraction in Output().
            if (!this.pauseTime.IsRunning) pauseTime.Start();
        }

        /// <summary>
        /// 结束计时
        /// </summary>
        public virtual void StopTimeCount()
        {
            // Snapshots are floored to whole seconds, e.g. 125.9 s elapsed is stored as 125, and
            // they overwrite any earlier value, including one set by Restore.
            if (specialCounters.ContainsKey("AllTimeCount"))
            {
                specialCounters["AllTimeCount"] = (int)Math.Floor(this.allTime.Elapsed.TotalSeconds);
            }
            else
            {
                specialCounters.Add("AllTimeCount", (int)Math.Floor(this.allTime.Elapsed.TotalSeconds));
            }

            if (specialCounters.ContainsKey("PauseTimeCount"))
            {
                specialCounters["PauseTimeCount"] = (int)Math.Floor(this.pauseTime.Elapsed.TotalSeconds);
            }
            else
            {
                specialCounters.Add("PauseTimeCount", (int)Math.Floor(this.pauseTime.Elapsed.TotalSeconds));
            }

            // Both stopwatches are reset after the snapshot, so a second StopTimeCount without a
            // new StartTimeCount stores 0 for both keys.
            this.allTime.Stop();
            this.allTime.Reset();

            this.pauseTime.Stop();
            this.pauseTime.Reset();
        }

        /// <summary>
        /// 录入计数加1（不区分统计类型）
        /// </summary>
        public virtual void Write()
        {
            // Only the total changes; no category is touched.
            this.mCount++;

            RaiseOnCounterChange("");
        }

        /// <summary>
        /// 录入计数加1，并且分类
        /// </summary>
        /// <param name="key">类型键值</param>
        public virtual void Write(string key)
        {
            // A null key counts nothing, neither total nor category, and raises no event.
            if (key == null) return;
            this.mCount++;
            this.WriteSpecialCount(key);

            RaiseOnCounterChange(key);
        }

        /// <summary>
        /// 录入计数，并且分类
        /// </summary>
        /// <param name="key">类型键值</param>
        /// <param name="isSum">是否计入整体统计（manDaycot中的Count是否要包含特定分量）</param>
        public virtual void Write(string key, bool isSum)
        {
            // With isSum false only the category grows: the total stays, no event is raised, and a
            // null key is ignored by WriteSpecialCount.
            if (isSum)
            {
                this.Write(key);
            }
            else
            {
                this.WriteSpecialCount(key);
            }
        }

        /// <summary>
        /// 录入计数，并且分类
        /// </summary>
        /// <param name="key">类型键值</param>
        /// <param name="count">计数（原来加一，现在加count）</param>
        public virtual void Write(string key, int count)
        {
            // Zero or a null key does nothing; any other value, negative ones included, is added
            // to both the total and the category. Unlike Write(string), this overload raises no
            // change event.
            if (key == null || count == 0) return;

            this.mCount += count;
            this.WriteSpecialCount(key, count);
        }

        /// <summary>
        /// 录入计数，并且分类
        /// </summary>
        /// <param name="key">类型键值</param>
        /// <param name="count">计数（原来加一，现在加count）</param>
        /// <param name="isSum">是否计入整体统计（manDaycot中的Count是否要包含特定分量）</param>
        public virtual void Write(string key, int count, bool isSum)
        {
            // With isSum false the count goes to the category only, and a zero count still reaches
            // WriteSpecialCount, which creates an absent key with the value 0.
            if (isSum)
            {
                this.Write(key, count);
            }
            else
            {
                this.WriteSpecialCount(key, count);
            }
        }

        /// <summary>
        /// 返回各个分类的统计值
        /// </summary>
        /// <param name="item">类型键值</param>
        /// <returns>该类型的计数</returns>
        public virtual int Output(string item)
        {
            // -1 marks a key that was never written; Output() relies on it for FunKeyCount and
            // ErrorCount. A null item makes Dictionary.ContainsKey throw ArgumentNullException.
            if (specialCounters.ContainsKey(item))
            {
                return this.specialCounters[item];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 调用此方法，数据统计器接受的是以逗号分割的数字串
        /// 依次为答对数，有答案的录入项目数，答对率分子（分给用户看），答对率分母（分给用户看），
        /// 全部时间，错误项目数，功能键统计数
        /// </summary>
        /// <param name="status">文件格式：时间字符串 逗号 时间数 逗号 录入文件的项目数量 逗号 答对项目 逗号 错误项目 逗号 功能键统计数</param>
        public virtual void Restore(string status)
        {
            // Only the empty string is skipped; a null status reaches Split outside the try block
            // and throws.
            if (status == "") return;                                                       // 信息为空，直接不恢复

            // Positions 0, 3, 4 and 5 match the fields Output() writes for billable time, entry
            // count, FunKeyCount and ErrorCount, so a line from Output() can be read back here,
            // with billable time landing in AllTimeCount.
            string[] counter = status.Split(',');

            // Any parse or index failure is swallowed and values assigned before it stay: with
            // only four numeric fields, AllTimeCount and Count are set and the read of index 4
            // throws.
            try
            {
                this.specialCounters["AllTimeCount"] = Convert.ToInt32(counter[0]);         // 全部时间
                this.Count = Convert.ToInt32(counter[3]);                                   // 答对数
                this.specialCounters["FunKeyCount"] = Convert.ToInt32(counter[4]);          // 功能键统计数
                this.specialCounters["ErrorCount"] = Convert.ToInt32(counter[5]);         // 错误统计
            }
            catch { }
        }

        /// <summary>
        /// 生成输出字符串，依次为答对数，有答案的录入项目数，答对率分子（分给用户看），答对率分母（分给用户看），
        /// 全部时间，错误项目数，功能键统计数
        /// </summary>
        /// <returns>生成限定格式的输出字符串</returns>
        public virtual string Output()
        {
            string outputStr = "";

            // Both keys exist only after StopTimeCount or Restore, and a missing one reads as -1.
            // For example 125 s overall and 20 s paused give 105; with neither key the result is
            // -1 - (-1) = 0, which becomes 1 below.
            int billTime = Output("AllTimeCount") - Output("PauseTimeCount");                                   // 去除暂停和退出的时间
            int ztimecnt = 0;                                                                                   // 问题图片计数
            // Each flagged entry in ImageInfos lowers the row count, but flagged rows still add
            // their columns in the next loop.
            foreach (ImageInfo img in this.Model.ImageInfos)                                                    // 去除问题图片
            {
                if (img.ImageAlertFlg)
                {
                    ztimecnt++;
                }
            }
            // E.g. 10 data rows and 2 flagged images give 8.
            int recordCount = Convert.ToInt32(this.Model.DataInfos.Count - ztimecnt);                            // 录入数据行数

            int recordColCount = 0;                                                                             // 录入数据列数，其中问题图像按照1列运算
            foreach (DataInfo info in this.Model.DataInfos)
            {
                // Columns are the pieces ItemsStrUtil.divStr returns for each row, summed over
                // every row including flagged ones.
                recordColCount += ItemsStrUtil.divStr(info.Data).Count;
            }
            
            int countInput = this.Count;
            // The fifth field gets the FunKeyCount value and the sixth the ErrorCount value, each
            // written as "0" when its key is missing.
            string countErrInput = Output("FunKeyCount")!=-1?Output("FunKeyCount").ToString():"0";
            string countFunction = Output("ErrorCount")!=-1?Output("ErrorCount").ToString():"0";

            DateTime current = DateTime.Now;
            // Local time as fourteen digits, written as the seventh field.
            string currentTime = current.ToString("yyyyMMddHHmmss");

            int countCharacter = 0;
            int countSpace = 0;

            // 去除全角半角空格等等
            for (int i = 0; i < this.Model.DataInfos.Count; i++)
            {
                // ImageInfos is read with the same index as DataInfos, so it must hold at least as
                // many entries, one per data row in the same order.
                if (!this.Model.ImageInfos[i].ImageAlertFlg)
                {
                    DataInfo info = this.Model.DataInfos[i];
                    List<string> strs = ItemsStrUtil.divStr(info.Data);
                    for (int j = 0; j < strs.Count; j++)
                    {
                        string temp = strs[j].TrimEnd(' ', '　');
                        int len = temp.Replace("★", "").Length;
                        if (len == 0)
                        {
                            countSpace++;
                        }
                        else
                        {
                            countCharacter += len;
                        }
                        strs[j] = temp;
                    }
                    // The trimmed pieces are written back, so calling Output() rewrites
                    // DataInfo.Data of unflagged rows, and CounterTE works on the trimmed data.
                    info.Data = ItemsStrUtil.combStrs(strs);
                }
            }

            // A negative time is replaced by the character count and a zero by 1, so the first
            // field is always at least 1.
            if (billTime < 0) billTime = countCharacter;
            if (billTime == 0) billTime = 1;

            // Thirteen fields result: the seventh is the timestamp, the next four are empty, and
            // the last two are the space-item count and the character count; CounterTE overwrites
            // the thirteenth.
            outputStr = billTime + "," + recordCount + "," + recordColCount + "," +                             // 计费时间   数据行数  数据列数
                countInput + "," + countErrInput + "," + countFunction + "," +                                  // 录入字符数 异常字符数  功能键字符数
                currentTime + ",,,,," + countSpace + "," + countCharacter;                                      // 当前时间                   空格字符数 空格外字符数

            return outputStr;
        }

        /// <summary>
        /// 各种统计器清零
        /// </summary>
        public void ClearAll()
        {
            // Clears the time snapshots along with the categories but leaves both stopwatches as
            // they are.
            this.mCount = 0;
            this.specialCounters.Clear();

            RaiseOnClear();
        }

        /// <summary>
        /// 特殊分量统计
        /// </summary>
        /// <param name="key">分量键值</param>
        protected virtual void WriteSpecialCount(string key)
        {
            if (key != null)
            {
                // The first write of a key creates it at 1; later writes add 1.
                if (specialCounters.ContainsKey(key))
                {
                    specialCounters[key] += 1;
                }
                else
                {
                    specialCounters.Add(key, 1);
                }
            }
        }

        /// <summary>
        /// 特殊分量统计
        /// </summary>
        /// <param name="key">分量键值</param>
        /// <param name="count">统计递增的值</param>
        protected virtual void WriteSpecialCount(string key, int count)
        {
            if (key != null)
            {
                if (specialCounters.ContainsKey(key))
                {
                    specialCounters[key] += count;
                }
                else
                {
                    specialCounters.Add(key, count);
                }
            }
        }
    }
}
