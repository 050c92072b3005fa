using System;
using System.ComponentModel;
using System.Windows;

using WelsaLia.Translate;
using WelsaLia.Engine;
using WelsaLia.Engine.Locations;

namespace WelsaLia
{
    public partial class PlayerMenu : Window
    {
        private bool IsClosed = false;
        private Player Current = CurrentGame.player;
        public PlayerMenu()
        {
            InitializeComponent();
            Title = Translator.PhraseFromID(19).Text;
            DataContext = Current;
            Map.ItemsSource = Location.AllLocations;
        }
        //When we come to another location - handling it
        private void ItemSelected(object sender, RoutedEventArgs e)
        {
            Location selected = Map.SelectedItem as Location;
            if (selected == null) return;
            // A location above the hero's level stays shut.
            if (!selected.CanOpen) { Map.UnselectAll(); return; }
            // The menu hides instead of closing so the player and its autosave state outlive the
            // location window.
            selected.Open();
            Hide();
            //When we exit, we will see this window again, but remember is it restored or closed
            selected.Closed += new EventHandler(OnLocationClosed);
            Map.UnselectAll();
        }
        //When we are on subwindow and close it (without logout)
        private void OnLocationClosed(object sender, EventArgs e)
        {
            ((Location)sender).Closed -= new EventHandler(OnLocationClosed);
            if (!IsClosed) Show();
        }
        //Logout, saving the player if autosave is enabled
        private void Exit(object sender, RoutedEventArgs e)
        {
            if (CurrentGame.Cfg.IsAutoSaveEnabled)
            {
                Current.Save();
                // Clearing Current stops Window_Closing, which runs on the following Close, from
                // saving a second time.
                Current = null;
            }
            Window1 window = new Window1();
            window.Show();
            Close();
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Set first so location windows closing later won't reshow this menu.
            IsClosed = true;
            if (CurrentGame.Cfg.IsAutoSaveEnabled && Current != null)
            {
                Current.Save();
            }
        }
        private void SavePlayer(object sender, RoutedEventArgs e)
        {
            CurrentGame.player.Save();
        }
    }
}
