/*
 * Code-behind for the options view; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    public partial class OptionV : UserControl
    {
        public OptionV()
        {
            InitializeComponent();
        }
    }
}
