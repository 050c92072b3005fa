/*
 * Ammunition item that adds damage and the IDs of weapons able to fire it. Only ID and Count are
 * XML attributes, so setting ID while loading refills price, icon, weapon IDs and damage from the
 * catalogue entry with that ID.
 */
using System.Xml.Serialization;

namespace WelsaLia.Engine
{
    public sealed class Ammo:GameItem
    {
        [XmlIgnore]
        public int[] WeaponsID { get; set; }
        [XmlIgnore]
        public double Damage { get; set; }
        [XmlAttribute]
        public override int ID
        {
            get { return _id; }
            set
            {
                _id=value;
                // An ID missing from the catalogue leaves temp null, so the next line throws.
                Ammo temp=GetFromID(_id,1) as Ammo;
                Price=temp.Price;
                _icon=temp._icon;
                WeaponsID=temp.WeaponsID;
                Damage=temp.Damage;
            }
        }
        /// <summary>
        /// Ammo stacks to 2500 instead of the base 500.
        /// </summary>
        [XmlIgnore]
        public override int MaxCount { get { return 2500; } }
        public Ammo() { }
        /// <summary>
        /// Writes _id directly, so building catalogue entries does not start an ID lookup.
        /// </summary>
        public Ammo(int id,long price,double damage,int[] weaponsID) { _id=id;Price=price;WeaponsID=weaponsID;Damage=damage; }
    }
}
