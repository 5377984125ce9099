/*
 * Code-behind for the mail server account dialog. Text boxes select all their text on entry. The
 * keyed AuthTextBoxStyle repeats the same event setters because a keyed style replaces the
 * implicit one, and it also disables the user and password boxes while IsUseAuth is false. OK
 * closes the dialog as accepted.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// EditRemoteMailAccountV.xaml の相互作用ロジック
    /// </summary>
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountV']/*" />
    public partial class EditRemoteMailAccountV : Window
    {
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountV']/Function[@name='Constructor']/*" />
        public EditRemoteMailAccountV()
        {
            InitializeComponent();
        }

        #region マウスカーソル制御

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountV']/Function[@name='TextBox_PreviewMouseLeftButtonDown']/*" />
        private void TextBox_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Both TextBox styles attach this handler, so the sender is always a TextBox.
            TextBox textBox = sender as TextBox;
            if (textBox.IsFocused == false)
            {
                // The first click on an unfocused box is consumed so the caret doesn't replace the
                // selection made by TextBox_GotFocus.
                e.Handled = true;
                textBox.Focus();
            }
        }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountV']/Function[@name='TextBox_GotFocus']/*" />
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        #endregion

        #region ボタンイベント

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountV']/Function[@name='ButtonOk_Click']/*" />
        private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

		#endregion

	}
}
