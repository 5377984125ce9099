/*
 * Code-behind for the maintenance view. A click on an unfocused text box focuses it, and focusing
 * selects all its text.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// MenteV.xaml の相互作用ロジック
    /// </summary>
    public partial class MenteV : UserControl
    {
        public MenteV()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox.IsFocused)
            {
                return;
            }
            // Handling the click stops the caret from being placed, which would clear the
            // selection made when focus arrives.
            e.Handled = true;
            textBox.Focus();
        }

        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }
    }
}
