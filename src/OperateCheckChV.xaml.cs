/*
 * Code-behind for the channel check page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// OperateCheckChV.xaml の相互作用ロジック
    /// </summary>
    public partial class OperateCheckChV : UserControl
    {
        public OperateCheckChV()
        {
            InitializeComponent();
        }
    }
}
