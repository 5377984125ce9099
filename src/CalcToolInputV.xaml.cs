/*
 * Code-behind for the input view. A click on a text box that has no focus gives it focus, and the
 * text box then selects all its text, so typing replaces the old value.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// CalcToolInputV.xaml の相互作用ロジック
    /// </summary>
    public partial class CalcToolInputV : UserControl
    {
        public CalcToolInputV()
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
            // Marking the click handled keeps the text box from placing the caret where the mouse
            // went down, which would undo the SelectAll done in TextBox_GotFocus.
            e.Handled = true;
            textBox.Focus();
        }

        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }
    }
}
