/*
 * Code-behind for the command history view; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    public partial class RemoteHistoryV : UserControl
    {
        public RemoteHistoryV()
        {
            InitializeComponent();
        }
    }
}
