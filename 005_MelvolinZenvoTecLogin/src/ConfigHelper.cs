/*
 * Reads the server list and the local version number from two separate config files, and creates
 * either file with defaults when its section is missing. Load must run before GetLocalVerNo or
 * SetLocalVerNo, because they use the section objects that Load fills. SetLocalVerNo writes back
 * through the same Configuration object that Load opened. The server version comes from a web
 * service call through Program.Service, so the two numbers can be compared.
 */
using System;
using System.Configuration;

namespace Melvolin.ZenvoTec.Login
{
    public static class ConfigHelper
    {
        private const string HostConfigFileName = ".\\config\\ServerHost.config";
        private const string SysConfigFileName = ".\\config\\SysConfig.config";

        public static ServerConfigSection ServerConfig;
            
        private static SysConfigSection m_SysConfig;
        private static Configuration m_SysConfigSource;

        public static void Load()
        {
            LoadServerConfig();

            LoadSysConfig();
        }

        /// <summary>
        /// Returns -1 when the service call yields null. Any other result goes through
        /// Convert.ToInt32, so a non-numeric reply throws here. Program.Service must already be
        /// assigned.
        /// </summary>
        public static int GetServerVerNo()
        {
            object ret = Program.Service.GetResult("GetClientVerByToken", new object[] {Program.VER_TOKEN});
            if (ret == null)
            {
                return -1;
            }
            else
            {
                return Convert.ToInt32(ret);
            }
        }

        public static int GetLocalVerNo()
        {
            return m_SysConfig.LocalVerNo;
        }

        public static void SetLocalVerNo(int verNo)
        {
            // Saves at once, so the new number persists even if the program exits before anything
            // else is written.
            m_SysConfig.LocalVerNo = verNo;
            m_SysConfigSource.Save();
        }

        private static void LoadServerConfig()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = ConfigHelper.HostConfigFileName;
            Configuration configSource = ConfigurationManager.OpenMappedExeConfiguration(
                 map, ConfigurationUserLevel.None);

            ServerConfig = configSource.GetSection(ServerConfigSection.SectionName) as ServerConfigSection;
            // A missing section is replaced by a default holding one server, S1 on port 81. It is
            // saved at once, so later starts find it in the file.
            if (ServerConfig == null)
            {
                ServerConfig = new ServerConfigSection();
                ServerConfig.Servers.Add(new ServerConfigElement("S1", "em.server.example", 81));

                configSource.Sections.Add(ServerConfigSection.SectionName, ServerConfig);

                configSource.Save();
                ConfigurationManager.RefreshSection(ServerConfigSection.SectionName);
            }
        }

        private static void LoadSysConfig()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = ConfigHelper.SysConfigFileName;
            Configuration configSource = ConfigurationManager.OpenMappedExeConfiguration(
                map, ConfigurationUserLevel.None);
            m_SysConfigSource = configSource;

            m_SysConfig = configSource.GetSection(SysConfigSection.SectionName) as SysConfigSection;

            // Follows the same pattern as the server file, and a new file starts at version 1.
            if (m_SysConfig == null)
            {
                m_SysConfig = new SysConfigSection();
                m_SysConfig.LocalVerNo = 1;

                configSource.Sections.Add(SysConfigSection.SectionName, m_SysConfig);

                configSource.Save();
                ConfigurationManager.RefreshSection(SysConfigSection.SectionName);
            }
        }
    }
}
