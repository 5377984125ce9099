/*
 * Code-behind for the receive-interval remote page; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// RemoteTypeIntervalV.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteTypeIntervalV : UserControl
    {
        public RemoteTypeIntervalV()
        {
            InitializeComponent();
        }
    }
}
