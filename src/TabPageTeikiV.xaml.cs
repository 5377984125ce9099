/*
 * Code-behind for the TabPageTeikiV user control; it only loads the XAML.
 */
namespace DM2S
{
    /// <summary>
    /// TabPageTeikiV.xaml の相互作用ロジック
    /// </summary>
    public partial class TabPageTeikiV
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public TabPageTeikiV()
        {
            InitializeComponent();
        }
    }
}
