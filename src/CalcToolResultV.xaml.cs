/*
 * Code-behind for the result view; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    public partial class CalcToolResultV : UserControl
    {
        public CalcToolResultV()
        {
            InitializeComponent();
        }
    }
}
