/*
 * Code-behind for a dialog where pressing OK sets a true dialog result and closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// EditRemoteIntervalV.xaml の相互作用ロジック
    /// </summary>
    public partial class EditRemoteIntervalV : Window
    {
        public EditRemoteIntervalV()
        {
            InitializeComponent();
        }

        private void ButtonOk_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = true;
            Close();
        }
    }
}
