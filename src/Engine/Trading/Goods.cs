/*
 * Describes one shop entry: item ID, unit price and the level needed to buy it. Buy and Sell check
 * the request, move money and items on the current player, then raise a change for
 * ItemsInPlayerCount so bound counts refresh. Equality and hashing use ItemID alone.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Xml.Serialization;

using WelsaLia.Translate;

namespace WelsaLia.Engine.Trading
{
    [Serializable]
    public sealed class Goods : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        [XmlAttribute]
        public int ItemID { get; set; }
        [XmlAttribute]
        public long Price { get; set; }
        [XmlAttribute]
        public int UnlockLevel { get; set; }
        [XmlIgnore]
        public GameItem Item
        {
            // A fresh one-unit item is built on every read.
            get { return GameItem.GetFromID(ItemID, 1); }
        }
        [XmlIgnore]
        public int ItemsInPlayerCount
        {
            get
            {
                return CurrentGame.player.GetItemsCount(Item);
            }
        }

        public Goods() { }
        public Goods(int ID, long price)
        {
            ItemID = ID;
            Price = price;
        }

        public void Buy(int Count)
        {
            // The total is unit price times count, for example 15 × 4 = 60.
            long price = Price * Count;
            Player player = CurrentGame.player;
            // Money, free room and level are checked in that order; the first failure throws with
            // a translated message before anything changes.
            if (player.Money < price)
            {
                throw new ArgumentException(
                    Translator.PhraseFromID(47).Text
                    );
            }
            // Free room is MaxCount minus the count owned: a tool with MaxCount 1 that is already
            // owned leaves 0, so any purchase fails.
            if (Item.MaxCount - ItemsInPlayerCount < Count)
            {
                throw new ArgumentException(
                    Translator.PhraseFromID(46).Text
                );
            }
            if (CurrentGame.player.Level < UnlockLevel)
            {
                throw new ArgumentException(
                   Translator.PhraseFromID(48).Text
               );
            }
            // Money is taken only after all three checks pass.
            player.Money -= price;
            player.AddItem(GameItem.GetFromID(ItemID, Count));
            CountChanged();
        }
        public void Sell(int Count)
        {
            long price = Price * Count;
            Player player = CurrentGame.player;
            if (ItemsInPlayerCount < Count)
            {
                throw new ArgumentException(
                    Translator.PhraseFromID(49).Text
                    );
            }
            player.Money += price;
            // The player's own stack is found by looking Item up in AllItems, and its Count is
            // lowered in place.
            var playerItem = player.AllItems[player.AllItems.IndexOf(Item)];
            playerItem.Count -= Count;
            CountChanged();
        }
        public void CountChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("ItemsInPlayerCount"));
            }
        }
        /// <summary>
        /// Price and unlock level play no part, so two entries for the same item compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Goods) && Equals((Goods)obj);
        }
        public bool Equals(Goods other)
        {
            return ItemID == other.ItemID;
        }
        public override int GetHashCode()
        {
            // Hashing on ItemID keeps it consistent with Equals.
            return ItemID.GetHashCode();
        }
        public static bool operator ==(Goods lhs, Goods rhs) { return lhs.Equals(rhs); }
        public static bool operator !=(Goods lhs, Goods rhs) { return !(lhs == rhs); }
    }
}
