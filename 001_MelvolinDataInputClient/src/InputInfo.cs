/*
 * Holds the layout of input boxes: LayoutInfo groups a list of InputInfo under an ID, and
 * InputInfo keeps one box's position, width, tab order and default control name. Each class also
 * carries a free map of string properties, read and written through its string indexer. The
 * indexer returns null for a name that is not present, and its setter adds the name or replaces
 * the value. The map returned by Properties is the same object the indexer uses, so changes made
 * through either are seen by both.
 */
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// Both constructors create the property map.
    /// </summary>
    public class LayoutInfo
    {
        /// <summary>
        /// The parameterless constructor leaves the ID at -1.
        /// </summary>
        private int id = -1;
        /// <summary>
        /// Stays null when the parameterless constructor is used, until InputInfos is assigned.
        /// </summary>
        private List<InputInfo> inputInfos;
        public LayoutInfo()
        {
            propertyItmes = new Dictionary<string, string>();
        }
        public LayoutInfo(int id, List<InputInfo> inputInfos)
        {
            this.id = id;
            this.inputInfos = inputInfos;
            propertyItmes = new Dictionary<string, string>();
        }
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        private Dictionary<string, string> propertyItmes;
        public Dictionary<string, string> Properties
        {
            get
            {
                return this.propertyItmes;
            }
        }
        public List<InputInfo> InputInfos
        {
            get
            {
                return inputInfos;
            }
            set
            {
                inputInfos = value;
            }
        }
        /// <summary>
        /// A missing name reads as null and is added on write; a null name makes the dictionary
        /// throw ArgumentNullException.
        /// </summary>
        public string this[string name]
        {
            get
            {
                if (propertyItmes.ContainsKey(name))
                {
                    return propertyItmes[name];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (propertyItmes.ContainsKey(name))
                {
                    propertyItmes[name] = value;
                }
                else
                {
                    propertyItmes.Add(name, value);
                }
            }
        }
    }
    /// <summary>
    /// Position, width and tab order of one input box. Both constructors create the property map.
    /// </summary>
    public class InputInfo
    {
        private int x;
        private int y;
        private int width;
        private int tabIndex;
        private string ctrlDef;
        /// <summary>
        /// 属性列表
        /// </summary>
        private Dictionary<string, string> propertyItmes;

        /// <summary>
        /// Coordinates, width and tab index stay 0 and CtrlDef stays null until set.
        /// </summary>
        public InputInfo()
        {
            propertyItmes = new Dictionary<string, string>();
        }
        public InputInfo(int x, int y, int width, int tabIndex, string ctrlDef)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.tabIndex = tabIndex;
            this.ctrlDef = ctrlDef;
            propertyItmes = new Dictionary<string, string>();
        } 
        /// <summary>
        /// X坐标
        /// </summary>
        public int X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }
        /// <summary>
        /// Y坐标
        /// </summary>
        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }
        /// <summary>
        /// 输入框大小的长度
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }
        /// <summary>
        /// 输入框在Tab顺序中的序号
        /// </summary>
        public int TabIndex
        {
            get
            {
                return tabIndex;
            }
            set
            {
                tabIndex = value;
            }
        }
        /// <summary>
        /// 默认的输入控件
        /// </summary>
        public string CtrlDef
        {
            get
            {
                return ctrlDef;
            }
            set
            {
                ctrlDef = value;
            }
        }
        /// <summary>
        /// 属性
        /// </summary>
        public Dictionary<string, string> Properties
        {
            get
            {
                return propertyItmes;
            }
            // The replacing map is used as given; after null is assigned, the indexer throws on
            // its first lookup.
            set
            {
                propertyItmes = value;
            }
        }
        /// <summary>
        /// 索引器   newInputInfo["langname"]="CH";
        /// </summary>
        public string this[string name]
        {
            get
            {
                if (propertyItmes.ContainsKey(name))
                {
                    return propertyItmes[name];
                }
                else
                {
                    return null;
                }
            }
            // Writing a name that already exists overwrites its value instead of throwing.
            set
            {
                if (propertyItmes.ContainsKey(name))
                {
                    propertyItmes[name] = value;
                }
                else
                {
                    propertyItmes.Add(name, value);
                }
            }
        }
    }
} 
