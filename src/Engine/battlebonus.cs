/*
 * Battle stat values, all stored as XML attributes. A new instance starts with MaxHP 75, MaxMana
 * 50, Damage 1, Protection 0, HP regeneration 0.5 and mana regeneration 1, while BadChance stays
 * 0.
 */
using System.Xml.Serialization;

namespace WelsaLia.Engine
{
    [System.Serializable]
    public sealed class BattleBonus
    {
        [XmlAttribute]
        public byte BadChance { get; set; }
        [XmlAttribute]
        public double MaxHP { get; set; }
        [XmlAttribute]
        public double Damage { get; set; }
        [XmlAttribute]
        public double Protection { get; set; }
        [XmlAttribute]
        public double HPRegenerationPower { get; set; }
        [XmlAttribute]
        public int MaxMana { get; set; }
        [XmlAttribute]
        public int ManaRegenerationPower { get; set; }
        public BattleBonus()
        {
            MaxHP=75d;
            MaxMana=50;
            Damage=1d;
            Protection=0d;
            HPRegenerationPower=0.5d;
            ManaRegenerationPower=1;
        }
    }
}
