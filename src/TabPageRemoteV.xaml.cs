/*
 * Code-behind for the TabPageRemoteV user control, whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// TabPageRemoteV.xaml の相互作用ロジック
    /// </summary>
    public partial class TabPageRemoteV
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public TabPageRemoteV()
        {
            InitializeComponent();
        }
    }
}
