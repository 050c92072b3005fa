/*
 * A shop location: the seller and goods come from XML, and Open shows a trade window for it.
 * UnlockedGoods lists the goods the hero's level allows. The location relays the player's Money
 * changes as PlayerMoney notifications, so listeners of PlayerMoney see the new amount while
 * trading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WelsaLia.Engine.Trading;
using System.Xml.Serialization;
using WelsaLia.Translate;
using System.Windows.Media;

namespace WelsaLia.Engine.Locations
{
    [Serializable]
    public sealed class TradeLocation : Location,INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Seller
        NPC _Seller;
        [XmlElement]
        public NPC Seller
        {
            set { _Seller = value; }
            get { return _Seller; }
        }
        #endregion

        #region GoodsList
        List<Goods> _GoodsList;
        [XmlArray]
        public List<Goods> GoodsList
        {
            set { _GoodsList = value; }
            get { return _GoodsList; }
        }
        #endregion

        [XmlIgnore]
        public List<Goods> UnlockedGoods
        {
            get
            {
                // Built fresh from GoodsList on each read; goods whose UnlockLevel equals the
                // hero's level are included.
                List<Goods> res = new List<Goods>();
                foreach (Goods g in GoodsList)
                    if (CurrentGame.player.Level >= g.UnlockLevel) res.Add(g);
                return res;
            }
        }

        [XmlIgnore]
        public override Brush Background
        {
            get { return new SolidColorBrush(Color.FromRgb(81, 48, 249)); }
        }

        [XmlIgnore]
        public string PlayerMoney
        {
            get
            {
                return Translator.PhraseFromID(37).Format(CurrentGame.player.Money);
            }
        }

        [XmlIgnore]
        public string SellerName
        {
            get
            {
                // Seller is a struct, so when the XML has no seller it holds default values rather
                // than null.
                return Translator.PhraseFromID(36).Format(Seller.Name);
            }
        }

        public TradeLocation()
        {
            // Instances are loaded once per run, so the player's changes are followed from Open,
            // where the hero current at that moment is known.
        }

        #region Open

        public override void Open()
        {
            // Removing before adding keeps a single subscription when the location is opened
            // repeatedly; removing a handler that is not attached does nothing.
            CurrentGame.player.PropertyChanged -= new PropertyChangedEventHandler(OnPlayerPropertyChanged);
            CurrentGame.player.PropertyChanged += new PropertyChangedEventHandler(OnPlayerPropertyChanged);
            TradeWindow Win = new TradeWindow(this);
            Win.Show();
        }        

        #endregion

        void OnPlayerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Money matters here, since PlayerMoney is the one property derived from it;
            // other player changes are ignored.
            if (e.PropertyName == "Money") { if (PropertyChanged!=null)PropertyChanged(this, new PropertyChangedEventArgs("PlayerMoney")); }
        }


    }
}
