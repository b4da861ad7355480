/*
 * Defines the sysConfig section, which holds the required localVerNo integer that ConfigHelper
 * reads and updates as the local version.
 */
using System.Configuration;

namespace Melvolin.ZenvoTec.Login
{
    public class SysConfigSection : ConfigurationSection
    {
        private const string sectionName = "sysConfig";

        [ConfigurationProperty("localVerNo", IsRequired=true)]
        public int LocalVerNo
        {
            get { return (int)this["localVerNo"]; }
            set { this["localVerNo"] = value; }
        }

        public static string SectionName
        {
            get { return sectionName; }
        }
    }
}
