using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;

using WelsaLia.Translate;
using WelsaLia.Engine;
using WelsaLia.Dialogs;

namespace WelsaLia
{
    /// <summary>
    /// The start window: the list of saved heroes.
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            // Loads only once, though a new start window is made at every logout.
            CurrentGame.LoadCfg();
            InitializeComponent();
            Title = Translator.PhraseFromID(15).Text;
            UpdatePlayers();
        }
        //Reads every saved hero again; a file that can't be read is left out
        private void UpdatePlayers()
        {
            List<Player> players = new List<Player>();
            foreach (string file in Directory.GetFiles(Player.Dir, "*.player"))
            {
                Player player = Player.Load(file);
                if (player != null) players.Add(player);
            }
            Players.ItemsSource = players;
        }
        private void NewPlayer(object sender, RoutedEventArgs e)
        {
            // InputBox tests each typed character against the pattern alone.
            InputBox nameDlg = new InputBox(Translator.PhraseFromID(17).Text, "", Translator.PhraseFromID(18).Text, 1, 20, new Regex("^[\\p{L}0-9]+$"));
            nameDlg.Owner = this;
            if (nameDlg.ShowDialog() != true) return;
            SelectItemDLG classDlg = new SelectItemDLG();
            classDlg.Owner = this;
            if (classDlg.ShowDialog() != true) return;
            Start(new Player(nameDlg.Result, classDlg.Result));
        }
        private void Play(object sender, RoutedEventArgs e)
        {
            Player hero = Players.SelectedItem as Player;
            if (hero != null) Start(hero);
        }
        //Create saves the hero; the menu is shown before this window closes, or the application ends with its last window
        private void Start(Player hero)
        {
            CurrentGame.Create(hero);
            PlayerMenu menu = new PlayerMenu();
            menu.Show();
            Close();
        }
        private void Delete(object sender, RoutedEventArgs e)
        {
            Player hero = Players.SelectedItem as Player;
            if (hero == null) return;
            hero.DeleteFile();
            UpdatePlayers();
        }
        private void Settings(object sender, RoutedEventArgs e)
        {
            CfgDlg dlg = new CfgDlg();
            dlg.Owner = this;
            if (dlg.ShowDialog() == true) CurrentGame.SaveCfg();
        }
    }
}
