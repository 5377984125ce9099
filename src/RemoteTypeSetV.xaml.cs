/*
 * Code-behind for the setting-change remote page; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// RemoteTypeSetV.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteTypeSetV : UserControl
    {
        public RemoteTypeSetV()
        {
            InitializeComponent();
        }
    }
}
