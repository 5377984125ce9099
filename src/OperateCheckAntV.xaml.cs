/*
 * Code-behind for the antenna check page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// OperateCheckAntV.xaml の相互作用ロジック
    /// </summary>
    public partial class OperateCheckAntV : UserControl
    {
        public OperateCheckAntV()
        {
            InitializeComponent();
        }
    }
}
