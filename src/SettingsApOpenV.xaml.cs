/*
 * Code-behind for the access point start page; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// SettingsApOpenV.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsApOpenV : UserControl
    {
        public SettingsApOpenV()
        {
            InitializeComponent();
        }
    }
}
