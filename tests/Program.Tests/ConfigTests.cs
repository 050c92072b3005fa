/*
 * Checks that saving writes a changed copy of Config to Config.cfg, where it reads back with
 * XmlSerializer, and that untouched settings keep their defaults.
 */
using System.IO;
using System.Xml.Serialization;
using Xunit;
using WelsaLia.Engine;

namespace Program.Tests
{
    public class ConfigTests : GameTest
    {
        [Fact]
        public void SaveCfgWritesTheChangedSettings()
        {
            Config old = CurrentGame.Cfg;
            // As the settings dialog's OK does.
            Config changed = new Config(old);
            changed.SoundVolume = 30;
            changed.IsSoundEnabled = false;
            // The copy is made the current Config, since SaveCfg is called with no argument.
            CurrentGame.Cfg = changed;
            try
            {
                CurrentGame.SaveCfg();

                Config saved;
                using (FileStream fs = File.OpenRead("Config.cfg"))
                    saved = (Config)new XmlSerializer(typeof(Config)).Deserialize(fs);
                Assert.Equal(30, saved.SoundVolume);
                Assert.False(saved.IsSoundEnabled);
                // This setting was not changed, so it still holds its default of true.
                Assert.True(saved.IsAutoSaveEnabled);
            }
            finally
            {
                // Restoring the old Config and deleting the file keeps the later tests on default
                // settings.
                CurrentGame.Cfg = old;
                File.Delete("Config.cfg");
            }
        }
    }
}
