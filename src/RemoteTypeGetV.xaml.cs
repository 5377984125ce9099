/*
 * Code-behind for the settings-get remote page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// RemoteTypeGetV.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteTypeGetV : UserControl
    {
        public RemoteTypeGetV()
        {
            InitializeComponent();
        }
    }
}
