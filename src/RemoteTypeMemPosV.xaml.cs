/*
 * Code-behind for the memory-position remote page; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// RemoteTypeMemPosV.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteTypeMemPosV : UserControl
    {
        public RemoteTypeMemPosV()
        {
            InitializeComponent();
        }
    }
}
