/*
 * Shows the current image's check results in the help panel's list and, on F5, reruns every check
 * against the current input text. Each CheckInfo's FuncName names a public method on checkFuncs,
 * which KeyDown finds by reflection and invokes, storing the returned code in Type and the last
 * argument in Msg. KeyDown then saves the text into the current DataInfo and calls ActivateTool,
 * so OnActivateTool repaints the list from the updated CheckInfos. The tool deactivates itself
 * after each repaint, so every activation is a single refresh.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class CMShowTool : AbstractTool,IKeyboardListener,IInteraction
    {
        /// <summary>
        /// One checkFuncs instance serves every F5 pass, and checkType is where method names are
        /// looked up.
        /// </summary>
        private Type checkType = typeof(checkFuncs);
        private checkFuncs checkObj = new checkFuncs();
        public CMShowTool(string name): base(name) 
        {
            My.HelpPanel.CreateListView();
        }

        protected override void OnActivateTool()
        {
            try
            {
                int curIdx = My.CurrentInputView.GetCurrentIndex();

                ImageInfo curImage = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                DataInfo curData = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];

                List<CheckInfo> checkInfo = curImage.CheckInfos;

                My.HelpPanel.ListViewClear();
                // Row numbers are the 1-based positions in CheckInfos, so skipped zero-type
                // entries leave gaps: types [0,1,2] list row 2 as Error and row 3 as Warn.
                for (int i = 0; i < checkInfo.Count; i++)
                {
                    if (checkInfo[i].Type != 0)
                    {
                        switch (checkInfo[i].Type)
                        {
                            case 1:
                                My.HelpPanel.ListViewAddMsg(i + 1, checkInfo[i].Msg, "Error");
                                break;
                            default:
                                My.HelpPanel.ListViewAddMsg(i + 1, checkInfo[i].Msg, "Warn");
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Runs whether or not listing threw, so the tool does not stay active.
                DeactivateTool();
            }
        }

        #region IKeyboardListener Members

        public void KeyDown(object sender, KeyEventArgs e)
        {
            if (this.Enabled && !this.IsSuspended && e.KeyCode == Keys.F5)
            {
                try
                {
                    DataInfo curData = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                    ImageInfo curImage = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                    foreach (CheckInfo info in curImage.CheckInfos)
                    {
                        // FuncName is read as Name(arg1,...,argN,dataType): "CheckLen(1,10,2)"
                        // gives funcName "CheckLen", args "1,10,2", dataType 2 and the call
                        // CheckLen(text, "1", "10", 2, "").
                        string funcs = info.FuncName;
                        int start = funcs.IndexOf("(");
                        int end = funcs.IndexOf(")");

                        string funcName = funcs.Substring(0, start);
                        string args = funcs.Substring(start + 1, end - start - 1);

                        MethodInfo method = checkType.GetMethod(funcName);
                        // A name with no public method on checkFuncs is skipped, and that entry
                        // keeps its previous Type and Msg.
                        if (method != null)
                        {
                            string[] param = args.Split(',');
                            int dataType = System.Convert.ToInt16(param[param.Length - 1].Trim());
                            ////组装括号相对函数的参数
                            List<object> methodPrams = new List<object>();
                            //加入公式中的值
                            methodPrams.Add(My.CurrentInputView.Text);
                            for (int k = 0; k < param.Length - 1; k++)
                            {
                                // Middle arguments are passed as untrimmed strings; only the last
                                // one is trimmed before conversion.
                                methodPrams.Add(param[k]);
                            }
                            // dataType goes in as a boxed int, and the trailing "" fills the
                            // message slot; when the target takes it by reference, Invoke copies
                            // the written value back into objPar, which is read after the call.
                            methodPrams.Add(dataType);
                            methodPrams.Add("");
                            object[] objPar = methodPrams.ToArray();

                            //结果
                            object obj = method.Invoke(checkObj, objPar);

                            // The return value has to be a boxed int, otherwise the cast throws
                            // and the catch below reports it.
                            info.Type = (int)obj;
                            info.Msg = objPar[objPar.Length - 1].ToString();
                        }

                    }
                    //修改值后重新赋值
                    curData.Data = My.CurrentInputView.Text;
                    // Reactivating repaints the help list with the new results.
                    this.ActivateTool();
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }

                // Counted on every F5, including passes that ended in an error.
                Controller.Model.Write("CheckFunCount", false);
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {

        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        #endregion
        /// <summary>
        /// Returns the trimmed text before the first '(' or the whole string when there is none: "
        /// Check( a )" gives "Check".
        /// </summary>
        private string GetFuncName(string funcScript)
        {
            int i = funcScript.IndexOf('(');
            if (i != -1)
            {
                return funcScript.Substring(0, i).Trim();
            }
            else
            {
                return funcScript;
            }
        }
    }
}
