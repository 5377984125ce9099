/*
 * Code-behind for the status check view; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DM2S
{
    public partial class OperateCheckStatusV : UserControl
    {
        public OperateCheckStatusV()
        {
            InitializeComponent();
        }
    }
}
