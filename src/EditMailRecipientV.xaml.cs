/*
 * Code-behind for the recipient edit dialog, whose title comes from its view model. Text boxes
 * select all their text on the first click or on focus, and OK closes the dialog with a true
 * result.
 */
namespace DM2S
{
    /// <summary>
    /// EditMailRecipientV.xaml の相互作用ロジック
    /// </summary>
    public partial class EditMailRecipientV
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public EditMailRecipientV()
        {
            InitializeComponent();
        }

        /// <summary>
        /// TextBox.PreviewMouseLeftButtonDown イベントの処理。
        /// </summary>
        private void TextBox_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var obj = sender as System.Windows.Controls.TextBox;
            // フォーカスされていなければフォーカスする
            if (obj.IsFocused) { return; }
            // Swallowing the first click keeps caret placement from replacing the select-all that
            // GotFocus performs after Focus.
            e.Handled = true;
            obj.Focus();
        }

        /// <summary>
        /// TextBox.GotFocus イベントの処理。
        /// </summary>
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var obj = sender as System.Windows.Controls.TextBox;
            obj.SelectAll();
        }

        /// <summary>
        /// OK ボタンクリック時の処理
        /// </summary>
        private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // ShowDialog returns true only through this path; closing the window any other way
            // gives a result that callers treat as cancel.
            this.DialogResult = true;
            this.Close();
        }

    }
}
