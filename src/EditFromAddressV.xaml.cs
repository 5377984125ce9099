/*
 * Code-behind for the sender address dialog. The window's TextBox style sends focus and
 * first-click events here, so entering the box selects all of its text. The OK handler closes the
 * dialog as accepted. Checks are done in the bound view model, and the XAML disables OK while that
 * model reports errors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// EditFromAddressV.xaml の相互作用ロジック
    /// </summary>
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressV']/*" />
    public partial class EditFromAddressV : Window
    {
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressV']/Function[@name='Constructor']/*" />
        public EditFromAddressV()
        {
            InitializeComponent();
        }

		#region マウスカーソル制御

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressV']/Function[@name='TextBox_PreviewMouseLeftButtonDown']/*" />
        private void TextBox_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The handler is attached only through the window's TextBox style, so the sender is
            // always a TextBox.
            TextBox textBox = sender as TextBox;
            if (textBox.IsFocused == false)
            {
                // The first click on an unfocused box is marked handled so it doesn't place the
                // caret and undo the SelectAll from TextBox_GotFocus; later clicks pass through
                // normally.
                e.Handled = true;
                textBox.Focus();
            }
        }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressV']/Function[@name='TextBox_GotFocus']/*" />
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

		#endregion

		#region ボタンイベント

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressV']/Function[@name='ButtonOk_Click']/*" />
        private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

		#endregion

	}
}
