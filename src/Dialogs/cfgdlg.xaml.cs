/*
 * Settings dialog that edits a Config built from CurrentGame.Cfg rather than the live object. The
 * constructor creates that Config and binds it as DataContext. OK assigns a new Config built from
 * the edited one back to CurrentGame.Cfg. Cancel closes without assigning.
 */
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using WelsaLia.Translate;
using WelsaLia.Engine;

namespace WelsaLia.Dialogs
{
    public partial class CfgDlg:Window
    {
        public static RoutedCommand OK=new RoutedCommand();
        public static RoutedCommand Cancel=new RoutedCommand();
        private Config cfg;
        public CfgDlg()
        {
            cfg=new Config(CurrentGame.Cfg);
            InitializeComponent();
            // Set after InitializeComponent, so it replaces any title the XAML declared.
            Title=Translator.PhraseFromID(60).Text;
            DataContext=cfg;
        }
        private void OK_Executed(object sender,ExecutedRoutedEventArgs e)
        {
            // The dialog result lets the caller tell an accepted edit from a cancelled one.
            CurrentGame.Cfg=new Config(cfg);
            DialogResult=true;
            Close();
        }
        private void Cancel_Executed(object sender,ExecutedRoutedEventArgs e)
        {
            DialogResult=false;
            Close();
        }
        private void Hyperlink_RequestNavigate(object sender,RoutedEventArgs e) { Process.Start("https://project.example/"); }
    }
}
