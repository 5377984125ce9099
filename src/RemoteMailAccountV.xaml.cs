/*
 * Code-behind for the mail account page; its constructor only builds the components declared in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// RemoteMailAccountV.xaml の相互作用ロジック
    /// </summary>
    public partial class RemoteMailAccountV : UserControl
    {
        public RemoteMailAccountV()
        {
            InitializeComponent();
        }
    }
}
