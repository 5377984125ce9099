/*
 * Code-behind for the dialog that edits the from and reply addresses. Both boxes select all their
 * text when entered, through the window's TextBox style. OK closes the dialog as accepted, and the
 * XAML disables it while either address has an error in the bound view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// EditRemoteMailAddressV.xaml の相互作用ロジック
    /// </summary>
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressV']/*" />
    public partial class EditRemoteMailAddressV : Window
    {
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressV']/Function[@name='Constructor']/*" />
        public EditRemoteMailAddressV()
        {
            InitializeComponent();
        }

        #region マウスカーソル制御

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressV']/Function[@name='TextBox_PreviewMouseLeftButtonDown']/*" />
        private void TextBox_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only TextBoxes get this handler through the window's style, so the sender is always
            // one of the two address boxes.
            TextBox textBox = sender as TextBox;
            if (textBox.IsFocused == false)
            {
                // An unfocused box takes the first click as focus only, so the full selection set
                // in TextBox_GotFocus survives; later clicks move the caret normally.
                e.Handled = true;
                textBox.Focus();
            }
        }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressV']/Function[@name='TextBox_GotFocus']/*" />
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        #endregion

        #region ボタンイベント

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressV']/Function[@name='ButtonOk_Click']/*" />
        private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

		#endregion

	}
}
