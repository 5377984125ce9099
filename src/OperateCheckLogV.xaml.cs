/*
 * Code-behind for an empty view, which only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// OperateCheckLogV.xaml の相互作用ロジック
    /// </summary>
    public partial class OperateCheckLogV : UserControl
    {
        public OperateCheckLogV()
        {
            InitializeComponent();
        }
    }
}
