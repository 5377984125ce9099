/*
 * Code-behind for the operation-log view, which only loads its XAML layout.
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
