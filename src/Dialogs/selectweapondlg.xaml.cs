/*
 * Lets the player pick one of their weapons. The constructor puts the player's Weapons into an
 * array that feeds WeaponList. OK is enabled only while a row is selected. On OK, Result becomes
 * the catalogue weapon with the same ID and a count of 1, taken from GameItem.GetFromID.
 */
using System.Windows;
using System.Windows.Input;
using WelsaLia.Translate;
using WelsaLia.Engine;

namespace WelsaLia.Dialogs
{
    public sealed partial class SelectWeaponDlg:Window
    {
        private Weapon[] PlayerWeapons;
        private Weapon result;
        public Weapon Result { get { return result; } private set { result=value; } }
        public static RoutedCommand OK=new RoutedCommand();
        public static RoutedCommand Cancel=new RoutedCommand();
        public SelectWeaponDlg()
        {
            // The array is separate from the player's collection, so the list keeps the items
            // present when the dialog opened.
            PlayerWeapons=new Weapon[CurrentGame.player.Weapons.Count];
            CurrentGame.player.Weapons.CopyTo(PlayerWeapons,0);
            Title=Translator.PhraseFromID(57).Text;
            InitializeComponent();
            WeaponList.ItemsSource=PlayerWeapons;
        }
        private void OK_Executed(object sender,ExecutedRoutedEventArgs e)
        {
            Weapon temp=WeaponList.SelectedItem as Weapon;
            if(temp!=null)
            {
                // Result comes from the catalogue, not the selected object, so it has a count of 1
                // instead of the player's stack count.
                Result=GameItem.GetFromID(temp.ID,1) as Weapon;
                // On a window shown with ShowDialog, setting DialogResult also closes it.
                DialogResult=true;
            }
        }
        private void Cancel_Executed(object sender,ExecutedRoutedEventArgs e)
        {
            DialogResult=false;
            Close();
        }
        /// <summary>
        /// SelectedIndex is -1 when no row is chosen, which keeps OK disabled.
        /// </summary>
        private void OK_CanExecute(object sender,CanExecuteRoutedEventArgs e) { e.CanExecute=WeaponList.SelectedIndex!=-1; }
    }
}
