/*
 * Backs the log-retrieval remote page, which takes no parameters and holds no state. Back returns
 * to the previous page. Next navigates to the shared mail-send page and opens its view model with
 * RemoteType.Log and empty detail and command strings.
 */
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// 遠隔制御「ログ取得」ページのビューモデル（パラメータなし、コマンドは LOG のみ）
    /// </summary>
    public class RemoteTypeLogVM : BindableBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RemoteTypeLogVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);
            NextCommand = CreateCommand(Next);
        }

        /// <summary>
        /// 「戻る」ボタンのコマンド
        /// </summary>
        public ICommand BackToPrevCommand { get; }
        private void BackToPrev(object parameter)
        {
            Sys.PageManager.BackToPrev();
        }

        /// <summary>
        /// 「次へ」ボタンのコマンド
        /// </summary>
        public ICommand NextCommand { get; }
        private void Next(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteMailSend);
            (Sys.PageBuf.RemoteMailSend.DataContext as RemoteMailSendVM).Open(RemoteType.Log, "", "");
        }
    }
}
