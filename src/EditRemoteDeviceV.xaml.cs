/*
 * Code-behind for the remote device dialog. Its four text boxes select all their text when
 * entered, and OK closes the dialog as accepted. In edit mode the mail address box is read-only
 * through a binding to the view model, but it still takes focus and selection here. OK is disabled
 * by the XAML while the view model has errors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// EditRemoteDeviceV.xaml の相互作用ロジック
    /// </summary>
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceV']/*" />
    public partial class EditRemoteDeviceV : Window
    {
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceV']/Function[@name='Constructor']/*" />
        public EditRemoteDeviceV()
        {
            InitializeComponent();
        }

        #region マウスカーソル制御

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceV']/Function[@name='TextBox_PreviewMouseLeftButtonDown']/*" />
        private void TextBox_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The sender is always a TextBox, because the handler is attached only through the
            // window's TextBox style.
            TextBox textBox = sender as TextBox;
            if (textBox.IsFocused == false)
            {
                // Marking the first click handled keeps the caret from replacing the whole-text
                // selection made on focus; a box that is already focused takes clicks normally.
                e.Handled = true;
                textBox.Focus();
            }
        }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceV']/Function[@name='TextBox_GotFocus']/*" />
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        #endregion

        #region ボタンイベント

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceV']/Function[@name='ButtonOk_Click']/*" />
        private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

		#endregion

	}
}
