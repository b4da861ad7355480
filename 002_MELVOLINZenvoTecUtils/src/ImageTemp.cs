/*
 * Loads an image template from XML into a flat, numbered list of regions, answers geometry and
 * lookup questions about it, and writes it back out as XML. Loading walks the IMGREGS children in
 * four passes: top-level REG elements, then REGGROUP elements, then REGLOOP elements with their
 * rows, then LINE elements, so top-level regions are numbered before any loop content. Each region
 * this class numbers gets a Seq equal to its index in m_RegList plus one, and most public queries
 * subtract one from a Seq to index that list. Regions inside loops hold positions relative to
 * their loop. The "real" rectangle methods add the loop's X and Y, while the plain ones return the
 * stored values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using MELVOLIN.ZenvoTec.Utils.CommonClass;

namespace MELVOLIN.ZenvoTec.Utils
{
	public class ImageTemp
	{
		/// <summary>
		/// All regions in load order. Top-level Reg and RegGroup entries come first. Then, for each
		/// loop row, come its dock region, Reg members and RegGroup members, or empty Reg
		/// placeholders for an invalid row. Head regions and group members live inside their
		/// groups, not here.
		/// </summary>
		private List<IReg> m_RegList = new List<IReg>();
        /// <summary>
        /// Line objects from LINE elements in document order; the GetLine* methods index this list
        /// from 0.
        /// </summary>
        private List<IReg> m_LineList = new List<IReg>();
        /// <summary>
        /// Loops in the order of their REGLOOP elements; every loopIdx parameter indexes this list
        /// from 0.
        /// </summary>
        private List<RegLoop> m_LoopList = new List<RegLoop>();
        /// <summary>
        /// Seq of each top-level REG and REGGROUP, recorded as m_RegList.Count right after its add.
        /// On a first load entry i equals i+1, and the first Count entries of m_RegList are the
        /// top-level ones, which GetXmlText and MoveAllArea rely on.
        /// </summary>
        private List<int> m_RootList = new List<int>();

        /// <summary>
        /// Read from the TEMPID attribute of IMGREGS and written back by GetXmlText.
        /// </summary>
        private int tempID = 0;//模版ID
        private double ang = 0;//模版角度
        

        /// <summary>
        /// Returns -1 when the file is missing, otherwise LoadFromXmlDoc's result. Load sits
        /// outside that method's try, so a file that is not well-formed XML throws here instead of
        /// returning -1.
        /// </summary>
        public int loadTempFile(string filename)
		{
            if (!File.Exists(filename))
            {
                return-1;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps Load from fetching any external DTD or entity the file refers
            // to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filename);
           
            return LoadFromXmlDoc(xmlDoc);
		}

        /// <summary>
        /// Same as loadTempFile but from a string; LoadXml throws on malformed text rather than
        /// returning -1.
        /// </summary>
        public int LoadFromXml(string xmlDef)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlDef);
            return LoadFromXmlDoc(xmlDoc);
        }

        /// <summary>
        /// First IMGREGS element of the document being loaded; getCurrGroupReg runs its head lookup
        /// through it.
        /// </summary>
        XmlNode allNodeList = null; 
        /// <summary>
        /// Returns 0 on success, and also when there is no IMGREGS element, in which case nothing
        /// is loaded. Returns -1 if any step throws, for example a missing TEMPID or ANG attribute.
        /// Entries added before the failure stay in the lists.
        /// </summary>
        public int LoadFromXmlDoc(XmlDocument xmlDoc)
        {
            try
            {
             XmlNodeList regList = xmlDoc.SelectNodes("//IMGREGS");
             if (regList.Count > 0)
             {
                 allNodeList = regList[0];//all nodes

                 // Same element as allNodeList: GetElementsByTagName returns matches in document
                 // order, so index 0 is the first IMGREGS, as with the // query.
                 XmlNode node = xmlDoc.GetElementsByTagName("IMGREGS")[0];

                 tempID = Convert.ToInt32(node.Attributes["TEMPID"].Value);
                 ang = Convert.ToDouble(node.Attributes["ANG"].Value);
                 
                 // Only HeadCtrls is reset here; the region, root, loop and line lists keep
                 // anything added by earlier loads.
                 HeadCtrls.Clear();
                 // Separate passes per element kind fix the numbering whatever the file order.
                 // Example: children REGGROUP, REG, REG give the two REGs Seq 1 and 2 and the
                 // group Seq 3.
                 foreach (XmlNode noder in allNodeList.ChildNodes)
                 {
                     XmlNode nodeChild = (XmlNode)noder;
                     if (nodeChild.Name.Equals("REG"))
                     {
                         // With newSeq true the Seq is Count+1 before the add, so after the add
                         // m_RegList.Count equals that Seq, and that value goes into m_RootList.
                         m_RegList.Add(getCurrReg(nodeChild, null, -1, true));
                         m_RootList.Add(m_RegList.Count);
                         
                     }
                 }
                 foreach (XmlNode noder in allNodeList.ChildNodes)
                 {
                     XmlNode nodeChild = (XmlNode)noder;
                     if (nodeChild.Name.Equals("REGGROUP"))
                     {
                         Reg dockReg = null;
                         // No dock region exists at the top level, so dockReg stays null and
                         // getCurrGroupReg removes nothing from m_RegList.
                         m_RegList.Add(getCurrGroupReg(nodeChild, null, ref dockReg));
                         m_RootList.Add(m_RegList.Count);
                     }
                 }
                 foreach(XmlNode noder in allNodeList.ChildNodes)
                 {
                     XmlNode nodeChild = (XmlNode)noder;
                     if (nodeChild.Name.Equals("REGLOOP"))
                     {
                         // setLoopNo appends the new loop to m_LoopList, so the last entry is the
                         // loop whose rows are read next.
                         setLoopNo(nodeChild);
                         getLoopRowItems(nodeChild, m_LoopList[m_LoopList.Count - 1]);
                     }
                 }
                 //读取线条信息
                 foreach (XmlNode noder in allNodeList.ChildNodes)
                 {
                     XmlNode nodeChild = (XmlNode)noder;
                     if (nodeChild.Name.Equals("LINE"))
                     {
                         m_LineList.Add(GetLine(nodeChild));//线条
                     }
                 }
             }
             
            }
            catch
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Reused by every save; LoadXml replaces whatever it held before.
        /// </summary>
        XmlDocument savedoc = new XmlDocument();
        /// <summary>
        /// Returns 0 on success and -1 if creating the folder or writing fails. GetXmlText's output
        /// is parsed before the try, so text that is not well-formed throws instead.
        /// </summary>
        public int saveTempFile(string filename)
		{
            savedoc.LoadXml(GetXmlText());
            try
            {
                FileInfo fileInfo = new FileInfo(filename);
                // Creates the missing folder chain so that Save can write to a new path.
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                savedoc.Save(filename);
            }
            catch
            {
                return -1;
            }
			return 0;
		}

        /// <summary>
        /// 构建xml文本
        /// </summary>
        /// <returns></returns>
        public string GetXmlText()
        {
            StringBuilder strXml = new StringBuilder();//regs
            strXml.AppendFormat("<IMGREGS TEMPID=\"{0:G}\" ANG=\"{1:G}\"\n>",tempID,ang);
            RegLoop loop;
            // Writes only the first m_RootList.Count entries, the top-level ones; loop members
            // reach the output through each loop's own getXmlText.
            for (int i = 0; i < m_RootList.Count; i++)
            {
                strXml.Append(m_RegList[i].getXmlText());
            }
            for (int i = 0; i < m_LoopList.Count; i++)
            {
                loop = m_LoopList[i];
                strXml.Append(loop.getXmlText());
            }
            foreach (IReg reg in m_LineList)
            {
                strXml.AppendLine(reg.getXmlText());
            }
           
          
            strXml.Append("</IMGREGS>");
            return strXml.ToString();
        }

        //得到线条数量
        public int GetLineCnt()
        {
            return m_LineList.Count;
        }

        /// <summary>
        /// 判断当前区域是否为头像区域
        /// </summary>
        /// <param name="seq"></param>
        /// <returns></returns>
        public bool IsHeadLinkArea(int seq)
        {
            // Checks every entry with this Seq and returns true when one of them has a control
            // number that some group uses as a head.
            foreach (IReg reg in m_RegList)
            {
                if (reg.getSeq() == seq)
                {
                    if (!(Array.IndexOf<int>(HeadCtrls.ToArray(), reg.getCtrlNo()) < 0))
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 得到线条的宽度，纵向线条时是width
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public int GetLineWidth(int idx)
        {
            // Returns the line's thickness: the width for a vertical line (IsVLine 1) and the
            // height for any other value; 0 for an index out of range.
            if (idx < 0 || idx >= m_LineList.Count) return 0; 
            Line line = (Line)m_LineList[idx];
            if (line.IsVLine == 1) return line.width;
            else return line.height;
        }

        /// <summary>
        /// 得到线条起始点
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public Point GetLineStartP(int idx)
        {
            // The start lies on the line's centre axis. A vertical line at X=10, Y=20, W=4, H=100
            // starts at (12,20); a horizontal line at X=10, Y=20, W=100, H=4 starts at (10,22).
            // Integer division drops the half pixel of an odd thickness.
            if (idx < 0 || idx >= m_LineList.Count) return Point.Empty;
            Line line = (Line)m_LineList[idx];
            if (line.IsVLine == 1) return new Point(line.X + line.width/2,line.Y);
            else return new Point(line.X, line.Y + line.height/2);
        }

        /// <summary>
        /// 得到和起始点相对应的终点
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public Point GetLineEndP(int idx)
        {
            // Far end on the same axis: the vertical example above ends at (12,120) and the
            // horizontal one at (110,22).
            if (idx < 0 || idx >= m_LineList.Count) return Point.Empty;
            Line line = (Line)m_LineList[idx];
            if (line.IsVLine == 1) return new Point(line.X + line.width / 2, line.Y + line.height);
            else return new Point(line.X + line.width, line.Y + line.height/2);
        }
        /// <summary>
        /// 返回索引区域的流水号
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public int getRegFRoot(int idx)
        {
            // Maps a 0-based top-level index to that entry's 1-based Seq, or -1 when out of range.
            if (idx >= m_RootList.Count || idx < 0) return -1;
            return m_RootList[idx];
        }

        /// <summary>
        /// Here row counts every row of the loop, valid or not; getRegFValidLoop counts only valid
        /// ones.
        /// </summary>
        public int getRegFLoop(int loopIdx, int row, int idx)
        {
            if (loopIdx >= m_LoopList.Count || loopIdx < 0) return -1;
            RegLoop loop = m_LoopList[loopIdx];
            if (row < 0 || row >= loop.getRowCnt()) return -1;
            RegLoopRow rloop = loop.getRow(row);
            return rloop.GetSeqById(idx);
        }

        /// <summary>
        /// Here row counts only valid rows. The loop scans rows in order and advances realIdx only
        /// on valid ones. Example: rows invalid, valid, valid with row 1 select the third row. The
        /// range check uses all rows, so a row number past the last valid row falls through to -1.
        /// </summary>
        public int getRegFValidLoop(int loopIdx, int row, int idx)
        {
            if (loopIdx >= m_LoopList.Count || loopIdx < 0) return -1;
            RegLoop loop = m_LoopList[loopIdx];
            if (row < 0 || row >= loop.getRowCnt()) return -1;
            int realIdx = 0;
            for (int i = 0; i < loop.getRowCnt(); i++)
            {
                RegLoopRow rowItem = loop.getRow(i);
                if (rowItem.IsValid)
                {
                    if (row == realIdx) return rowItem.GetSeqById(idx);
                    realIdx++;
                }
            }
            return -1;
        }



        /// <summary>
        /// Number of top-level REG and REGGROUP entries.
        /// </summary>
        public int getItemCntFR()
        {
            return m_RootList.Count;
        }

        /// <summary>
        /// Returns the member count of the first valid row as the count for the loop. Returns 0
        /// when the loop has no rows or no valid row, and -1 for a bad loop index. A dock region
        /// that no group took counts as a member.
        /// </summary>
        public int getItemCntFL(int loopIdx)
        {
            if (loopIdx >= m_LoopList.Count || loopIdx < 0) return -1;
            RegLoop loop = m_LoopList[loopIdx];
            if (loop.getRowCnt() == 0) return 0;
            foreach (RegLoopRow rowItem in loop.getRowList())
            {
                if (rowItem.IsValid)
                    return rowItem.getRegList().Count;
            }
            return 0;
        }

        /// <summary>
        /// Seq parameters in these queries are 1-based; false for a Seq outside the list.
        /// </summary>
        public bool isGroup(int seq)
        {
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return false;
            IReg reg = m_RegList[seq];
            return reg.isGroup();
        }

        /// <summary>
        /// Returns the rectangle of the member whose control number is dispCtrlNo, shifted by the
        /// group's loop when it has one. When no member matches, the size stays zero, yet a looped
        /// group still gets the loop's X and Y added.
        /// </summary>
        public Rectangle GetGroupRect(int seq, int dispCtrlNo)
        {
            Rectangle retVal = Rectangle.Empty;
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return retVal;
            IReg reg = m_RegList[seq];
            if (reg.isGroup() == false) return retVal;
            RegGroup regGrp = (RegGroup)reg;
            for (int i = 0; i < regGrp.getItemCnt(); i++)
            {
                Reg item = regGrp.getRegList()[i];
                if (item.CtrlNo == dispCtrlNo)
                {
                    retVal.X = item.X;
                    retVal.Y = item.Y;
                    retVal.Width = item.width;
                    retVal.Height = item.height;
                    break;
                }
            }
            if (regGrp.curLoop != null)
            {
                RegLoop regLp = regGrp.curLoop;
                retVal.X += regLp.X;
                retVal.Y += regLp.Y;
            }
            return retVal;
        }

        
        /// <summary>
        /// 得到从1开始的区域在画布上真实的Rect
        /// </summary>
        /// <param name="seq"></param>
        /// <returns></returns>
        public Rectangle getRealRect(int seq)
        {
            // A single region gets its stored size, plus the loop's X and Y when it belongs to a
            // loop: X=5 in a loop at X=100 gives 105. A group gets the rectangle of its first
            // non-head member, shifted the same way. If every member is a head, that rectangle
            // stays all zero before the shift.
            Rectangle retVal = new Rectangle(0, 0, 0, 0);
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return retVal;
            IReg reg = m_RegList[seq];
            Reg reger; RegLoop lper;
            if (reg.isGroup() == false)
            {

                reger = (Reg)reg;
                retVal.Width = reger.width;
                retVal.Height = reger.height;

                if (reger.curLoop != null)//如果循环
                {
                    lper = reger.curLoop;
                    retVal.X = reger.X + lper.X;
                    retVal.Y = reger.Y + lper.Y;
                }
                else
                {
                    retVal.X = reger.X;
                    retVal.Y = reger.Y;
                }

            }
            else
            {
                RegGroup grper = (RegGroup)reg;
                for (int i = 0; i < grper.getItemCnt(); i++)
                {
                    Reg itemreg = grper.getRegList()[i];
                    if (itemreg.isHead == false)
                    {
                        retVal.X = itemreg.X;
                        retVal.Y = itemreg.Y;
                        retVal.Width = itemreg.width;
                        retVal.Height = itemreg.height;
                        break;
                    }
                }
                if (grper.curLoop != null)
                {
                    lper = grper.curLoop;
                    retVal.X += lper.X;
                    retVal.Y += lper.Y;
                }
            }

            return retVal;
        }
        /// <summary>
        /// retVal.Width 为实际区域
        /// </summary>
        /// <param name="seq"></param>
        /// <returns></returns>
        public Rectangle getRect(int seq)
        {
            // Stored values with no loop offset; for a group these are the group's own X, Y, width
            // and height fields rather than any member's.
            Rectangle retVal=new Rectangle();
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return retVal;
            IReg reg = m_RegList[seq];
            if (reg.isGroup())
            {
                RegGroup grper = (RegGroup)reg;
                retVal.Height = grper.height;
                retVal.Width = grper.width;
                retVal.X = grper.X;
                retVal.Y = grper.Y;
            }
            else
            {
                Reg reger = (Reg)reg;
                retVal.Height = reger.height;
                retVal.Width = reger.width;
                retVal.X = reger.X;
                retVal.Y = reger.Y;
            }

            return retVal;
        }

        /// <summary>
        /// Heads skip the loop offset, unlike other members. A head is built from the first REG in
        /// the document with its control number.
        /// </summary>
        public Rectangle getGItemRealRect(int seq, int itemIdx)
        {
            Rectangle retVal = new Rectangle();
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return retVal;
            IReg reg = m_RegList[seq];
            if (!reg.isGroup()) return retVal;
            RegGroup grper = (RegGroup)reg;
            if (itemIdx < 0 || itemIdx >= grper.getRegList().Count) return retVal;
            Reg itemreg = grper.getRow(itemIdx);
            if (itemreg.curLoop != null && !itemreg.isHead)
            {
                RegLoop lper = itemreg.curLoop;
                retVal.X = itemreg.X + lper.X;
                retVal.Y = itemreg.Y + lper.Y;
            }
            else
            {
                retVal.X = itemreg.X;
                retVal.Y = itemreg.Y;
            }

            retVal.Width = itemreg.width;
            retVal.Height = itemreg.height;
            return retVal;

        }

        /// <summary>
        /// Same member lookup as getGItemRealRect but returns the stored position with no loop
        /// offset.
        /// </summary>
        public Rectangle getGItemRect(int seq, int itemIdx)
        {
            Rectangle retVal = new Rectangle();
            seq--;
            if (seq >= m_RegList.Count || seq < 0) return retVal;
            IReg reg = m_RegList[seq];
            if (!reg.isGroup()) return retVal;
            RegGroup grper = (RegGroup)reg;
            if (itemIdx < 0 || itemIdx >= grper.getRegList().Count) return retVal;
            Reg itemreg = grper.getRow(itemIdx);
            retVal.X = itemreg.X;
            retVal.Y = itemreg.Y;
            retVal.Width = itemreg.width;
            retVal.Height = itemreg.height;
            return retVal;
        }
        /// <summary>
        /// 1 横操作 2 纵操作
        /// </summary>
        /// <param name="seq"></param>
        /// <returns></returns>
        public int getGroupMode(int seq)
        {
            // Mode is set at load: 1 when the MODE attribute reads 垂直 and 2 for any other value.
            // Returns 0 for a non-group or a bad Seq.
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return 0;
            IReg reg = m_RegList[seq];
            if (reg.isGroup())
            {
                RegGroup grper = (RegGroup)reg;
                return grper.Mode;
            }
            else return 0;
        }

        /// <summary>
        /// Returns the group's member count, heads and any absorbed dock region included; 0 for a
        /// single region or a bad Seq.
        /// </summary>
        public int getGroupItemCnt(int seq)
        {
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return 0;
            IReg reg = m_RegList[seq];
            if (reg.isGroup())
            {
                RegGroup grper = (RegGroup)reg;
                return grper.getItemCnt();
            }
            else return 0;
        }

        /// <summary>
        /// Only the Seq is range-checked here; itemIdx goes straight to the group's getRow.
        /// </summary>
        public int getGItemCtrlNo(int seq, int itemIdx)
        {
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return 0;
            IReg reg = m_RegList[seq];
            if (reg.isGroup())
            {
                RegGroup grper = (RegGroup)reg;
                Reg itemreg = grper.getRow(itemIdx);
                return itemreg.CtrlNo;
            }
            else return 0;
        }

        /// <summary>
        /// Only the first entry with a matching control number is used. A parent of 0 returns that
        /// entry's own Seq; any other parent asks the entry's loop for that control's Seq in row
        /// rowid. Returns 0 when nothing matches.
        /// </summary>
        public int GetSeq(int parent, int ctrlNo, int rowid)
        {
            foreach (IReg reg in m_RegList)
            {
                if (reg.getCtrlNo() == ctrlNo)
                {
                    if (parent == 0) return reg.getSeq();
                    if (reg is Reg)
                    {
                        Reg regerr = (Reg)reg;
                        return regerr.curLoop.GetCtrlSeq(ctrlNo, rowid);
                    }
                    else if (reg is RegGroup)
                    {
                        RegGroup regerr = (RegGroup)reg;
                        return regerr.curLoop.GetCtrlSeq(ctrlNo, rowid);
                    }
                    // Reached only when the matching entry is neither a Reg nor a RegGroup.
                    break;
                }
            }
            return 0;
        }

        
        /// <summary>
        /// Group成员是否为头像
        /// </summary>
        /// <param name="seq"></param>
        /// <param name="itemIdx"></param>
        /// <returns></returns>
        public bool isGItemHead(int seq, int itemIdx)
        {
            // Returns the member's isHead flag, set only for regions built from HEAD references;
            // false for a single region or a bad Seq.
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return false;
            IReg reg = m_RegList[seq];
            if (reg.isGroup())
            {
                RegGroup grper = (RegGroup)reg;
                Reg itemreg = grper.getRow(itemIdx);
                return itemreg.isHead;
            }
            else return false;
        }
        /// <summary>
        /// 得到循环域的总数
        /// </summary>
        /// <returns></returns>
        public int getLoopCnt()
        {
            return m_LoopList.Count;
        }

        /// <summary>
        /// Returns -1 for a Seq outside the list, which findReg also gets when getRegFValidLoop
        /// finds no row.
        /// </summary>
        public int getCtrlNoBySeq(int seq)
        {
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return -1;
            IReg reg = m_RegList[seq];
            return reg.getCtrlNo();
        }

        /// <summary>
        /// An out-of-range Seq and any group count as valid; only a single region carries its own
        /// flag, from the E attribute or SetRegDisable.
        /// </summary>
        public bool getIsValid(int seq)
        {
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return true;
            IReg reg = m_RegList[seq];
            if (reg is Reg) return (reg as Reg).isValid;
            return true;
        }

        /// <summary>
        /// Returns the entry's IsExp flag with its message in expMsg; for a Reg these come from the
        /// EXP attribute. expMsg stays empty for a bad Seq.
        /// </summary>
        public bool GetExpInfo(int seq, out string expMsg)
        {
            expMsg = "";
            seq--;
            if (seq < 0 || seq >= m_RegList.Count) return false;
            IReg reg = m_RegList[seq];
            if (reg is Reg)
            {
                expMsg = (reg as Reg).ExpMsg;
                return (reg as Reg).IsExp;
            }
            else if (reg is RegGroup)
            {
                expMsg = (reg as RegGroup).ExpMsg;
                return (reg as RegGroup).IsExp;
            }
            return false;
        }

        /// <summary>
        /// 得到区域总数
        /// </summary>
        /// <returns></returns>
        public int GetAreaCnt() 
        {
            // Counts every entry, including loop members, uncaptured dock regions and placeholders
            // for invalid rows.
            return m_RegList.Count;
        }

        public int getCtrlNoByLoopId(int loopIdx)
        {
            if (loopIdx < 0 || loopIdx >= m_LoopList.Count) return -1;
            RegLoop loop = m_LoopList[loopIdx];
            return loop.CtrlNo;
        }

        /// <summary>
        /// 得到某表示域的行数
        /// </summary>
        /// <param name="loopIdx"></param>
        /// <returns></returns>
        public int getRowCnt(int loopIdx)
        {
            if (loopIdx < 0 || loopIdx >= m_LoopList.Count) return -1;
            return m_LoopList[loopIdx].getRowCnt();
        }

        /// <summary>
        /// row is a raw index counting valid and invalid rows alike.
        /// </summary>
        public bool isValidRow(int loopIdx, int row)
        {
            if (loopIdx < 0 || loopIdx >= m_LoopList.Count) return false;
            RegLoop loop = m_LoopList[loopIdx];
            if (row < 0 || row >= loop.getRowCnt()) return false;
            RegLoopRow realRow = loop.getRow(row);
            return realRow.IsValid;
        }

        public int getTempID()
        {
            return tempID;
        }

        public double getAng()
        {
            return ang;
        }
        
        /// <summary>
        /// Clears isValid on every single region with this control number; groups are left as they
        /// are.
        /// </summary>
        public void SetRegDisable(int ctrlNo)
        {
            foreach (IReg reg in m_RegList)
            {
                if (reg.getCtrlNo() == ctrlNo && reg.getValid() && reg is Reg)
                    (reg as Reg).isValid = false;
            }
        }

        /// <summary>
        /// Returns the Seq of the region with control number ctrlNo, or -1. An empty or "0"
        /// ParentId searches top-level entries only. Any other ParentId selects the loops whose
        /// control number, as text, equals it, and searches the given valid row of each.
        /// </summary>
        public int findReg(int ctrlNo, int row, string ParentId)
        {
            int pos = 0;
            if ((ParentId.Equals("") || ParentId.Equals("0")))
            {
                for (pos = 0; pos < m_RootList.Count; pos++)
                {
                    int idx = m_RootList[pos];
                    if (ctrlNo == getCtrlNoBySeq(idx)) return idx;
                }
            }
            else
            {
                for (pos = 0; pos < m_LoopList.Count; pos++)
                {
                    RegLoop loop = m_LoopList[pos];
                    if (ParentId != loop.getCtrlNo().ToString()) continue;
                    for (int i = 0; i < getItemCntFL(pos); i++)
                    {
                        int idx = getRegFValidLoop(pos, row, i);
                        if (ctrlNo == getCtrlNoBySeq(idx)) return idx;
                    }
                }
            }
            return -1;
        }
		#region private func

		/// <summary>
		/// Builds one region from a REG element. All attributes are read inside one try, so the
		/// first value that fails to convert leaves it and every later one at its default: 0 for
		/// numbers and valid for E. EXP is read only if the numbers before it converted. With
		/// newSeq the Seq is Count+1, which matches the region's position only if the caller
		/// appends it to m_RegList next, as both such callers do.
		/// </summary>
		private Reg getCurrReg(XmlNode node, RegLoop curLoop, int index, bool newSeq)
		{
			Reg reg=new Reg();

			int x=0;
			int y=0;
			int width=0;
			int height=0;
			int ctrlNo=0;
			int ThisArea = 1;

			try
			{
				x=Convert.ToInt32(XMLIO.GetAttributeValue(node,"X"));
				y=Convert.ToInt32(XMLIO.GetAttributeValue(node,"Y"));
				width=Convert.ToInt32(XMLIO.GetAttributeValue(node,"W"));
				height=Convert.ToInt32(XMLIO.GetAttributeValue(node,"H"));
				ctrlNo=Convert.ToInt32(XMLIO.GetAttributeValue(node,"CTRLNO"));
                if (node.Attributes["EXP"] != null)
                {
                    reg.IsExp = true;
                    reg.ExpMsg = node.Attributes["EXP"].Value;
                }
				ThisArea = Convert.ToInt32(XMLIO.GetAttributeValue(node,"E"));
			}
			catch
			{
			}

			reg.X=x;
			reg.Y=y;
			reg.width=width;
			reg.height=height;
			reg.CtrlNo=ctrlNo;
			// E must be exactly 1 for the region to be valid; any other number marks it invalid.
			if(ThisArea==1)
				reg.isValid=true;
			else
				reg.isValid=false;
			if(newSeq)
				reg.Seq=m_RegList.Count+1;
			if(curLoop!=null)
				reg.curLoop=curLoop;
			
			// The first member of a loop row or group (index 0) is marked IsAdd; heads are passed
			// index 0 as well.
			if(curLoop!=null && index==0)
				reg.IsAdd=true;

			return reg;

		}

        /// <summary>
        /// Same parsing as getCurrReg: a failing attribute leaves it and all later ones at 0, and
        /// an IsVLine of 0 is treated as horizontal by the GetLine* methods.
        /// </summary>
        private Line GetLine(XmlNode node)
        {
            Line line = new Line();

            int x = 0;
            int y = 0;
            int width = 0;
            int height = 0;
            int IsV = 0;

            try
            {
                x = Convert.ToInt32(XMLIO.GetAttributeValue(node, "X"));
                y = Convert.ToInt32(XMLIO.GetAttributeValue(node, "Y"));
                width = Convert.ToInt32(XMLIO.GetAttributeValue(node, "W"));
                height = Convert.ToInt32(XMLIO.GetAttributeValue(node, "H"));
                IsV = Convert.ToInt32(XMLIO.GetAttributeValue(node, "IsV"));
            }
            catch
            {
            }

            line.X = x;
            line.Y = y;
            line.width = width;
            line.height = height;
            line.IsVLine = IsV;
            return line;
        }

		/// <summary>
		/// Builds a group from a REGGROUP element: heads first, then REG members in document order,
		/// then possibly the row's dock region. dockReg is passed by ref so that only one group per
		/// row can take the dock region. It is set to null once taken, which also stops
		/// getLoopRowItems from adding it to the row itself.
		/// </summary>
		private RegGroup getCurrGroupReg(XmlNode node, RegLoop curLoop, ref Reg dockReg)
		{
			RegGroup regGroup=new RegGroup();

			int ctrlNo=0;
			string mode="";
			string dockArea;
			try
			{
				ctrlNo=Convert.ToInt32(XMLIO.GetAttributeValue(node,"CTRLNO"));
				mode=XMLIO.GetAttributeValue(node,"MODE");
				dockArea=XMLIO.GetAttributeValue(node,"DockArea");
				if(!string.IsNullOrEmpty(dockArea))
				{
					regGroup.DockArea=Convert.ToInt32(dockArea);
				}
			}
			catch
			{
			}

			if(mode.Equals("垂直"))
			{
				regGroup.Mode=1;
			}
			else
			{
				regGroup.Mode=2;
			}

			
			regGroup.CtrlNo=ctrlNo;
			// This Seq assumes the group is appended next; the dock handling below may lower it by
			// one.
			regGroup.Seq=m_RegList.Count+1;

			XmlNodeList head=node.SelectNodes("HEAD");
			if(head!=null)
			{
				foreach(XmlNode headNode in head)
				{
					Reg headReg;
					try
					{
						// The //REG query runs from the document root even though it is called on
						// allNodeList, so it finds the first REG with this CTRLNO anywhere. The
						// copy is built with newSeq false and is never added to m_RegList.
						XmlNodeList headList=allNodeList.SelectNodes("//REG[@CTRLNO='"+XMLIO.GetAttributeValue(headNode,"CTRLNO") + "']");
						if(headList!=null && headList.Count>0)
						{
							headReg=getCurrReg(headList[0],curLoop, 0,false);
							headReg.isHead=true;
							regGroup.addReg(headReg);
                            // HeadCtrls keeps each head control number once, for IsHeadLinkArea.
                            if (Array.IndexOf<int>(HeadCtrls.ToArray(), headReg.CtrlNo) < 0)
                                HeadCtrls.Add(headReg.CtrlNo);
						}
					}
					catch
					{

					}
				}
			}
			
			XmlNodeList list=node.SelectNodes("REG");
			for(int i=0;i<list.Count;i++)
			{
				XmlNode childNode=list[i];
				// Members get index i, so the first one is marked IsAdd when the group is inside a
				// loop.
				Reg region=getCurrReg(childNode,curLoop, i,false);
				regGroup.addReg(region);
			}

			// The dock region was already added to m_RegList, before the row's REG members.
			// Removing it moves every later entry down one place, so their Seq and this group's
			// go down by one too. Example: with a Count of 6 including the dock, Seq 7 becomes 6,
			// which is where the group is then added.
			if(dockReg!=null && dockReg.CtrlNo==regGroup.DockArea)
			{
				// Only a group whose DockArea equals the dock region's control number takes it as
				// a member.
				regGroup.addReg(dockReg);
				int dockIdx=m_RegList.IndexOf(dockReg);
				m_RegList.RemoveAt(dockIdx);
				for(int k=dockIdx;k<m_RegList.Count;k++)
				{
					if(m_RegList[k] is Reg) ((Reg)m_RegList[k]).Seq-=1;
					else ((RegGroup)m_RegList[k]).Seq-=1;
				}
				regGroup.Seq-=1;
				dockReg=null;
			}

			regGroup.curLoop=curLoop;

			return regGroup;
		}

		/// <summary>
		/// Appends a loop only when X, Y, W, H, CTRLNO and ROWNUM all convert; otherwise nothing is
		/// appended and false is returned. DockArea is optional and left unset when empty.
		/// </summary>
		private bool setLoopNo(XmlNode node)
		{
			RegLoop regLoop=new RegLoop();

			string x=XMLIO.GetAttributeValue(node,"X");
			string y=XMLIO.GetAttributeValue(node,"Y");
			string width=XMLIO.GetAttributeValue(node,"W");
			string height=XMLIO.GetAttributeValue(node,"H");
			string ctrlNo=XMLIO.GetAttributeValue(node,"CTRLNO");
			string rowNum=XMLIO.GetAttributeValue(node,"ROWNUM");
			string dockArea=XMLIO.GetAttributeValue(node,"DockArea");


			try
			{
				regLoop.X=Convert.ToInt32(x);
				regLoop.Y=Convert.ToInt32(y);
				regLoop.width=Convert.ToInt32(width);
				regLoop.height=Convert.ToInt32(height);
				regLoop.CtrlNo=Convert.ToInt32(ctrlNo);
				regLoop.RowNo=Convert.ToInt32(rowNum);
				if(!string.IsNullOrEmpty(dockArea))
				{
					regLoop.DockArea=Convert.ToInt32(dockArea);
				}
				
				m_LoopList.Add(regLoop);
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads each REGROW of a loop into a RegLoopRow, adds it to the loop and appends the row's
		/// regions to m_RegList; returns true in every case.
		/// </summary>
		private bool getLoopRowItems(XmlNode node,RegLoop loop)
		{
			// ./REGROW matches only direct REGROW children of this loop element.
			XmlNodeList branch=node.SelectNodes("./REGROW");
			

			foreach(XmlNode innerNode in branch)
			{
				RegLoopRow subItem=new RegLoopRow();

				string valid=XMLIO.GetAttributeValue(innerNode,"ISVALID");
				// Only an ISVALID of exactly "1" marks the row valid; empty or any other text
				// makes it invalid.
				if(valid==string.Empty || valid!="1")
				{
					subItem.IsValid=false;
				}
				else
				{
					subItem.IsValid=true;
				}
				string x=XMLIO.GetAttributeValue(innerNode,"X");
				string y=XMLIO.GetAttributeValue(innerNode,"Y");
				string width=XMLIO.GetAttributeValue(innerNode,"W");
				string height=XMLIO.GetAttributeValue(innerNode,"H");

				try
				{
					subItem.X=Convert.ToInt32(x);
					subItem.Y=Convert.ToInt32(y);
					subItem.width=Convert.ToInt32(width);
					subItem.height=Convert.ToInt32(height);
				}
				catch
				{
				}

				// The row joins the loop before its members are read, so the loop's row order
				// follows the file.
				loop.addRow(subItem);


				if(!subItem.IsValid)
				{
					// Invalid rows still take slots in m_RegList so that later entries are
					// numbered past them. They get one empty placeholder per REG and REGGROUP
					// child, or one when the row has none but the loop docks. Example: two REGs
					// and one REGGROUP add three placeholders.
					int regCnt=innerNode.SelectNodes("REG").Count+innerNode.SelectNodes("REGGROUP").Count;
					if(regCnt==0 && loop.DockArea>0)
						regCnt=1;
					for(int i=0;i<regCnt;i++)
					{
						Reg reg=new Reg();
						m_RegList.Add(reg);
					}
				}
				else
				{
					Reg dockReg=null;
					// A docking loop gets a region covering the whole row, numbered Count+1 and
					// added before the row's members so groups can find and remove it.
					if(loop.DockArea>0)
					{
						Reg areaReg=new Reg();
						areaReg.X=subItem.X;
						areaReg.Y=subItem.Y;
						areaReg.width=subItem.width;
						areaReg.height=subItem.height;
						areaReg.CtrlNo=loop.DockArea;
						areaReg.Seq=m_RegList.Count+1;
						areaReg.curLoop=loop;
						areaReg.IsDockArea=true;
						m_RegList.Add(areaReg);
						dockReg=areaReg;
					}

					XmlNodeList regNodeList=innerNode.SelectNodes("REG");
					for(int i=0;i<regNodeList.Count;i++)
					{
						XmlNode regNode=regNodeList[i];

						// Row regions keep the loop in curLoop, and newSeq numbers them by the
						// position they take in the next line.
						Reg reg = getCurrReg(regNode,loop,i, true);
						m_RegList.Add(reg);
						subItem.addReg(reg);
					}
					XmlNodeList groupNodeList=innerNode.SelectNodes("REGGROUP");
					foreach(XmlNode groupNode in groupNodeList)
					{
						// May take dockReg into the group and remove it from m_RegList, lowering
						// the group's Seq to match; dockReg is null afterward.
						RegGroup groupReg=getCurrGroupReg(groupNode,loop,ref dockReg);
						m_RegList.Add(groupReg);
						subItem.addReg(groupReg);
					}
					// A dock region that no group took becomes the row's last member.
					if(dockReg!=null)
						subItem.addReg(dockReg);
				}
			}

			return true;
		}
        /// <summary>
        /// 横纵向移动模板内所有区域
        /// </summary>
        /// <param name="xOff"></param>
        /// <param name="yOff"></param>
        public void MoveAllArea(int xOff, int yOff)
        {
            // Shifts every top-level region, every loop and every line by the offsets. For a
            // top-level group each member is moved, heads included, but the group's own X and Y
            // are not. Loop members are not moved one by one: getRealRect adds the loop's X and Y
            // to them, so moving the loop carries them along.
            for (int i = 0; i < m_RootList.Count; i++)
            {
                if (m_RegList[i] is Reg)
                {
                    Reg reg = (Reg)m_RegList[i];
                    reg.X += xOff;
                    reg.Y += yOff;
                }
                else
                {
                    foreach (Reg reg in ((RegGroup)m_RegList[i]).getRegList())
                    {
                        reg.X += xOff;
                        reg.Y += yOff;
                    }
                }
            }
            foreach (RegLoop lp in m_LoopList)
            {
                lp.X += xOff;
                lp.Y += yOff;
            }
            foreach (Line line in m_LineList)
            {
                line.X += xOff;
                line.Y += yOff;
            }
        }

        /// <summary>
        /// Control numbers used as group heads, filled while groups load, cleared at the start of
        /// LoadFromXmlDoc and read by IsHeadLinkArea.
        /// </summary>
        private List<int> HeadCtrls = new List<int>();
		#endregion
	}
}
