/*
 * Code-behind for an empty user control; the constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// SettingsMailEditV.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsMailEditV : UserControl
    {
        public SettingsMailEditV()
        {
            InitializeComponent();
        }
    }
}
