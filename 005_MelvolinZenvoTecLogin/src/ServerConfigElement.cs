/*
 * Configuration element for one server entry, with required name, host and port attributes; the
 * name is the key in its collection. Values live in the base element's property bag under the
 * attribute names, so the typed properties and the three-argument constructor read and write the
 * same storage. ConnectServer builds each probe URL from Host and Port.
 */
using System.Configuration;

namespace Melvolin.ZenvoTec.Login
{
    public class ServerConfigElement : ConfigurationElement
    {
        public ServerConfigElement()
        {
        }

        public ServerConfigElement(string name, string host, int port)
        {
            Name = name;
            Host = host;
            Port = port;
        }

        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("host", IsRequired = true)]
        public string Host
        {
            get { return (string)this["host"]; }
            set { this["host"] = value; }
        }

        [ConfigurationProperty("port", IsRequired = true)]
        public int Port
        {
            get { return (int)this["port"]; }
            set { this["port"] = value; }
        }
    }
}
