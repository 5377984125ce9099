/*
 * Code-behind for the interval dialog: OK sets DialogResult to true and closes, so ShowDialog
 * returns true to the caller.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// EditDataIntervalV.xaml の相互作用ロジック
    /// </summary>
    public partial class EditDataIntervalV : Window
    {
        public EditDataIntervalV()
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
