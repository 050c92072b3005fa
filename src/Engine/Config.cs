/*
 * Holds user settings and the current game state. The parameterless Config constructor supplies
 * defaults, which are also used when loading fails, and the copy constructor duplicates all four
 * settings. CurrentGame keeps the active Config and player. LoadCfg reads Config.cfg from the
 * current directory once per run, and SaveCfg writes it back.
 */
using System.Xml.Serialization;

namespace WelsaLia.Engine
{
    [System.Serializable]
    public sealed class Config
    {
        [XmlAttribute]
        public bool IsAutoSaveEnabled { get; set; }
        [XmlAttribute]
        public int CurrentLang { get; set; }
        [XmlAttribute]
        public double SoundVolume { get; set; }
        [XmlAttribute]
        public bool IsSoundEnabled { get; set; }

        public Config()
        {
            CurrentLang = 1;
            IsAutoSaveEnabled = true;

            SoundVolume = 75;
            IsSoundEnabled = true;
        }
        public Config(Config other)
        {
            IsAutoSaveEnabled = other.IsAutoSaveEnabled;
            CurrentLang = other.CurrentLang;
            SoundVolume = other.SoundVolume;
            IsSoundEnabled = other.IsSoundEnabled;
        }
    }

    public static class CurrentGame
    {
        private static bool isCfgLoaded = false;
        public static Config Cfg { get; set; }
        public static Player player { get; private set; }

        public static void Create(Player p)
        {
            // The new player is written out at once through Player.Save.
            player = p;
            player.Save();
        }

        public static void LoadCfg()
        {
            // Later calls return immediately, even when the first load fell back to defaults.
            if (isCfgLoaded == true)
                return;

            try
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(System.IO.Directory.GetCurrentDirectory() + "\\Config.cfg", System.IO.FileMode.OpenOrCreate))
                {
                    System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(Config));
                    Cfg = (Config)xml.Deserialize(fs);
                }
            }
            catch (System.Exception)
            {
                // Any read or parse error, including the empty file that OpenOrCreate makes when
                // none exists, falls back to default settings.
                Cfg = new Config();
            }
            finally
            {
                isCfgLoaded = true;
            }
        }
        public static void SaveCfg()
        {
            try
            {
                // The file is emptied first because OpenOrCreate does not truncate; shorter XML
                // would otherwise leave old bytes after it.
                System.IO.File.WriteAllText(System.IO.Directory.GetCurrentDirectory() + "\\Config.cfg", "");
                using (System.IO.FileStream fs = new System.IO.FileStream(System.IO.Directory.GetCurrentDirectory() + "\\Config.cfg", System.IO.FileMode.OpenOrCreate))
                {
                    System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(Config));
                    xml.Serialize(fs, CurrentGame.Cfg);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
