/*
 * Dialog whose OK button sets DialogResult to true and closes it, so the caller's ShowDialog call
 * returns true.
 */
namespace DM2S
{
    /// <summary>
    /// Interaction logic for EditWindowOptionV.xaml
    /// </summary>
    public partial class EditWindowOptionV : System.Windows.Window
    {
        public EditWindowOptionV()
        {
            this.InitializeComponent();
        }

        private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
