/*
 * Code-behind for the mail settings edit user control; the constructor only loads its XAML markup.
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
