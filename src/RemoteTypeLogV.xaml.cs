/*
 * Code-behind for the log remote page; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// RemoteTypeLogV.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteTypeLogV : UserControl
    {
        public RemoteTypeLogV()
        {
            InitializeComponent();
        }
    }
}
