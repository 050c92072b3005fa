/*
 * Keeps one player's profile and stores it as an encrypted XML file in the profile folder. The
 * profile holds money, level and experience, class, battle bonuses, the inventory lists and the
 * levels reached in each battle location. Setting XP turns surplus experience into levels using
 * the XPToNextLevel table, and the Money, Level, XP, Name and LastPlayedDate setters raise
 * PropertyChanged so bound views refresh. AddItem and RemoveItem send each item to its typed list
 * by runtime type, and resources, potions and ammunition stack their counts. Load decrypts a file,
 * deserializes it and remembers its path, which Save and DeleteFile then use. Players compare
 * equal by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Security.Cryptography;
using WelsaLia.Engine.Battles;
using System.Collections.ObjectModel;

namespace WelsaLia.Engine
{
    [Serializable]
    public sealed class Player : INotifyPropertyChanged
    {
        #region Fields

        private long _xp;
        private int _level;
        private long _money;
        private string _name;
        private DateTime _lastPlayedDate;
        /// <summary>
        /// Path of the save file. Because it is private, XmlSerializer does not store it, so it is
        /// set only by the named constructor and by Load.
        /// </summary>
        private string fileName;
        private GameClasses kind;
        private BattleBonus battleInfo;
        private ObservableCollection<Ammo> ammunition;
        private ObservableCollection<Resource> resources;
        private ObservableCollection<Tool> tools;
        private ObservableCollection<Weapon> weapons;
        private ObservableCollection<Potion> potions;
        private ObservableCollection<BattleLocationInfo> battleLocationsLevels;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Simple Properties

        [XmlAttribute]
        public Int64 Money
        {
            get
            {
                return _money;
            }
            set
            {
                _money = value;
                InvokePropertyChanged("Money");
            }
        }

        [XmlAttribute]
        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                InvokePropertyChanged("Level");
                // The threshold is read by level, so listeners of XPToNextLevel are told as well
                // whenever the level changes.
                InvokePropertyChanged("XPToNextLevel");
            }
        }

        [XmlAttribute]
        public long XP
        {
            get
            {
                return _xp;
            }
            set
            {
                _xp = value;

                // Surplus experience rolls into levels: each pass subtracts the current threshold
                // and raises Level, whose setter also notifies. Example: at level 1 the threshold
                // is 100, so setting XP to 250 leaves 150 at level 2, where the threshold of 200
                // ends the loop.
                while (_xp >= XPToNextLevel)
                    checked
                    {
                        _xp -= XPToNextLevel;
                        Level++;
                    }

                // Experience never stays at zero or below; it is raised to 1, which is also the
                // value a new player starts with.
                if (_xp <= 0)
                    _xp = 1;

                InvokePropertyChanged("XP");
            }
        }


        [XmlAttribute]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                InvokePropertyChanged("Name");
            }
        }

        [XmlAttribute]
        public DateTime LastPlayedDate
        {
            get
            {
                return _lastPlayedDate;
            }
            set
            {
                _lastPlayedDate = value;
                InvokePropertyChanged("LastPlayedDate");
            }
        }

        [XmlAttribute]
        public GameClasses PlayerClass { get { return kind; } set { kind = value; } }

        [XmlElement]
        public BattleBonus BattleInfo { get { return battleInfo; } set { battleInfo = value; } }

        [XmlIgnore]
        public long XPToNextLevel
        {
            get
            {
                // Experience needed to leave each level, indexed by level from 0 through 50 (51
                // entries). The array is rebuilt on every read.
                long[] table = new long[]
                    {
                        0, 100, 200, 350, 500, 700, 900, 1125, 1300, 1550, // 0-9
                        1800, 2400, 2850 , 3500, 4200, 5000, 5950, 6600, 7600, 8800, //10-19
                        10000, 12000, 15000, 20000, 27500, 35000, 42500, 50001, 60000, 70050, 82000, //20 - 30
                        100000, 125000, 175000, 250000, 350000, 500000, 675000, 875000, 1000000, 1500000, //31-40
                        2250000, 3250000, 4500000, 6000000, 7750000, 9000000, 10000000, 12500000, 17500000, 20000666 //41-50
                    };

                // Past level 50 the threshold is fixed at twice the last entry plus 1,000,000,
                // that is 20,000,666 × 2 + 1,000,000 = 41,001,332, for every higher level.
                if (Level > 50)
                    checked
                    {
                        return table[50] * 2 + 1000000;
                    }
                else
                    return table[_level];
            }
        }

        #endregion

        #region Static Properties
        [XmlIgnore]
        public static string Dir
        {
            get
            {
                // Profiles live under the user's "APPDATA" folder, which a user without
                // administrator rights can write; both the base folder and its Players subfolder
                // are created on first access.
                string dir = System.Environment.GetEnvironmentVariable("APPDATA") + @"\WelsaLia\";

                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                if (!Directory.Exists(dir + "Players"))
                    Directory.CreateDirectory(dir + "Players");

                return dir + @"Players\";
            }
        }
        #endregion

        #region Lists
        [XmlArray]
        public ObservableCollection<Ammo> Ammunition { get { return ammunition; } set { ammunition = value; } }
        [XmlArray]
        public ObservableCollection<Resource> Resources { get { return resources; } set { resources = value; } }
        [XmlArray]
        public ObservableCollection<Tool> Tools { get { return tools; } set { tools = value; } }
        [XmlArray]
        public ObservableCollection<Weapon> Weapons { get { return weapons; } set { weapons = value; } }
        [XmlArray]
        public ObservableCollection<Potion> Potions { get { return potions; } set { potions = value; } }
        [XmlArray]
        public ObservableCollection<BattleLocationInfo> BattleLocationsLevels { get { return battleLocationsLevels; } set { battleLocationsLevels = value; } }

        /// <summary>
        /// Builds a new collection on each read from resources, weapons, potions and tools, in that
        /// order. Ammunition is not included, and adding to or removing from the returned
        /// collection does not change the player's own lists.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<GameItem> AllItems
        {
            get{
                ObservableCollection<GameItem> returnValue = new ObservableCollection<GameItem>();
                foreach (var item in Resources)
                    returnValue.Add(item);
                foreach (var item in Weapons)
                    returnValue.Add(item);
                foreach (var item in Potions)
                    returnValue.Add(item);
                foreach (var item in Tools)
                    returnValue.Add(item);
                return returnValue;
            }
        }
        #endregion

        #region Public

        #region Constructors

        /// <summary>
        /// Used by XmlSerializer. It gives the battle bonus and every list an empty instance, so
        /// deserialized content and later AddItem calls have somewhere to go; name, path and
        /// numbers stay at their defaults until set.
        /// </summary>
        public Player()
        {
            // Initialize
            BattleInfo = new BattleBonus();
            Resources = new ObservableCollection<Resource>();
            Weapons = new ObservableCollection<Weapon>();
            Tools = new ObservableCollection<Tool>();
            Potions = new ObservableCollection<Potion>();
            Ammunition = new ObservableCollection<Ammo>();
            BattleLocationsLevels = new ObservableCollection<BattleLocationInfo>();

        }

        public Player(string name, GameClasses playerClass)
        {
            // Fields are written directly, so no PropertyChanged events are raised while the
            // player is being built.
            _name = name;
            _money = GameEngine.Generator.Next(100, 201);
            _xp = 1;
            _level = 1;
            // The save path comes from the name, so two players with the same name share one file,
            // which matches Equals comparing by name.
            fileName = Dir + _name + ".player";
            PlayerClass = playerClass;
            BattleInfo = new BattleBonus();
            Resources = new ObservableCollection<Resource>();
            Weapons = new ObservableCollection<Weapon>();
            Tools = new ObservableCollection<Tool>();
            Potions = new ObservableCollection<Potion>();
            Ammunition = new ObservableCollection<Ammo>();
            BattleLocationsLevels = new ObservableCollection<BattleLocationInfo>();

            // An as cast gives null when the catalog entry has another type, and AddItem then does
            // nothing, because no is test matches null.
            AddItem(GameItem.GetFromID(900001, 5) as Resource);
            AddItem(GameItem.GetFromID(900002, 3) as Resource);
            AddItem(GameItem.GetFromID(900003, 1) as Resource);

            int classID = 0;
            // Chooses the class weapon. A Shooter also gets an extra item whose count comes from
            // the generator, and AddItem routes it by its runtime type. For any other class value,
            // classID stays 0.
            switch (playerClass)
            {
                case GameClasses.Warrior:
                    classID = 300000;
                    break;
                case GameClasses.Wizard:
                    classID = 300002;
                    break;
                case GameClasses.Shooter:
                    classID = 300001;
                    AddItem(GameItem.GetFromID(700000, GameEngine.Generator.Next(50, 101)));
                    break;
            }

            AddItem(GameItem.GetFromID(classID, 1) as Weapon);
            AddItem(GameItem.GetFromID(100003, 1) as Tool);
            AddItem(GameItem.GetFromID(100004, 1) as Tool);
        }

        #endregion


        /// <summary>
        /// Weapons and tools are kept as one entry per instance, and for them a negative Count
        /// means removal. Resources, potions and ammunition stack: if an entry equal by the item's
        /// Equals already exists, its Count grows by the incoming Count, which may be negative;
        /// otherwise the incoming item itself is added.
        /// </summary>
        public void AddItem(GameItem Item)
        {
            if (Item is Weapon)
            {
                if (Item.Count < 0)
                    Weapons.Remove((Weapon)Item);
                else
                    Weapons.Add((Weapon)Item);
            }
            else if (Item is Resource)
            {

                Resource item = (Resource)Item;
                int index = Resources.IndexOf(item);

                if (index == -1)
                {
                    Resources.Add(item);
                }
                else
                {
                    Resource temp = Resources[index];
                    // Only the count is merged and the incoming object is not stored, so later
                    // changes to it do not affect the inventory.
                    temp.Count += item.Count;
                }
            }
            else if (Item is Potion)
            {
                Potion item = (Potion)Item;
                int index = Potions.IndexOf(item);

                if (index == -1)
                {
                    Potions.Add(item);
                }
                else
                {
                    Potion temp = Potions[index];
                    temp.Count += item.Count;
                }
            }
            else if (Item is Tool)
            {
                if (Item.Count < 0)
                    Tools.Remove((Tool)Item);
                else
                    Tools.Add((Tool)Item);
            }
            else if (Item is Ammo)
            {
                Ammo item = (Ammo)Item;
                int index = Ammunition.IndexOf(item);

                if (index == -1)
                {
                    Ammunition.Add(item);
                }
                else
                {
                    Ammo temp = Ammunition[index];
                    temp.Count += item.Count;
                }
            }
        }

        /// <summary>
        /// Removes the whole entry that matches the item by its Equals; its count is not taken into
        /// account.
        /// </summary>
        public void RemoveItem(GameItem Item)
        {
            if (Item is Tool)
                Tools.Remove((Tool)Item);
            else if (Item is Resource)
                Resources.Remove((Resource)Item);
            else if (Item is Weapon)
                Weapons.Remove((Weapon)Item);
            else if (Item is Potion)
                Potions.Remove((Potion)Item);
            else if (Item is Ammo)
                Ammunition.Remove((Ammo)Item);
        }

        /// <summary>
        /// Both lookups build AllItems afresh. An item that is not found, including any ammunition,
        /// gives 0.
        /// </summary>
        public int GetItemsCount(GameItem Item)
        {
            int index = AllItems.IndexOf(Item);

            if (index == -1)
                return 0;

            return AllItems[index].Count;
        }

        /// <summary>
        /// Looks up the entry with a probe that has only LocationID set, so the match depends on
        /// BattleLocationInfo's equality. If no entry matches, IndexOf returns -1 and the indexer
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public int GetLevelInBattleLocation(int locationID)
        {
            return BattleLocationsLevels[BattleLocationsLevels.IndexOf(
                    new BattleLocationInfo() { LocationID = locationID })].CurrentLevel;
        }

        /// <summary>
        /// Uses the same lookup as GetLevelInBattleLocation. It only changes an existing entry and
        /// never adds one for a new location.
        /// </summary>
        public void SetLevelInBattleLocation(int locationID, int newLevel)
        {
            BattleLocationsLevels[BattleLocationsLevels.IndexOf(
                                new BattleLocationInfo() { LocationID = locationID })].CurrentLevel = newLevel;
        }


        /// <summary>
        /// Any failure, such as a file that cannot be decrypted or parsed, returns null instead of
        /// throwing. OpenOrCreate creates an empty file when none exists; deserializing that fails,
        /// so null results.
        /// </summary>
        public static Player Load(string FileName)
        {
            try{
            using (RijndaelManaged rm = GetKey())
            {
                using (FileStream stream = new FileStream(FileName, FileMode.OpenOrCreate))
                {
                    using (CryptoStream decryptor = new CryptoStream(stream,
                            rm.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Player));
                        // DTDs are refused and no resolver is set, so reading the file cannot load
                        // external entities or documents.
                        XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

                        Player returnValue = (Player)serializer.Deserialize(XmlReader.Create(decryptor, settings));

                        // The path is not serialized, so it is restored here for later Save and
                        // DeleteFile calls.
                        returnValue.fileName = FileName;
                        return returnValue;
                    }
                }
            }
                }catch(Exception){return null;}
        }

        public void Save() // Сохраняет текущего игрока
        {
            // The date is written to the field directly, so no LastPlayedDate change is raised,
            // though it is saved with the rest. Exceptions anywhere in the save are swallowed, so
            // a caller cannot tell whether it succeeded.
            _lastPlayedDate = DateTime.Now;
            try
            {
                // Written to a temporary file, which replaces the old save only once it is whole, so
                // a failed save leaves the old one as it was. The temporary file is truncated first,
                // because OpenOrCreate writes over it without shortening.
                string temp = fileName + ".tmp";
                File.WriteAllText(
                     temp,
                     String.Empty);

                using (RijndaelManaged rm = GetKey())
                {
                    using (FileStream stream = new FileStream(temp, FileMode.OpenOrCreate))
                    {
                        using (CryptoStream encryptor = new CryptoStream(stream,
                                rm.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(Player));
                            // The CryptoStream is disposed before the file is replaced; disposing
                            // it writes the final padded block, so the temporary file is complete
                            // when it is moved.
                            serializer.Serialize(encryptor, this);
                        }
                    }
                }
                // File.Replace needs an existing target, so a first save moves the temporary file
                // instead. The null argument means no backup copy is kept.
                if (File.Exists(fileName)) File.Replace(temp, fileName, null);
                else File.Move(temp, fileName);
            }
            catch (Exception) { }
        }

        public void DeleteFile()
        {
            File.Delete(fileName);
        }

        /// <summary>
        /// Load and Save both build their cipher here, so a file can only be read back with these
        /// same block size, padding and key settings. Each caller disposes the returned object.
        /// </summary>
        private static RijndaelManaged GetKey()
        {
            RijndaelManaged main = new RijndaelManaged();
            main.KeySize = 256; // На одном компьютере - один и тот же namespace - ключи должны быть везде одинаковыми
            main.BlockSize = 256;
            main.Padding = PaddingMode.PKCS7;
            main.IV = new byte[32]; // IV_PLACEHOLDER
            main.Key = new byte[32]; // KEY_PLACEHOLDER
            return main;
        }

        /// <summary>
        /// Identity is the name alone, matching the one-file-per-name layout. GetHashCode agrees
        /// with this and requires a non-null name.
        /// </summary>
        public override bool Equals(object obj)
        {
            Player PlayerToCompare = obj as Player;
            if (PlayerToCompare == null)
                return false;
            else
                return this._name == PlayerToCompare._name;
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }

        #endregion

        #region Private

        #region Events thrower

        private void InvokePropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion


        #endregion

        /// <summary>
        /// The reference check comes first, so two nulls are equal and exactly one null is not, and
        /// Equals is never called on null.
        /// </summary>
        public static bool operator ==(Player lhs, Player rhs)
        {
            if (Object.ReferenceEquals(lhs, rhs))
                return true;
            if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null))
                return false;
            return lhs.Equals(rhs);

        }
        public static bool operator !=(Player lhs, Player rhs)
        {
            return !(lhs == rhs);
        }

    }
}
