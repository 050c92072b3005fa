/*
 * Describes an effect an attack may apply. BattleObject.Attack activates the effect found by ID
 * with Duration and Power when the attacker's HP lies within MinHP..MaxHP inclusive and the Chance
 * roll succeeds.
 */
using System;
using System.Xml.Serialization;

namespace WelsaLia.Engine.Battles
{
    [Serializable]
    public struct PotionEffectInfo
    {
        [XmlAttribute]
        public int ID { get; set; }
        [XmlAttribute]
        public double Duration { get; set; }
        [XmlAttribute]
        public double Power { get; set; }
        [XmlAttribute]
        public byte Chance { get; set; }

        [XmlAttribute]
        public double MinHP { get; set; }
        [XmlAttribute]
        public double MaxHP { get; set; }

        [XmlIgnore]
        public PotionEffect GetEffect
        {
            get
            {
                return PotionEffect.GetFromID(ID);
            }
        }
    }
}
