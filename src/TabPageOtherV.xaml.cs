/*
 * Code-behind for the TabPageOtherV user control, whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// TabPageOtherV.xaml の相互作用ロジック
    /// </summary>
    public partial class TabPageOtherV
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public TabPageOtherV()
        {
            InitializeComponent();
        }
    }
}
