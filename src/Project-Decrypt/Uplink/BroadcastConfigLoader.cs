/*
 * Turns game broadcast tickers into text using per-game, per-language XML message templates that
 * are fetched on first use. Only one template file is fetched at a time. getMsg formats at once
 * when the game's templates are cached, starts a fetch when none is in flight, and otherwise
 * queues the ticker. UpdateConfig must be called repeatedly to notice finished fetches;
 * OnConfigLoaded then caches the templates, broadcasts the ticker that caused the fetch and drains
 * the queue until the next fetch begins.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Xml;
using lannelio;
using UnityEngine;

namespace lannelio
{
	public class BroadcastGameItem
	{
		public BroadcastGameItem()
		{
			this.m_msgs = new Dictionary<int, string>();
		}

		public void setMsgType(int msgType, string format)
		{
			this.m_msgs[msgType] = format;
		}

		/// <summary>
		/// Fills each "%s" in the template for msgType, left to right, with the next ';'-separated
		/// field of msgstr, e.g. "%s won %s" with "A;500" gives "A won 500". Extra fields are
		/// ignored, and too few fields or no template give an empty string.
		/// </summary>
		public string getMsg(int msgType, string msgstr)
		{
			string result = string.Empty;
			string text = string.Empty;
			if (this.m_msgs.ContainsKey(msgType))
			{
				text = this.m_msgs[msgType];
			}
			if (text != string.Empty)
			{
				string[] array = msgstr.Split(new char[]
				{
					';'
				});
				int num = 0;
				bool flag = true;
				for (int num2 = text.IndexOf("%s"); num2 > -1; num2 = text.IndexOf("%s"))
				{
					if (num >= array.Length)
					{
						flag = false;
						break;
					}
					text = text.Substring(0, num2) + array[num] + text.Substring(num2 + 2);
					num++;
				}
				if (flag)
				{
					result = text;
				}
			}
			return result;
		}

		private Dictionary<int, string> m_msgs;
	}

	public class SGameTicker
	{
		public SGameTicker()
		{
			this.m_iGameID = 0;
			this.m_iMsgID = 0;
			this.m_iMsgType = -1;
			this.m_sMsg = string.Empty;
		}

		public int m_iGameID;

		public int m_iMsgID;

		public int m_iMsgType;

		public string m_sMsg;
	}

	public class BroadcastConfigLoader
	{
		private BroadcastConfigLoader()
		{
			this.m_Configs = new Dictionary<int, BroadcastGameItem>();
			this.m_WaitLoadingTarget = new Dictionary<WWW, SGameTicker>();
			this.m_LoadConfigTimer.Elapsed += this.Update;
			this.m_LoadConfigTimer.AutoReset = true;
			this.m_LoadConfigTimer.Stop();
		}

		public static BroadcastConfigLoader instance
		{
			get
			{
				return BroadcastConfigLoader.s_instance;
			}
		}

		public void getMsg(SGameTicker data)
		{
			if (this.m_Configs.ContainsKey(data.m_iGameID))
			{
				BroadcastGameItem broadcastGameItem = this.m_Configs[data.m_iGameID];
				// The template is chosen by m_iMsgID, not m_iMsgType.
				GameEngine.Instance().OnBroadcast(broadcastGameItem.getMsg(data.m_iMsgID, data.m_sMsg), data.m_iGameID, data.m_iMsgID, data.m_sMsg);
			}
			else if (this.m_WaitLoadingTarget.Count == 0)
			{
				this._load(data);
			}
			else
			{
				// A ticker for a game whose fetch is in flight is also queued here, and it is
				// formatted from the cache once that fetch completes.
				this.mList.Add(data);
			}
		}

		private void _load(SGameTicker gameTicker)
		{
			string path;
			// The language code loses '-' and '_' and is lowercased, e.g. "en-US" becomes "enus";
			// builds outside the web player and editor look one folder higher.
			if (Application.isWebPlayer)
			{
				path = string.Concat(new object[]
				{
					Application.dataPath,
					"/../../Lobby/broadcastconfig/",
					gameTicker.m_iGameID,
					"/",
					GameEngine.Instance().m_accountInfo.lang.Replace("-", string.Empty).Replace("_", string.Empty).ToLower(),
					".xml"
				});
			}
			else if (Application.isEditor)
			{
				path = string.Concat(new object[]
				{
					Application.dataPath,
					"/../../Lobby/broadcastconfig/",
					gameTicker.m_iGameID,
					"/",
					GameEngine.Instance().m_accountInfo.lang.Replace("-", string.Empty).Replace("_", string.Empty).ToLower(),
					".xml"
				});
			}
			else
			{
				path = string.Concat(new object[]
				{
					Application.dataPath,
					"/../../../Lobby/broadcastconfig/",
					gameTicker.m_iGameID,
					"/",
					GameEngine.Instance().m_accountInfo.lang.Replace("-", string.Empty).Replace("_", string.Empty).ToLower(),
					".xml"
				});
			}
			WWW wwwxml_file;
			try
			{
				if (!Application.isWebPlayer)
				{
					wwwxml_file = new WWW("file://" + path);
				}
				else
				{
					wwwxml_file = new WWW(path);
				}
			}
			catch (Exception)
			{
				DebugConsole.LogError("broadcast xml file error.");
				return;
			}
			// This pending entry blocks further fetches until OnConfigLoaded removes it.
			this.m_WaitLoadingTarget.Add(wwwxml_file, gameTicker);
		}

		public void OnConfigLoaded(WWW xml_file, SGameTicker gameTicker)
		{
			if (xml_file.isDone && xml_file.error == null)
			{
				BroadcastGameItem broadcastGameItem = new BroadcastGameItem();
				try
				{
					string text = xml_file.text;
					// Text before <data> is dropped; a file without it throws and takes the
					// parse-failure path.
					text = text.Substring(text.IndexOf("<data>"));
					int num;
					for (int num2 = text.IndexOf("<!--"); num2 >= 0; num2 = text.IndexOf("<!--"))
					{
						num = text.IndexOf("-->");
						if (num < 0)
						{
							break;
						}
						// Removes from each "<!--" through the first "-->", e.g. "a<!--x-->b"
						// becomes "ab"; an unclosed comment stops the stripping.
						text = text.Remove(num2, num - num2 + 3);
					}
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(text);
					XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("msg");
					if (elementsByTagName != null)
					{
						foreach (XmlNode xmlNode in elementsByTagName)
						{
							int num3 = 0;
							string text2 = string.Empty;
							if (xmlNode.Attributes["id"] != null && xmlNode.Attributes["text"] != null)
							{
								// An id that is not an integer throws and abandons the whole file.
								num3 = int.Parse(xmlNode.Attributes["id"].Value);
								text2 = xmlNode.Attributes["text"].Value;
								broadcastGameItem.setMsgType(num3, text2);
							}
						}
					}
					this.m_Configs.Add(gameTicker.m_iGameID, broadcastGameItem);
					this.m_WaitLoadingTarget.Remove(xml_file);
					xml_file.Dispose();
					GameEngine.Instance().OnBroadcast(broadcastGameItem.getMsg(gameTicker.m_iMsgID, gameTicker.m_sMsg), gameTicker.m_iGameID, gameTicker.m_iMsgID, gameTicker.m_sMsg);
				}
				catch (Exception)
				{
					// After a parse failure nothing is cached, so the next ticker for this game
					// fetches the file again.
					DebugConsole.LogError("broadcast xml parse fail");
					this.m_WaitLoadingTarget.Remove(xml_file);
					xml_file.Dispose();
				}
			}
			else
			{
				DebugConsole.LogWarning("broadcast xml read error![" + xml_file.error + "]");
				BroadcastGameItem broadcastGameItem2 = new BroadcastGameItem();
				// A failed read caches an empty template set, so later tickers for this game are
				// not fetched again and format to empty strings; this ticker itself is not
				// broadcast.
				this.m_Configs.Add(gameTicker.m_iGameID, broadcastGameItem2);
				this.m_WaitLoadingTarget.Remove(xml_file);
				xml_file.Dispose();
			}
			this._processQueue();
		}

		private void _processQueue()
		{
			// Stops as soon as a queued ticker starts a new fetch, leaving the rest queued until
			// that fetch completes.
			while (this.mList.Count != 0 && this.m_WaitLoadingTarget.Count == 0)
			{
				SGameTicker gameTicker = this.mList[0];
				this.mList.RemoveAt(0);
				this.getMsg(gameTicker);
			}
		}

		private void Update(object source, ElapsedEventArgs e)
		{
		}

		public void UpdateConfig()
		{
			foreach (KeyValuePair<WWW, SGameTicker> keyValuePair in this.m_WaitLoadingTarget)
			{
				WWW key = keyValuePair.Key;
				SGameTicker value = keyValuePair.Value;
				if (key.isDone)
				{
					this.OnConfigLoaded(key, value);
					// Handles at most one finished fetch per call; OnConfigLoaded changes the
					// dictionary, so enumeration cannot continue after it.
					break;
				}
			}
		}

		public Dictionary<int, BroadcastGameItem> m_Configs;

		public Dictionary<WWW, SGameTicker> m_WaitLoadingTarget;

		private static readonly BroadcastConfigLoader s_instance = new BroadcastConfigLoader();

		private System.Timers.Timer m_LoadConfigTimer = new System.Timers.Timer(1000.0);

		private List<SGameTicker> mList = new List<SGameTicker>();
	}
}
