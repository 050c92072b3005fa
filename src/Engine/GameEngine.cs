using System;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;

namespace WelsaLia.Engine
{
    public static class GameEngine
    {
        // One generator for every roll: time-seeded generators made in the same instant return the
        // same numbers.
        public static readonly Random Generator = new Random();
        /// <summary>
        /// Returns true when Chance is at least a roll from 1 to 99, so 0 never hits and 99 or more
        /// always hits; Chance 50 hits on rolls 1 to 50.
        /// </summary>
        public static bool RND(byte Chance)
        {
            return Chance >= Generator.Next(1, 100);
        }
        public static double CalcDamage(Weapon weapon)
        {
            // A critical hit doubles the weapon damage, so Damage 12 gives 24.
            return RND(weapon.CriticalChance) ? weapon.Damage * 2 : weapon.Damage;
        }
        public static void PlaySound(string Sound)
        {
            // Nothing is opened or played while sound is disabled in the config.
            if (!CurrentGame.Cfg.IsSoundEnabled) return;
           
            MediaPlayer Player = new MediaPlayer();
           
            // Closed when the sound ends, so its media is released.
            Player.MediaEnded += (sender, e) => Player.Close();
            Player.Open(new Uri(Sound));
            // The settings keep the volume from 0 to 100; a MediaPlayer takes 0 to 1.
            Player.Volume = CurrentGame.Cfg.SoundVolume / 100;
            Player.Play();
           
        }
    }
}
