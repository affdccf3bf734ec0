/*
 * Loads a currency symbol, a money mode and two replacement names from setting.xml in a
 * Lobby/platform folder above the application data path. Using the type creates its single
 * instance, whose constructor starts a WWW request. When that request is done, OnConfigLoaded must
 * be called to parse the file, overwrite the defaults with any values found and dispose the
 * request. The getters return the defaults until then, or for any setting the file lacks, and
 * SwitchDefaultMoneyMode changes the mode in memory only.
 */
using System;
using System.Xml;
using UnityEngine;




namespace lannelio
{
    public class GameSetting
    {
        private XmlDocument m_xml;
        /// <summary>
        /// These defaults stay in effect when setting.xml lacks the matching element or fails to
        /// load.
        /// </summary>
        private string m_CurrencySymbol = "$";
        private int m_defaultMoneyMode  = 1;
        public WWW xml_file;
        private string m_IGLogName = "IGLog";
        private string m_IGHelpName = "IGHelp";
        public GameSetting()
        {
            m_xml = new XmlDocument();
            m_xml.XmlResolver = null;
            string file_path;
            if (Application.isWebPlayer)
                file_path = Application.dataPath + "/../../Lobby/platform/setting.xml";
            else if (Application.isEditor)
                file_path = Application.dataPath + "/../../Lobby/platform/setting.xml";
            else
                file_path = Application.dataPath + "/../../../Lobby/platform/setting.xml";
            DebugConsole.Log("Load setting.xml!");
            if (!Application.isWebPlayer)
            {
                xml_file = new WWW("file://" + file_path);
            }
            else
            {
                xml_file = new WWW(file_path);
            }
        }

        #region singleton
        private static readonly GameSetting s_instance = new GameSetting();
        public static GameSetting instance
        {
            get{ return s_instance; }
        }
        #endregion singleton


        public void OnConfigLoaded()
        {
            if(xml_file.isDone && xml_file.error == null)
            {
                try
                {
                    string test = xml_file.text;
                    // Cuts everything before the first <data> tag; without that tag, Substring
                    // throws and no setting below is applied.
                    test = test.Substring(test.IndexOf("<data>"));
                    m_xml.LoadXml(test);

                    XmlNodeList nodeList = m_xml.GetElementsByTagName("currencySymbol");
                    if (nodeList != null)
                    {
                        // Only the first currencySymbol element is used, and a missing val
                        // attribute throws, which skips all later settings.
                        foreach (XmlNode node in nodeList)
                        {
                            m_CurrencySymbol = node.Attributes["val"].Value;
                            break;
                        }
                    }
                    nodeList = m_xml.GetElementsByTagName("defaultMoneyMode");
                    if (nodeList != null)
                    {
                        foreach (XmlNode node in nodeList)
                        {
                            // Fields are set one after another, so a failure here, such as a val
                            // that is not an integer, leaves the currency symbol already updated
                            // while the mode and both names keep their defaults.
                            m_defaultMoneyMode = int.Parse(node.Attributes["val"].Value);
                            break;
                        }
                    }

                    nodeList = m_xml.GetElementsByTagName("IGLogReplPath");
                    if (nodeList != null)
                    {
                        // Unlike the two loops above, this one has no break, so when several
                        // IGLogReplPath elements exist, the last one's text wins; the same holds
                        // for IGHelpReplPath.
                        foreach (XmlNode node in nodeList)
                        {
                            if (node != null)
                            {
                                m_IGLogName = node.InnerText;
                            }
                        }
                    }
                    nodeList = m_xml.GetElementsByTagName("IGHelpReplPath");
                    if (nodeList != null)
                    {
                        foreach (XmlNode node in nodeList)
                        {
                            if (node != null)
                            {
                                m_IGHelpName = node.InnerText;
                            }
                        }
                    }
                    DebugConsole.Log("load setting.xml success.");
                }
                catch (Exception e)
                {
                    DebugConsole.LogError("setting.xml parse fail: " + e.StackTrace);
                }
            }
            else
            {
                DebugConsole.LogWarning("setting.xml read error![" + xml_file.error + "]");
            }

            xml_file.Dispose();
        }

        public int GetDefaultMoneyMode()
        {
            return m_defaultMoneyMode;
        }
        public void SwitchDefaultMoneyMode()
        {
            // Any value other than 1, including one read from the file such as 3, switches to 1;
            // only 1 switches to 2.
            if(m_defaultMoneyMode == 1)
            {
                m_defaultMoneyMode = 2;
            }
            else
            {
                m_defaultMoneyMode = 1;
            }

        }
       

        public string GetIGLogName()
        {
            return m_IGLogName;
        }
        public string GetIGHelpName()
        {
            return m_IGHelpName;
        }

        public string GetCurrentSymbol()
        {
            return this.m_CurrencySymbol;
        }
    }
}
