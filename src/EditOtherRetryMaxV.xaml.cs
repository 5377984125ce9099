/*
 * Code-behind for a dialog whose only logic is an OK button that sets a true dialog result and
 * closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// EditOtherRetryMaxV.xaml の相互作用ロジック
    /// </summary>
    public partial class EditOtherRetryMaxV : Window
    {
        public EditOtherRetryMaxV()
        {
            InitializeComponent();
        }

        private void ButtonOk_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = true;
            this.Close();
        }
    }
}
