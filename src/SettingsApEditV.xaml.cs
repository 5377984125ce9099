/*
 * Code-behind for the access point edit page; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// SettingsApEditV.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsApEditV : UserControl
    {
        public SettingsApEditV()
        {
            InitializeComponent();
        }
    }
}
