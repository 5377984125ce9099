/*
 * Code-behind for the device list view; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    public partial class RemoteDeviceListV : UserControl
    {
        public RemoteDeviceListV()
        {
            InitializeComponent();
        }
    }
}
