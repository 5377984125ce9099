/*
 * Code-behind for a user control whose constructor only builds its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// SettingsBasicViewerV.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsBasicViewerV : UserControl
    {
        public SettingsBasicViewerV()
        {
            InitializeComponent();
        }
    }
}
