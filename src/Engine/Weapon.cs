/*
 * Describes an equipped weapon whose stats are left out of XML; only ID is written. Setting ID
 * copies price, icon, damage, critical chance, interval, class, ammo and mana from the item
 * GetFromID returns. The shorter internal constructor makes a warrior weapon. The longer one
 * reclassifies it as wizard or shooter and stores its extra value as mana or ammo. MaxCount of 1
 * limits each weapon to a single unit.
 */
using System.Xml.Serialization;

namespace WelsaLia.Engine
{
    public sealed class Weapon: GameItem
    {
        [XmlAttribute]
        public override int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                Weapon weapon = (Weapon)GetFromID(_id, 1);
                Price = weapon.Price;
                _icon = weapon._icon;
                Damage = weapon.Damage;
                CriticalChance = weapon.CriticalChance;
                Interval = weapon.Interval;
                WeaponClass = weapon.WeaponClass;
                AmmoCount = weapon.AmmoCount;
                ManaCount = weapon.ManaCount;
            }
        }
        //property for double damage propagation
        //not for serialization
        [XmlIgnore]
        public double Damage { get; private set; }
        //interval
        [XmlIgnore]
        public double Interval { get; private set; }
        [XmlIgnore]
        public byte CriticalChance { get; private set; }
        [XmlIgnore]
        public int ManaCount { get; private set; }
        [XmlIgnore]
        public GameClasses WeaponClass { get; private set; }
        [XmlIgnore]
        public int AmmoCount { get; private set; }
        /// <summary>
        /// With MaxCount 1, a shop's room check refuses to sell a second copy of a weapon already
        /// owned.
        /// </summary>
        [XmlIgnore]
        public override int MaxCount { get { return 1; } }
        public Weapon() { }
        //this will be weapon for warrior
        internal Weapon(int id, long price, double damage, byte criticalChance, double interval)
        {
            _id = id;
            Price = price;
            Damage = damage;
            CriticalChance = criticalChance;
            Interval = interval;
            WeaponClass = GameClasses.Warrior;
        }
        //this will be weapon for mages and shooters
        internal Weapon(int id, long price, double damage, byte criticalChance, double interval, int tag, bool IsMage)
            : this(id, price, damage, criticalChance, interval)
        {
            WeaponClass = IsMage ? GameClasses.Wizard : GameClasses.Shooter;
            // The extra value fills only one of ManaCount and AmmoCount; the other stays 0.
            if (IsMage) ManaCount = tag;
            else AmmoCount = tag;
        }
    }
}
