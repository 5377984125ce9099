/*
 * Code-behind for the basic settings start page; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// SettingsBasicOpenV.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsBasicOpenV : UserControl
    {
        public SettingsBasicOpenV()
        {
            InitializeComponent();
        }
    }
}
