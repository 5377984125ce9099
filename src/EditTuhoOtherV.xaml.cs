/*
 * Dialog whose text boxes select all their content on the first click; its OK button closes it
 * with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DM2S
{
    public partial class EditTuhoOtherV : Window
    {
        public EditTuhoOtherV()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb.IsFocused)
                return;
            // Marking the click handled stops it from placing the caret, which would undo the
            // SelectAll done in GotFocus. Later clicks on an already focused box act normally.
            e.Handled = true;
            tb.Focus();
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            tb.SelectAll();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
