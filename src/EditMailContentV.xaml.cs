/*
 * Code-behind for the dialog that edits a mail subject and body. Its text boxes select all their
 * text on the first click or on focus, and the OK button closes the dialog with a true result.
 */
namespace DM2S
{
    /// <summary>
    /// EditMailContentV.xaml の相互作用ロジック
    /// </summary>
    public partial class EditMailContentV
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public EditMailContentV()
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
            // Marks the click handled so it cannot place the caret and undo the selection; Focus
            // then raises GotFocus, which selects all the text.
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
            // Setting DialogResult makes ShowDialog return true, which is the only result the
            // callers accept as OK.
            this.DialogResult = true;
            this.Close();
        }

    }
}
