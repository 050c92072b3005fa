/*
 * Drives a trade screen at a trade location. The buy list comes from the location. The sell list
 * is rebuilt from the player's inventory as Goods priced at each item's current price. Buy and
 * Sell ask for a count, call Goods.Buy or Goods.Sell, and show either the result or the
 * ArgumentException message. The player list is then refreshed. Closing the window calls the
 * location's Exit.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using WelsaLia.Engine.Locations;
using WelsaLia.Translate;

namespace WelsaLia.Engine.Trading
{
    public partial class TradeWindow : Window
    {
        public static RoutedCommand CBuy = new RoutedCommand();
        public static RoutedCommand CSell = new RoutedCommand();
        private TradeLocation tLocation;
        /// <summary>
        /// This collection is bound once as ItemsSource, so UpdateGoods clears and refills it
        /// instead of replacing it.
        /// </summary>
        private ObservableCollection<Goods> PlayerGoods;
        public TradeWindow(TradeLocation tradeLocation)
        {
            tLocation = tradeLocation;
            InitializeComponent();
            DataContext = tLocation;
            //Updating array of player goods, showing we has already has in the inventory
            PlayerGoods = new ObservableCollection<Goods>();
            UpdateGoods();
            PlayerGoodsList.ItemsSource = PlayerGoods;
        }
        private void UpdateGoods()
        {
            PlayerGoods.Clear();
            foreach (GameItem item in CurrentGame.player.AllItems)
            {
                // Each inventory item is offered at its current Price, so a worn tool is offered
                // at half its price.
                PlayerGoods.Add(new Goods(item.ID, item.Price));
            }
            // Shop entries are told to refresh their owned counts after a trade.
            foreach (Goods g in tLocation.GoodsList) g.CountChanged();
        }
        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            tLocation.Exit();
        }
        /// <summary>
        /// Returns -1 when the dialog is not confirmed; input that still fails int.TryParse shows a
        /// warning and asks again by calling itself.
        /// </summary>
        int CountDlg(string title)
        {
            int count = 0;
            // Configure the count dialog to be displayed
            InputBox dlg = new InputBox(
                Translator.PhraseFromID(40).Text,
                "1", title, 1, 4,
                new System.Text.RegularExpressions.Regex("^[0-9]+$")
                );
            // Display count dialog
            bool? result = dlg.ShowDialog();
            // Process count dialog results
            if (result != true) return -1;
            if (!int.TryParse(dlg.Result, out count))
            {
                // Configure the message box to be displayed
                MessageBox.Show(
                    Translator.PhraseFromID(41).Text,
                    Translator.PhraseFromID(14).Text,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning
                    );
                return CountDlg(title);
            }
            return count;
        }
        private void SayPhrase(object sender, RoutedEventArgs e)
        {
            NpcPhrase.IsOpen = true;
            // Opens the seller's phrase popup and fills it with the seller's phrase.
            PhraseText.Text = tLocation.Seller.SayPhrase;
        }
        private void Buy(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                int count = CountDlg(Translator.PhraseFromID(44).Text);
                // -1 means the dialog was cancelled, and a count of 0 buys nothing, so no message is
                // shown; buying 0 would make a zero-count item that removes the hero's own stack.
                if (count <= 0) return;
                // CanBuy only enables this command when an entry is selected.
                Goods goods = (Goods)GoodsList.SelectedItem;
                goods.Buy(count);
                string resultMessage = Translator.PhraseFromID(42).Format(
                         count,
                        goods.Item.Name,
                        goods.Price * count
                        );
                MessageBox.Show(
                    resultMessage,
                    tLocation.Seller.Name, MessageBoxButton.OK, MessageBoxImage.Information
                    );
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message, tLocation.Seller.Name, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // The player list is rebuilt after a purchase or a refused one, but not after an early
            // return.
            UpdateGoods();
        }
        private void Sell(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                int count = CountDlg(Translator.PhraseFromID(45).Text);
                // Only a cancelled dialog stops here; every other count is passed on to
                // Goods.Sell.
                if (count == -1) return;
                Goods goods = (Goods)PlayerGoodsList.SelectedItem;
                goods.Sell(count);
                MessageBox.Show(
                    Translator.PhraseFromID(43).Format(
                        count,
                        goods.Item.Name,
                        goods.Price * count
                        ),
                    tLocation.Seller.Name, MessageBoxButton.OK, MessageBoxImage.Information
                    );
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message, tLocation.Seller.Name, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            UpdateGoods();
        }
        //Conditional commands
        private void CanBuy(object sender, CanExecuteRoutedEventArgs e)
        {
            // Buying needs a selection on the first tab and selling one on the second, so each
            // command only applies to the list being shown.
            e.CanExecute = GoodsList.SelectedIndex != -1 && GoodTabs.SelectedIndex == 0;
        }
        private void CanSell(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PlayerGoodsList.SelectedIndex != -1 && GoodTabs.SelectedIndex == 1;
        }
    }
}
