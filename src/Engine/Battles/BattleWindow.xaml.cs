/*
 * Drives one battle window bound to a BattleLocation. The start button reveals the attack controls
 * and starts the location's battle, and the window closes when the location reports completion or
 * the player dies. Closing is cancelled while the battle runs, so both end paths clear
 * IsBattleStarted before calling Close. On close, the location is exited and enemy data is
 * reloaded from disk.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WelsaLia.Engine.Locations;
using System.ComponentModel;
using WelsaLia.Translate;

namespace WelsaLia.Engine.Battles
{
    public sealed partial class BattleWindow : Window
    {
        public static RoutedCommand Attack = new RoutedCommand();

        private BattleLocation _location;
 
        public BattleWindow(BattleLocation location)
        {
            _location = location;
            InitializeComponent();
            this.DataContext = _location;

            location.LevelCompleted += OnCompleted;
        }

        private void StartBattle(object sender, RoutedEventArgs e)
        {
            IsBattleStarted = true;
            AttackBut.Visibility = System.Windows.Visibility.Visible;
            EnergyBar.Visibility = System.Windows.Visibility.Visible;
            StartBattleBut.Visibility = System.Windows.Visibility.Hidden;
            _location.CurrentBattlePlayer.Died += OnPlayerDied;
            _location.StartBattle();
        }
        private void OnPlayerDied(object sender, System.EventArgs e)
        {
            IsBattleStarted = false;
            MessageBox.Show(Translator.PhraseFromID(64).Text, Translator.PhraseFromID(65).Text, MessageBoxButton.OK, MessageBoxImage.Hand);
            this.Close();
        }

        private bool IsBattleStarted = false;
        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (IsBattleStarted)
            {
                e.Cancel = true;
            }
            else
            {
                _location.Exit();
                // Reloading rebuilds AllEnemies from Enemies.xml, replacing the cached enemy
                // objects.
                Enemie.UpdateAll();
            }
        }

        private void OnCompleted(object sender, string message)
        {
            // The flag check makes the message and Close happen only once, even if completion is
            // reported again.
            if (IsBattleStarted)
            {
                IsBattleStarted = false;

                MessageBox.Show(message, Translator.PhraseFromID(59).Text, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Close();
            }
        }

        private void AttackEnemie(object sender, ExecutedRoutedEventArgs e)
        {
            _location.CurrentBattlePlayer.Attack(_location.CurrentEnemie);
        }
        private void CanAttackEnemie(object sender, CanExecuteRoutedEventArgs e)
        {
            // Attack is enabled only after the start button has been pressed, and only while the
            // player's own CanAttack holds.
            e.CanExecute = (IsBattleStarted && _location.CurrentBattlePlayer.CanAttack);
        }
    }
}
