/*
 * Code-behind for the CNum check page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// OperateCheckCNumV.xaml の相互作用ロジック
    /// </summary>
    public partial class OperateCheckCNumV : UserControl
    {
        public OperateCheckCNumV()
        {
            InitializeComponent();
        }
    }
}
