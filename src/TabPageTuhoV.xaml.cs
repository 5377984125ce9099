/*
 * Code-behind for the TabPageTuhoV user control; it only loads the XAML.
 */
namespace DM2S
{
    /// <summary>
    /// TabPageTuhoV.xaml の相互作用ロジック
    /// </summary>
    public partial class TabPageTuhoV
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public TabPageTuhoV()
        {
            InitializeComponent();
        }
    }
}
