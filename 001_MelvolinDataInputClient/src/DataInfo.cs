/*
 * Holds one piece of entered data for an image file: file name, type, data text, typist id and
 * question info. It also has a free-form string property bag reached through the indexer.
 */
using System;
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    public class DataInfo
    {
        private String fileName;
        private String type;
        /// <summary>
        /// data and quesInfo start as empty strings, while fileName, type and typistId stay null
        /// until set.
        /// </summary>
        private String data="";
        private String typistId;
        private String quesInfo = "";

        private Dictionary<string, string> propertyItmes;

        public DataInfo()
        {
            propertyItmes = new Dictionary<string, string>();
        }

        public DataInfo(String fileName, String data, String type)
            : this()
        {
            this.fileName = fileName;
            this.data = data;
            this.type = type;
        }

        public String FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public String Data
        {
            get { return data; }
            set { data = value; }
        }

        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        public String TypistId
        {
            get { return typistId; }
            set { typistId = value; }
        }
        public String QuesInfo
        {
            get { return quesInfo; }
            set { quesInfo = value; }
        }


        /// <param name="name"></param>
        /// <returns></returns>
        public string this[string name]
        {
            // A missing name reads as null rather than throwing, and writing either adds or
            // overwrites, so each name maps to one value. Names use the dictionary's default
            // ordinal, case-sensitive comparison.
            get
            {
                if (propertyItmes.ContainsKey(name))
                {
                    return propertyItmes[name];
                }
                return null;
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
}
