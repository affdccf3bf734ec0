/*
 * Loads config.xml asynchronously into one shared XmlDocument and answers lookups against it. The
 * constructor, run by the static initializer, starts a WWW request for the file. GameEngine polls
 * xml_file.isDone and then calls OnConfigLoaded, which parses the text and disposes the request.
 * Each getter walks a fixed path under the GameConfig root and returns a default ("0", an empty
 * string or false) when a node or attribute is absent. Lookups made before loading, or after a
 * failed parse, therefore yield defaults rather than errors.
 */
using System;
using System.Xml;
using UnityEngine;

namespace lannelio
{
    public class GameConfig_IG
    {
        /// <summary>
        /// Created once by the type's static initializer, so the download starts no later than the
        /// first access to instance.
        /// </summary>
        static readonly GameConfig_IG s_instance = new GameConfig_IG();
        public static GameConfig_IG instance
        {
            get
            {
                return s_instance;
            }
        }

        XmlDocument m_xml;
        /// <summary>
        /// Public so that callers can poll isDone; it is disposed at the end of OnConfigLoaded.
        /// </summary>
        public WWW xml_file;

        GameConfig_IG()
        {
            m_xml = new XmlDocument();

            string url = string.Empty;
            // Web, editor and Android read from StreamingAssets; other players read config.xml
            // from the folder above the data folder.
            if (Application.isWebPlayer)
            {
                url = Application.streamingAssetsPath + "/config.xml";
            }
            else if (Application.isEditor)
            {
                url = Application.streamingAssetsPath + "/config.xml";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                url = Application.streamingAssetsPath + "/config.xml";
            }
            else
            {
                url = Application.dataPath + "/../config.xml";
            }

            DebugConsole.Log("Load config.xml!");
            if (Application.isWebPlayer == false &&
                Application.platform != RuntimePlatform.Android)
            {
                xml_file = new WWW("file://" + url);
            }
            else
            {
                xml_file = new WWW(url);
            }
        }

        /// <summary>
        /// Reads the text only when the download is done and WWW reports no error; the request is
        /// disposed in every case.
        /// </summary>
        public void OnConfigLoaded()
        {
            if (xml_file.isDone == true && xml_file.error == null)
            {
                try
                {
                    string textData = xml_file.text;
                    // Drops any text before the root element, such as an XML declaration or
                    // byte-order mark. If "<GameConfig>" is absent, IndexOf gives -1 and Substring
                    // throws; the catch logs it and m_xml stays empty.
                    textData = textData.Substring(textData.IndexOf("<GameConfig>"));
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched during LoadXml.
                    m_xml.XmlResolver = null;
                    m_xml.LoadXml(textData);

                    DebugConsole.Log("load config.xml success.");
                }
                catch (Exception e)
                {
                    DebugConsole.LogError("config.xml parse fail: " + e.StackTrace);
                }
            }
            else
            {
                DebugConsole.LogWarning("config.xml read error![" + xml_file.error + "]");
            }

            xml_file.Dispose();
        }

        public XmlDocument GetData()
        {
            return m_xml;
        }

        /// <summary>
        /// Returns the first element named tag whose attName attribute equals attvalue, or null.
        /// Every element with that tag must carry the attribute, because a missing one is
        /// dereferenced.
        /// </summary>
        XmlNode findByAtt(XmlDocument xml, string tag, string attName, string attvalue)
        {
            XmlNode xn = null;
            XmlNodeList _nodeList = xml.GetElementsByTagName(tag);
            if (_nodeList != null)
            {
                foreach (XmlNode _xml in _nodeList)
                {
                    if (_xml.Attributes[attName].Value == attvalue)
                    {
                        xn = _xml;
                        break;
                    }
                }
            }
            return xn;
        }

        public string GetLoginServerIP()
        {
            if (m_xml == null)
            {
                return String.Empty;
            }

            // Expects <Server Name="Login"><IP>…</IP></Server> under the root. The first Login
            // server wins, and a missing level at any step returns an empty string.
            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/Server[@Name='Login']");
            if (xn1 == null)
            {
                return String.Empty;
            }

            XmlNode xn2 = xn1.SelectSingleNode("IP");
            if (xn2 == null)
            {
                return String.Empty;
            }

            return xn2.InnerText;
        }

