/*
 * One battle location level: the number of battles needed to finish it and its enemies.
 */
using System.Xml.Serialization;

namespace WelsaLia.Engine.Battles
{
    public struct BattleLocationLevel
    {
        [XmlAttribute]
        public byte BattlesToComplete { get;set; }
        [XmlArray]
        public EnemieInfo[] Enemies { get; set; }
    }
}
