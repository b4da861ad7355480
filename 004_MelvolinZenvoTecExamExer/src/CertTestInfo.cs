/*
 * Holds the settings and running state of one typing exam and judges its result. SetResult parses
 * a comma-separated result message, checks the derived speed and error count against Speed and
 * MaxErr, and leaves the reason text in ExamMsg. The image and prompt lookups return null when the
 * key, group or handler is missing.
 */
namespace Melvolin.ZenvoTec.ExamExer
{
  using System;
  using System.Collections.Generic;

  public class CertTestInfo
  {
    // Public properties
    private string m_Name = "";
    public string Name {
      get { return m_Name; }
      set { m_Name = value; }
    }
    public int ExamID;
    public bool IsExam = false;
    public string Server = "";
    public int PoliID;
    public int StepID;
    public int Speed;
    public int MaxErr;
    public string DataFile = "";
    public string ImgsFile = "";

    public Dictionary<string, string> EWInfos = new Dictionary<string, string>();
    public Dictionary<string, byte[]> ImgDic = new Dictionary<string, byte[]>();

    public bool IsReady = false;
    public bool IsFinish = false;
    public string ExamMsg = "";
    public string FinishFile = "";

    // Events
    public delegate string[] GetPrompts(string funcKey, string searchKey);
    public event GetPrompts GetPromptsEvent;
    public int ErrCnt = 0;

    public bool SetResult(string msg)
    {
      string[] result = msg.Split(',');
      // Field 7 is the error count. A message with fewer than eight fields, or a non-numeric
      // field, throws.
      this.ErrCnt = Convert.ToInt32(result[7]);
      int words = Convert.ToInt32(result[result.Length - 1]);
      double spend = Convert.ToDouble(result[0]);
      // Scales the last field to an hourly rate: 300 words over a spend of 600 gives 1800. A zero
      // spend gives infinity, which Convert.ToInt32 rejects with an OverflowException.
      int speed = Convert.ToInt32((words * 3600d) / spend);
      // An error count equal to MaxErr still passes. When both limits fail, both reasons are
      // joined in ExamMsg.
      if (speed < this.Speed || this.MaxErr < this.ErrCnt)
      {
        this.ExamMsg = "";
        if (speed < this.Speed)
        {
          this.ExamMsg = string.Format(StrDic.GetStr("REASON1"), speed, this.Speed);
        }
        if (this.MaxErr < this.ErrCnt)
        {
          this.ExamMsg += string.Format(StrDic.GetStr("REASON2"), this.ErrCnt);
        }
        return false;
      }
      this.ExamMsg = StrDic.GetStr("EXAMPASS");
      return true;
    }

    // Methods
    public byte[] GetDivImg(string key)
    {
      if (this.ImgDic.ContainsKey(key))
        return this.ImgDic[key];
      else
        return null;
    }

    public List<byte[]> GetHelpImage(int groupid)
    {
      if (EEProc.HelpImgDic.ContainsKey(groupid))
      {
        return EEProc.HelpImgDic[groupid];
      }
      return null;
    }

    public string[] GetPromptEvent(string funcKey, string searchKey)
    {
      if (this.GetPromptsEvent == null)
        return null;
      return this.GetPromptsEvent(funcKey, searchKey);
    }
  }
}