        public string GetLoginServerPort()
        {
            if (m_xml == null)
            {
                return String.Empty;
            }

            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/Server[@Name='Login']");
            if (xn1 == null)
            {
                return String.Empty;
            }

            XmlNode xn2 = xn1.SelectSingleNode("Port");
            if (xn2 == null)
            {
                return String.Empty;
            }

            return xn2.InnerText;
        }

        public string GetIGHelpURL()
        {
            if (m_xml == null)
            {
                return String.Empty;
            }

            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/LinkURL");
            if (xn1 == null)
            {
                return String.Empty;
            }

            XmlNode xn2 = xn1.SelectSingleNode("IGHelp");
            if (xn2 == null)
            {
                return String.Empty;
            }

            string sUrl = xn2.InnerText;
            // Replaces every "IGHelp/" segment with the help folder name from GameSetting, so
            // …/IGHelp/index.html becomes …/<name>/index.html.
            sUrl = sUrl.Replace("IGHelp/", GameSetting.instance.GetIGHelpName() + "/");
            return sUrl;
        }

        public string GetIGLogURL()
        {
            if (m_xml == null)
            {
                return String.Empty;
            }

            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/LinkURL");
            if (xn1 == null)
            {
                return String.Empty;
            }

            XmlNode xn2 = xn1.SelectSingleNode("IGLog");
            if (xn2 == null)
            {
                return String.Empty;
            }

            string sUrl = xn2.InnerText;
            // Same substitution for the log folder, using GameSetting's log name.
            sUrl = sUrl.Replace("IGLog/", GameSetting.instance.GetIGLogName() + "/");
            return sUrl;
        }

        public string GetIsTrace()
        {
            if (m_xml == null)
            {
                return "0";
            }

            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/isTrace");
            if (xn1 == null)
            {
                return "0";
            }

            return xn1.InnerText;
        }

        public string GetDebugValue()
        {
            if (m_xml == null)
            {
                return "0";
            }

            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/Debug");
            if (xn1 == null)
            {
                return "0";
            }

            // Reads the value attribute of <Debug>, not its text. Every missing level yields "0",
            // which GameEngine treats as debug off.
            if (xn1.Attributes["value"] == null)
            {
                return "0";
            }

            return xn1.Attributes["value"].Value;
        }

        /// <summary>
        /// Username, password and isLogin are further attributes on the same &lt;Debug&gt; element,
        /// each returned as empty when absent.
        /// </summary>
        public string GetDebugUserName()
        {
            if (m_xml == null)
            {
                return String.Empty;
            }

            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/Debug");
            if (xn1 == null)
            {
                return String.Empty;
            }

            if (xn1.Attributes["username"] == null)
            {
                return String.Empty;
            }

            return xn1.Attributes["username"].Value;
        }

        public string GetDebugPassWord()
        {
            if (m_xml == null)
            {
                return String.Empty;
            }

            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/Debug");
            if (xn1 == null)
            {
                return String.Empty;
            }

            if (xn1.Attributes["password"] == null)
            {
                return String.Empty;
            }

            return xn1.Attributes["password"].Value;
        }

        public string GetDebugIsLogin()
        {
            if (m_xml == null)
            {
                return String.Empty;
            }

            XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/Debug");
            if (xn1 == null)
            {
                return String.Empty;
            }

            if (xn1.Attributes["isLogin"] == null)
            {
                return String.Empty;
            }

            return xn1.Attributes["isLogin"].Value;
        }

        public string GetAssetbundleIP()
        {
            string sIP = String.Empty;
            if (m_xml != null)
            {
                XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/Assetbundle/IP");
                if (xn1 != null)
                {
                    sIP = xn1.InnerText;
                }
            }
            return sIP;
        }

        public bool IsUseAssetbundle()
        {
            bool ret = false;
            if (m_xml != null)
            {
                XmlNode xn1 = m_xml.SelectSingleNode("/GameConfig/Assetbundle/IsUse");
                if (xn1 != null)
                {
                    // Only the exact text "1" enables asset bundles; surrounding whitespace or any
                    // other value counts as off.
                    if (xn1.InnerText == "1")
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the shared document itself, as GetData does, so changes made through it are seen
        /// by every getter.
        /// </summary>
        public XmlDocument GetXml()
        {
            return this.m_xml;
        }
    };
};
