/*
 * Code-behind for the SettingsBasicEditV user control, whose constructor only loads its XAML.
 */
namespace DM2S
{
    /// <summary>
    /// SettingsBasicEditV.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsBasicEditV
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public SettingsBasicEditV()
        {
            InitializeComponent();
        }
    }
}
