using System.IO;
using System.Xml;
using System.Text;
using System.Reflection;
using System.Collections.Specialized;

namespace SurveysMobileClient.Configuration
{
    /// <summary>
    /// Class that manages the configuration application.
    /// Allows to set or get variables that collect app settings.
    /// It passes through the Xml file where are saved.
    /// </summary>
    internal static class Config
    {
        /// <summary>
        /// Collection to save the config file values.
        /// </summary>
        private static NameValueCollection m_config;

        /// <summary>
        /// The Config.xml file path.
        /// </summary>
        private static string m_configPath;

        /// <summary>
        /// Constructor of config. Load the xml file. If it needs, create it
        /// </summary>
        static Config()
        {
            //We define the config file path, that is in the same dir of the app. 

            m_configPath = System.IO.Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + "\\Config.xml";
            
            //If the config file doesn't exist, it is created with a method.
            
            if (!File.Exists(m_configPath))
            {
                // This runs before m_config exists, so only the init path works here.
                // createFile(false) would read the still-null collection.
                createFile(true);
            }

            //We read the Config.xml

            XmlDocument doc = new XmlDocument();
            doc.Load(m_configPath);
            XmlElement root = doc.DocumentElement;
            // Settings are read by position, not by their key attribute. The six children of the
            // root's first child are taken in order. A file with fewer entries or without a value
            // attribute throws here, and the whole type initialiser fails.
            XmlNodeList xml_settings = root.ChildNodes.Item(0).ChildNodes;

            //We initialise m_config and we import the values of the config file

            m_config = new NameValueCollection();
            // The order of these Add calls must match the order createFile writes.
            // createFile(false) reads keys and values back by index, not by name.
            m_config.Add("connection", xml_settings.Item(0).Attributes["value"].Value);
            m_config.Add("url", xml_settings.Item(1).Attributes["value"].Value);
            m_config.Add("user", xml_settings.Item(2).Attributes["value"].Value);
            m_config.Add("dni_user", xml_settings.Item(3).Attributes["value"].Value);
            m_config.Add("notices", xml_settings.Item(4).Attributes["value"].Value);
            m_config.Add("simple", xml_settings.Item(5).Attributes["value"].Value);  
        }

        #region PROPIEDADES

        //Fill or modify the values needed in functioning of the app
        
        /// <summary>
        /// Set and Get of connection type
        /// </summary>
        public static string connection
        {
            get
            {
                return m_config.Get("connection");
            }
            set
            {
                // This changes only the in-memory copy. Nothing is saved until createFile(false)
                // rewrites the file.
                m_config.Set("connection", value);
            }
        }

        /// <summary>
        /// Set and Get the url of web service
        /// </summary>
        public static string url
        {
            get
            {
                return m_config.Get("url");
            }
            set
            {
                m_config.Set("url", value);
            }
        }

        /// <summary>
        /// Set and Get the user for authentication
        /// </summary>
        public static string user
        {
            get
            {
                return m_config.Get("user");
            }
            set
            {
                m_config.Set("user", value);
            }
        }

        /// <summary>
        /// Set and get the user's DNI
        /// </summary>
        public static string dni_user
        {
            get
            {
                return m_config.Get("dni_user");
            }
            set
            {
                m_config.Set("dni_user", value);
            }
        }

        /// <summary>
        /// Set and get if user wants to activate the notifications
        /// </summary>
        public static string notices
        {
            get
            {
                return m_config.Get("notices");
            }
            set
            {
                m_config.Set("notices", value);
            }
        }

        /// <summary>
        /// Set and get if user wants to access the app in simple mode
        /// </summary>
        public static string simple
        {
            get
            {
                return m_config.Get("simple");
            }
            set
            {
                m_config.Set("simple", value);
            }
        }

        #endregion

        /// <summary>
        /// Method to create the file Config.xml for save the configuration of the app
        /// </summary>
        public static void createFile(bool init)
        {
            //We create the file
            XmlTextWriter writer = new XmlTextWriter(m_configPath, Encoding.UTF8);
            writer.WriteStartDocument();
            writer.WriteStartElement("config");
            writer.WriteStartElement("appSettings");

            // Exactly six entries are written, and this count must match the keys read in the
            // static constructor.
            string[] arrayDef = new string[6];
            if (init) //Set vars with initial values
            {
                arrayDef[0] = "connection";
                arrayDef[1] = "url";
                arrayDef[2] = "user";
                arrayDef[3] = "dni_user";
                arrayDef[4] = "notices";
                arrayDef[5] = "simple";
            }
            for (int i = 0; i < 6; i++)
            {
                writer.WriteStartElement("add");
                writer.WriteStartAttribute("key", string.Empty);
                // Keys are written unescaped with WriteRaw, so they must stay plain names.
                if (init)
                { writer.WriteRaw(arrayDef[i]); }
                else
                { writer.WriteRaw(m_config.GetKey(i)); }
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("value", string.Empty);
                // Initial values are written raw. Stored values go through WriteString, which
                // escapes XML special characters.
                if (init)
                {
                    // Defaults: connection is "active_sync", notices "1" and simple "0"; url, user
                    // and dni_user start empty.
                    if (i == 0)
                    { writer.WriteRaw("active_sync"); }
                    else if (i == 4)
                    { writer.WriteRaw("1"); }
                    else if (i == 5)
                    { writer.WriteRaw("0"); }
                    else
                    { writer.WriteRaw(""); }
                }
                else
                { writer.WriteString(m_config.Get(i)); }

                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.Close();
        }
    }
}
