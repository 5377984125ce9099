/*
 * Code-behind for the mail send view; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    public partial class RemoteMailSendV : UserControl
    {
        public RemoteMailSendV()
        {
            InitializeComponent();
        }
    }
}
