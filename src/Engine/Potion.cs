/*
 * A stackable potion whose stats come from the catalog entry for its ID. Using it spends one and
 * starts the matching PotionEffect on a target.
 */
using System.Xml.Serialization;
using WelsaLia.Engine.Battles;

namespace WelsaLia.Engine
{
    public sealed class Potion : GameItem
    {
        #region Simple Properties

        [XmlIgnore]
        public bool IsEvil { get; private set;}
        [XmlIgnore]
        public int Duration { get; private set; }
        [XmlIgnore]
        public double Power { get; private set; }
        [XmlIgnore]
        public int EffectID { get; private set; }

        /// <summary>
        /// Only ID is saved. Setting it, including during deserialization, copies price, icon and
        /// effect stats from GetFromID, so those are rebuilt after Load.
        /// </summary>
        [XmlAttribute]
        public override int ID { get { return _id; } set { 
            _id = value;
            Potion stats = GameItem.GetFromID(_id, 1) as Potion;
            Price = stats.Price;
            _icon = stats._icon;
            EffectID = stats.EffectID;
            Duration = stats.Duration;
            Power = stats.Power;
            IsEvil = stats.IsEvil;
        } }
        
        #endregion

        #region Overrides

        [XmlIgnore]
        public override int MaxCount
        {
            get
            {
                return 60;
            }
        }

        #endregion


        public Potion() { } // Нужен для сохранения

        public Potion(int id, long price, bool isEvil, int duration, double power, int effectID)
        {
            _id = id;
            Price = price;
            IsEvil = isEvil;
            Duration = duration;
            Power = power;
            EffectID = effectID; 
        }

        public void Activate(BattleObject Target)
        {
            PotionEffect effect = PotionEffect.GetFromID(EffectID);

            // A potion is spent only when one is held and the effect allows activation. GetFromID
            // returns a new effect instance on each call, so each use runs its own timer.
            if (Count <= 0 || !effect.CanActivate()) return;
            Count--;

            effect.Activate(Target, Duration, Power);
        }
    }
}
