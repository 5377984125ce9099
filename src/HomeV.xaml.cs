/*
 * Code-behind for the home page user control, which only loads its XAML.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// HomeV.xaml の相互作用ロジック
    /// </summary>
    public partial class HomeV : UserControl
    {
        public HomeV()
        {
            InitializeComponent();
        }
    }
}
