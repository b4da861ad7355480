/*
 * Defines the serverHost config section, a list of server elements keyed by their Name.
 * ConfigHelper reads this section and creates it with one default entry when it is absent.
 */
using System.Configuration;

namespace Melvolin.ZenvoTec.Login
{
    public class ServerConfigSection : ConfigurationSection
    {
        private const string sectionName = "serverHost";

        /// <summary>
        /// The empty name combined with IsDefaultCollection puts the server elements directly
        /// inside the section element, with no wrapping collection element.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ServerConfigElementCollection Servers
        {
            get { return (ServerConfigElementCollection)this[""]; }
            set { this[""] = value; }
        }

        public static string SectionName
        {
            get { return sectionName; }
        }
    }

    public class ServerConfigElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ServerConfigElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ServerConfigElement)element).Name;
        }

        public void Add(ServerConfigElement element)
        {
            base.BaseAdd(element);
        }
    }
}
