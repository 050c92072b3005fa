using System;
using System.IO;
using Xunit;
using WelsaLia.Engine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// Base of the tests: Player.Dir points at a fresh temporary folder, and the working folder is
    /// the test output, where the data files are copied, with the default settings.
    /// </summary>
    public abstract class GameTest
    {
        static GameTest()
        {
            string dir = Path.Combine(Path.GetTempPath(), "WelsaLiaTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("APPDATA", dir);
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete("Config.cfg");
            CurrentGame.LoadCfg();
        }

        /// <summary>
        /// Makes a new hero the current one, as the start window does.
        /// </summary>
        protected static Player NewHero(string name, GameClasses kind)
        {
            Player hero = new Player(name, kind);
            CurrentGame.Create(hero);
            return hero;
        }
    }
}
