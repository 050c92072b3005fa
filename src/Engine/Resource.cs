/*
 * A battle resource whose price, icon and power are taken from the catalog entry for its ID, so
 * only the ID needs to be saved.
 */
using System.Xml.Serialization;

namespace WelsaLia.Engine
{
    /// <summary>
    /// Represents battle resource (has power and ID)
    /// </summary>
    public sealed class Resource : GameItem
    {
        #region Simple Properties

        [XmlIgnore]
        public byte Power { get; set; }
        [XmlAttribute]
        public override int ID
        {
            get { return _id;
        }
        set { _id = value;
        // This also runs during deserialization, which rebuilds the XmlIgnore Power from the
        // catalog.
        Resource stats = GameItem.GetFromID(_id, 1) as Resource;
        Price = stats.Price;
        _icon = stats._icon;
        Power = stats.Power;
        }
        }

        #endregion


        public Resource() { } // Нужен для сохранения

        internal Resource(int id, long price, byte power)
        {
            Price = price;
            _id = id;
            Power = power;
        }
    }
}
