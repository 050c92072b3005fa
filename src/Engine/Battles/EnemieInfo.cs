/*
 * Pairs an enemy ID with a chance; GetEnemie resolves the ID through Enemie.GetFromID on each
 * access and yields null for an unknown ID.
 */
using System.Xml.Serialization;
using System.Windows.Threading;

namespace WelsaLia.Engine.Battles
{
    public struct EnemieInfo
    {
        [XmlAttribute]
        public byte Chance { get; set; }
        [XmlAttribute]
        public int ID { get; set; }
        [XmlIgnore]
        public Enemie GetEnemie
        {
            get
            {
                return Enemie.GetFromID(ID);
            }
        }
    }
}
