/*
 * Modal text prompt that accepts input only when it is at least MinLength characters long and the
 * regex matches it with spaces removed. The same regex filters each typed fragment before it
 * reaches the box. Return runs the OK check, Escape closes, and Result reads the box text.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace WelsaLia
{
    public sealed partial class InputBox:Window
    {
        public string Result { get { return TxtBox.Text; } }
        private readonly Regex reg;
        private readonly int MinLength;
        public InputBox(string txt,string value,string title,int minLength,int maxLength,Regex regex)
        {
            InitializeComponent();
            Title=title;
            TxtBox.Text=value;
            TxtBox.MaxLength=maxLength;
            TxtBlock.Text=txt;
            MinLength=minLength;
            reg=regex;
        }
        private void OK(object sender,RoutedEventArgs e)
        {
            // Spaces are removed only for the regex test; the length check and Result keep them,
            // e.g. "a b" has length 3 but is matched as "ab".
            if((TxtBox.Text.Length>=MinLength)&&reg.IsMatch(TxtBox.Text.Replace(" ","")))
            {
                DialogResult=true;
                Close();
            }
            else MessageBox.Show("Правильно введіть данні!","Попередження",MessageBoxButton.OK,MessageBoxImage.Exclamation);
        }
        private void Cancel(object sender,RoutedEventArgs e)
        {
            DialogResult=false;
            Close();
        }
        /// <summary>
        /// Marking the event handled drops any typed fragment the regex rejects.
        /// </summary>
        private void TxtBox_PreviewTextInput(object sender,TextCompositionEventArgs e) { e.Handled=!reg.IsMatch(e.Text); }
        private void Window_KeyDown(object sender,KeyEventArgs e)
        {
            // Sender and event args are unused by OK, so this window and null are passed.
            if(e.Key==Key.Return) OK(this,null);
            // Closing without setting DialogResult makes ShowDialog return false, the same as
            // Cancel.
            if(e.Key==Key.Escape) Close();
        }
    }
}
