/*
 * Backs the remote page that sends setting changes chosen from a list of setting items. The list
 * exists from construction but is rebuilt from Sys.SettingsBasic only when CreateList is called.
 * DetailText and CommandText join only the items whose IsUse is set, in list order. Next navigates
 * to the shared mail-send page and then opens it with RemoteType.Set and both strings.
 */
using System.Linq;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// 遠隔制御「設定変更」ページのビューモデル
    /// </summary>
    public class RemoteTypeSetVM : BindableBase
    {
        private SettingItemList settingItemList = new SettingItemList();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RemoteTypeSetVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);
            NextCommand = CreateCommand(Next);
        }

        /// <summary>
        /// 基本設定から作った設定項目リスト
        /// </summary>
        public SettingItemList SettingItemList
        {
            get { return settingItemList; }
            private set
            {
                settingItemList = value;
                // The whole list is swapped, so this notice lets bound views rebind to the new
                // instance.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// チェックした項目の説明
        /// </summary>
        public string DetailText
        {
            // Joins the checked items' texts with no separator; when no item is checked, the
            // result is an empty string.
            get { return string.Concat(SettingItemList.Where(item => item.IsUse).Select(item => item.DetailText)); }
        }

        /// <summary>
        /// チェックした項目のコマンド列
        /// </summary>
        public string CommandText
        {
            // Adds CRLF after each checked item's command: checked commands "A" and "B" give
            // "A\r\nB\r\n".
            get { return string.Concat(SettingItemList.Where(item => item.IsUse).Select(item => item.CommandText + "\r\n")); }
        }

        /// <summary>
        /// 基本設定から設定項目リストを作る
        /// </summary>
        public void CreateList()
        {
            // Must be called for the list to reflect the current basic settings; the new list
            // replaces the old one, and its IsUse choices go with it.
            SettingItemList = new IO.SettingItemListIO.Creator(Sys.SettingsBasic).Create();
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
            (Sys.PageBuf.RemoteMailSend.DataContext as RemoteMailSendVM).Open(RemoteType.Set, DetailText, CommandText);
        }
    }
}
