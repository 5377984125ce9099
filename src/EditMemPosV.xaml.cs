/*
 * Code-behind for the memory position dialog, whose rows are generated per device channel by an
 * item template. Every TextBox, including the two per row, gets select-all-on-entry from the
 * window style. OK closes the dialog as accepted, and it is disabled while the aggregated
 * HasErrors is true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DM2S
{
    /// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosV']/*" />
    public partial class EditMemPosV : Window
    {
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosV']/Function[@name='Constructor']/*" />
        public EditMemPosV()
        {
            InitializeComponent();
        }

        #region マウスカーソル制御

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosV']/Function[@name='TextBox_PreviewMouseLeftButtonDown']/*" />
        private void TextBox_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The handler is wired only through the TextBox style, so the sender is always one of
            // the row text boxes.
            TextBox textBox = sender as TextBox;
            if (textBox.IsFocused == false)
            {
                // The first click only focuses the box, so the selection made in TextBox_GotFocus
                // is not replaced by a caret.
                e.Handled = true;
                textBox.Focus();
            }
        }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosV']/Function[@name='TextBox_GotFocus']/*" />
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        #endregion

        #region ボタンイベント

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditMemPosV']/Function[@name='ButtonOk_Click']/*" />
        private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

		#endregion
		    }
}
