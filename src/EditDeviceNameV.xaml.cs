/*
 * Code-behind for the device-name dialog: a click on an unfocused text box only focuses it, and
 * focusing selects all of its text, so one click selects the whole name.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// EditDeviceNameV.xaml の相互作用ロジック
    /// </summary>
    public partial class EditDeviceNameV : Window
    {
        public EditDeviceNameV()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            var textBox = sender as TextBox;
            if ( textBox.IsFocused )
            {
                return;
            }

            // Marking the click handled stops it from placing the caret, which would undo the
            // SelectAll done in GotFocus.
            e.Handled = true;

            textBox.Focus();
        }

        private void TextBox_GotFocus( object sender, RoutedEventArgs e )
        {
            (sender as TextBox).SelectAll();
        }

        private void ButtonOk_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = true;
            this.Close();
        }
    }
}
