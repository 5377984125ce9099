/*
 * Code-behind for the TabPageDataV user control; it only loads the XAML.
 */
namespace DM2S
{
    /// <summary>
    /// TabPageDataV.xaml の相互作用ロジック
    /// </summary>
    public partial class TabPageDataV
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public TabPageDataV()
        {
            InitializeComponent();
        }
    }
}
