/*
 * Collects exam and practice items and shows MainFrm either modally or as an activated modeless
 * window. Results go back to the host through events. Plan-data requests go through
 * TransPlanDataInfo: when WebSvr is set, they are answered by web-service calls carrying Token;
 * otherwise the TransPlanData handler answers them. Language, InWeb and HelpImgDic are static, so
 * every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class EEProc
    {
        public static String Language = "CN";
        public static Boolean InWeb = true;
        public delegate void PrepData(List<CertTestInfo> exams);
        public delegate void ExamPass(Boolean ispass);
        public delegate Boolean PlanData(PlanDataInfo data);

        public event PrepData DoPrepData;
        public event ExamPass DoExamPass;
        public event PlanData TransPlanData;
        
        public List<CertTestInfo> ExamList = new List<CertTestInfo>();     //考试列表
        public List<CertTestInfo> ExerList = new List<CertTestInfo>();     //练习列表
        public int GroupID = 0;         //上级培训部门代码
        public WebServiceMethod WebSvr = null;   //WEB服务，有Token且有返回值
        public int ProfType = 0;        //输入员类型
        public String HelpFile = "";    //帮助文件
        public static Dictionary<int, List<byte[]>> HelpImgDic = new Dictionary<int,List<byte[]>>();
        public String Token = "";

        public EEProc()
        {
            StrDic.InitStr();
        }
        
        //增加考试或者练习题目
        public void AddCertTest(CertTestInfo ctInfo)
        {
            // Each item goes into exactly one list: ExamList when IsExam is true, ExerList
            // otherwise.
            if (ctInfo.IsExam)
                ExamList.Add(ctInfo);
            else
                ExerList.Add(ctInfo);
        }
    
        //显示考试界面
        public void Show()
        {
            MainFrm mFrm = new MainFrm();
            mFrm.MyEEProc = this;
            mFrm.ShowDialog();
        }
        /// <summary>
        /// Unlike Show, this returns at once while the form stays open, and hands the open form
        /// back to the caller.
        /// </summary>
        public Form WebShow()
        {
            MainFrm mFrm = new MainFrm();
            mFrm.MyEEProc = this;
            mFrm.Show();
            mFrm.Activate();
            return mFrm;
        }

        //准备数据，由结业考试调用
        public void RunPrepData(List<CertTestInfo> exams)
        {
            DoPrepData(exams);
        }

        //完成结业考试
        public void FinishExam(Boolean isPass)
        {
            if (DoExamPass != null)
                DoExamPass(isPass);
        }

        //清除已经取得的考试信息
        public void Clear()
        {
            ExamList.Clear();
            ExerList.Clear();
        }

        //和主系统传递作业计划信息的方法
        public Boolean TransPlanDataInfo(PlanDataInfo data)
        {
            // A set WebSvr takes precedence, so the TransPlanData event is not raised even when a
            // handler is attached.
            if (WebSvr != null)
                return MyTransPlanData(data);
            if (TransPlanData == null)
            {
                data.LastErr = "GetPlanData事件未定义";
                return false;
            }
            return TransPlanData(data);
        }

        private bool MyTransPlanData(PlanDataInfo data)
        {
            // A zero ProfType in the request is replaced by this instance's ProfType; case 100
            // then sends that value to the service.
            if (data.ProfType == 0)
                data.ProfType = ProfType;
            string[] res = null;
            object objRes;
            // DoType picks the service call. Cases 0, 1 and 200 read data, which data.SetInfo then
            // parses; cases 100, 101 and 102 save data. Any other value returns false without
            // setting LastErr.
            switch (data.DoType)
            {
                case 0: //读取自己的规定上班时间信息
                    objRes = WebSvr.GetResult("WPGetMyTime", Token);
                    if (objRes == null)
                        return false;
                    res = (string[])objRes;
                    break;
                case 1: //读取工作年月的计划信息
                    objRes = WebSvr.GetResult("WPGetNewPlan", Token);
                    if (objRes == null)
                        return false;
                    res = (string[])objRes;
                    break;
                case 100:   //保存作业计划的上班时间变化
                    {
                        string str = data.Today;
                        // Example: Today "T" with MyHours {"9","10"} is sent as "T,9,10"; with no
                        // hours, only Today is sent.
                        if (data.MyHours.Count > 0)
                            str += ("," + String.Join(",", data.MyHours.ToArray()));
                        object objVal = WebSvr.GetResult("WPSaveMyTime", Token, data.ProfType, str);
                        // A null reply, or one that converts to false, counts as failure.
                        // Convert.ToBoolean throws if the reply cannot be converted.
                        if (objVal == null || !Convert.ToBoolean(objVal))
                            return false;
                        else
                            return true;
                    }
                case 101:   //保存某一预约信息
                    {
                        object objVal = WebSvr.GetResult("WPSaveBooking", Token, data.WorkDay, String.Join(",", data.NewBookingInfo.ToArray()));
                        if (objVal == null)
                        {
                            data.LastErr = "提交预约信息失败！";
                            return false;
                        }
                        // The service replies with an error text, and empty text means success. On
                        // success, DoType becomes 1 and the method calls itself once, so data is
                        // refreshed with the new plan.
                        data.LastErr = objVal.ToString();
                        if (data.LastErr != "")
                            return false;
                        data.DoType = 1;
                        return MyTransPlanData(data);
                    }
                case 102:   //保存某一个取消预约信息
                    {
                        object objVal = WebSvr.GetResult("WPCancelBooking", Token, data.WorkDay, data.CancelReason);
                        if (objVal == null)
                        {
                            data.LastErr = "提交取消预约信息失败！";
                            return false;
                        }
                        data.LastErr = objVal.ToString();
                        if (data.LastErr != "")
                            return false;
                        // Same pattern as case 101: an empty reply reloads the plan through case
                        // 1.
                        data.DoType = 1;
                        return MyTransPlanData(data);
                    }
                case 200:   //取得统计表，这时，月份会传入
                    {
                        object objRes2;
                        objRes2 = WebSvr.GetResult("WPGetMonthStat", Token, data.StatMonth);
                        if (objRes2 == null)
                        {
                            // StatMonth is read as four year characters followed by the month: the
                            // first four characters go before 年 and the rest before 月. A value
                            // shorter than four characters throws ArgumentOutOfRangeException
                            // here.
                            data.LastErr = data.StatMonth.Substring(0, 4) + "年" + data.StatMonth.Substring(4) + "月没有作业信息！";
                            return false;
                        }
                        res = (string[])objRes2;
                        break;
                    }
                default:
                    return false;
            }
            // Only the read cases reach this line; the result of data.SetInfo on the string array
            // becomes the return value.
            return data.SetInfo(res);
        }
    }
}
