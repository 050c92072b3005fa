/*
 * Dialog for choosing an item class. Result casts the selected list index to GameClasses, so the
 * list order must match the enum values. OK closes only when a row is selected, Return acts as OK,
 * and Escape closes without accepting.
 */
using System.Windows;
using System.Windows.Input;
using WelsaLia.Translate;
using WelsaLia.Engine;

namespace WelsaLia
{
    public sealed partial class SelectItemDLG:Window
    {
        /// <summary>
        /// With no selection the index is -1, which casts to a value that may not be a defined
        /// GameClasses member.
        /// </summary>
        public GameClasses Result { get { return (GameClasses)Box.SelectedIndex; } }
        public SelectItemDLG()
        {
            InitializeComponent();
            Title=Translator.PhraseFromID(16).Text;
        }
        private void OK(object sender,RoutedEventArgs e)
        {
            if(Box.SelectedIndex!=-1)
            {
                DialogResult=true;
                Close();
            }
        }
        private void Cancel(object sender,RoutedEventArgs e)
        {
            DialogResult=false;
            Close();
        }
        private void Window_KeyDown(object sender,KeyEventArgs e)
        {
            if(e.Key==Key.Return) OK(this,null);
            if(e.Key==Key.Escape) Close();
        }
    }
}
