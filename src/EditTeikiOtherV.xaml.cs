/*
 * Dialog whose OK button sets DialogResult to true and closes it, so ShowDialog returns true.
 */
using System.Windows;

namespace DM2S
{
    public partial class EditTeikiOtherV : Window
    {
        public EditTeikiOtherV()
        {
            InitializeComponent();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
