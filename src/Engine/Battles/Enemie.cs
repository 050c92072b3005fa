/*
 * Enemy combatant loaded from Enemies.xml in the current directory and cached in a static array
 * that GetFromID searches by ID. Its icon path and translated name are derived from ID, and its
 * configured AttackEffects serve as its on-hit effects. It raises AttackPlayer whenever its energy
 * setter reaches the cap. UpdateAll drops the cache and reloads the file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows;

using WelsaLia.Translate;

namespace WelsaLia.Engine.Battles
{
    [Serializable]
    public class Enemie : BattleObject
    {
        public event EventHandler AttackPlayer;

        [XmlAttribute]
        public int ID { get; set; }
        [XmlIgnore]
        public virtual string Icon
        {
            get
            {
                return string.Format("/Engine/Battles/Enemies/{0}.png", ID);
            }
        }
        [XmlElement]
        public Reward Bonus { get; set; }

        [XmlIgnore]
        protected override PotionEffectInfo[] EffectsOnAttack
        {
            get { return AttackEffects; }
        }
        [XmlArray, XmlArrayItem("Effect")]
        public PotionEffectInfo[] AttackEffects { get; set; }
        [XmlIgnore]
        protected override bool CanShoot
        {
            get
            {
                // Enemies never run out of ammunition, so a shooter enemy is limited only by
                // energy.
                return true;
            }
        }
        [XmlIgnore]
        public string Name
        {
            get
            {
                return Translator.PhraseFromID(ID).Text;
            }
        }

        private static Enemie[] _allEnemies;
        [XmlIgnore]
        public static Enemie[] AllEnemies
        {
            get
            {
                if (_allEnemies == null)
                {
                    // Any load failure shows an error and shuts the application down; the getter
                    // then returns null.
                    try
                    {
                        string path = Directory.GetCurrentDirectory() + "\\Enemies.xml";
                        using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
                        {
                            XmlSerializer xml = new XmlSerializer(typeof(Enemie[]));
                            _allEnemies = (Enemie[])xml.Deserialize(fs);
                            return _allEnemies;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Cannot load file 'Enemies.xml'\n" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        System.Windows.Application.Current.Shutdown();
                    }
                }

                return _allEnemies;
            }
        }

        /// <summary>
        /// Raises AttackPlayer each time energy reaches the cap, which repeats every 250 ms tick
        /// while the bar stays full.
        /// </summary>
        protected override void OnMaxEnergy()
        {
            if (AttackPlayer != null)
            {
                AttackPlayer(this, new EventArgs());
            }
        }

        public static void UpdateAll()
        {
            _allEnemies = null;
            _ = AllEnemies;
        }

        /// <summary>
        /// Linear search over the cached array; returns the shared instance, or null when no ID
        /// matches.
        /// </summary>
        public static Enemie GetFromID(int id)
        {
            for (int i = 0; i < AllEnemies.Length; i++)
            {
                if (AllEnemies[i].ID == id)
                    return AllEnemies[i];
            }
            return null;
        }

        public override void Init()
        {
            HP = MaxHP;
            CurrentMana = MaxMana;
            // Re-arming _enabled lets Died fire again for an enemy object reused in another
            // battle.
            _enabled = true;
            BeginRegeneration();
        }
    }
}
