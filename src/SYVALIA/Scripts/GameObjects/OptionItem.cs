/*
 * Keeps the audio options in one OptionItem and loads them from a small binary file, or saves them
 * back, through the OptionSetting singleton. The singleton's constructor reads the file once on
 * first use and falls back to defaults. SaveOption rewrites the whole file from the held item.
 * Both use the same path rule and the same field order. OptionItem also implements ISerializable
 * with named keys, but the file code here reads and writes the fields directly and does not go
 * through those keys.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.IO;

namespace lannelio
{
	[System.Serializable]
    public class OptionItem : ISerializable
    {
        public float m_fMusicVolume;
        public float m_fSoundVolume;

        public bool m_bMusicMute;
        public bool m_bSoundMute;
        public bool abc;

        /// <summary>
        /// Deserialization constructor: it reads the same five keys that GetObjectData writes, and
        /// GetValue throws if the data lacks any one of them.
        /// </summary>
        public OptionItem(SerializationInfo info, StreamingContext ctxt)
        {
            this.m_fMusicVolume = (float)info.GetValue("MusicVolume", typeof(float));
            this.m_fSoundVolume = (float)info.GetValue("SoundVolume", typeof(float));
            this.m_bMusicMute = (bool)info.GetValue("MusicMute", typeof(bool));
            this.m_bSoundMute = (bool)info.GetValue("SoundMute", typeof(bool));
            this.abc = (bool)info.GetValue("BBB", typeof(bool));
        }
        /// <summary>
        /// Defaults are half volume with both mutes off; abc keeps the field default false.
        /// </summary>
        public OptionItem()
        {
            m_fMusicVolume = 0.5f;
            m_fSoundVolume = 0.5f;
            m_bMusicMute = false;
            m_bSoundMute = false;
        }
        
        /// <summary>
        /// These key names must stay in step with the ones read in the deserialization constructor,
        /// or round-tripping an item fails.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
			info.AddValue("MusicVolume", this.m_fMusicVolume);
			info.AddValue("SoundVolume", this.m_fSoundVolume);
			info.AddValue("MusicMute", this.m_bMusicMute);
			info.AddValue("SoundMute", this.m_bSoundMute);
            info.AddValue("BBB", this.abc);
        }
    }

    public class OptionSetting
    {
        /// <summary>
        /// The static initializer builds the one shared instance, so the option file is read at
        /// most once per run.
        /// </summary>
        private static readonly OptionSetting s_instance = new OptionSetting();

        private OptionItem m_optionItem;

        private OptionSetting()
        {
			// On a web player the constructor returns before m_optionItem is created, so
			// GetOptionItem returns null there.
			if (Application.isWebPlayer)
			{
				return;
			}
            string szConfigFile;
            // In the editor the file sits inside Application.dataPath; in a built player it sits
            // in that folder's parent.
            if (Application.isEditor)
            {
                szConfigFile = Application.dataPath + "/option.cfg";
            }
            else
            {
                szConfigFile = Application.dataPath + "/../option.cfg";
            }

            // The default item is set before any reading. A missing file, or a read that throws
            // part way, therefore leaves the defaults in place, because the loaded item replaces
            // them only after all five fields are read.
            m_optionItem = new OptionItem();
            if (File.Exists(szConfigFile))
            {
                try
                {
                    DebugConsole.Log("Load option setting!");
                    Stream ioStream = File.Open(szConfigFile, FileMode.Open);
                    BinaryReader reader = new BinaryReader(ioStream);
                    OptionItem item = new OptionItem();
                    // File layout is two 4-byte floats followed by three 1-byte booleans, 11 bytes
                    // in all. SaveOption writes the same order, so changing one side alone would
                    // misread the file.
                    item.m_fMusicVolume = reader.ReadSingle();
                    item.m_fSoundVolume = reader.ReadSingle();
                    item.m_bMusicMute = reader.ReadBoolean();
                    item.m_bSoundMute = reader.ReadBoolean();
                    item.abc = reader.ReadBoolean();
                    m_optionItem = item;
                    ioStream.Close();
                    
                }
                catch
                {

                }
            }
        }

        public static OptionSetting instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// Returns the held object itself, so edits made through it are what SaveOption later
        /// writes.
        /// </summary>
        public OptionItem GetOptionItem()
        {
            return m_optionItem;
        }

        public void SaveOption()
        {
			if (Application.isWebPlayer)
			{
				return;
			}
            string szConfigFile;
            if (Application.isEditor)
            {
                szConfigFile = Application.dataPath + "/option.cfg";
            }
            else
            {
                szConfigFile = Application.dataPath + "/../option.cfg";
            }

            try
            {
                // FileMode.Create makes a new file or truncates an existing one, so each save
                // replaces the whole content.
                Stream ioStream = File.Open(szConfigFile, System.IO.FileMode.Create);
                BinaryWriter writer = new BinaryWriter(ioStream);
                writer.Write(m_optionItem.m_fMusicVolume);
                writer.Write(m_optionItem.m_fSoundVolume);
                writer.Write(m_optionItem.m_bMusicMute);
                writer.Write(m_optionItem.m_bSoundMute);
                writer.Write(m_optionItem.abc);
                writer.Flush();
                ioStream.Close();
            }
            catch
            {

            }
        }
    }
}
