/*
 * Backs the remote command history page. It exposes the shared Sys.RemoteItemList and turns the
 * selected item into one block of text: a heading with the command type, the item's own detail
 * text, the target device's serial number, name and mail address, and then the raw command list.
 * Selecting an item raises ContentText so the view rebuilds it.
 */
using System.Text;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// RemoteHistoryVのViewModelです
    /// </summary>
    public class RemoteHistoryVM : BindableBase
    {
        public RemoteItemList RemoteItemList => Sys.RemoteItemList;

        private RemoteItem selectedItem = null;
        public RemoteItem SelectedItem
        {
            get => selectedItem;
            set
            {
                if (selectedItem == value) return;
                selectedItem = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ContentText));
            }
        }

        public string ContentText
        {
            get
            {
                RemoteItem item = SelectedItem;
                if (item == null) return "";

                var sb = new StringBuilder();

                sb.AppendFormat("－－－遠隔制御 【 {0} 】－－－", item.RemoteType.GetText());
                sb.AppendLine();
                sb.AppendLine();

                // DetailText and CommandList are appended with no added newline, so the breaks
                // around those sections come from the texts themselves.
                sb.Append(item.DetailText);

                // 送信先機器
                sb.AppendLine("－－－送信先機器－－－");
                sb.AppendLine();
                sb.AppendLine("◆ 製造番号");
                sb.AppendLine(item.Device.SerialNum);
                sb.AppendLine();
                sb.AppendLine("◆ 端末識別名");
                sb.AppendLine(item.Device.DeviceName);
                sb.AppendLine();
                sb.AppendLine("◆ 宛先メールアドレス");
                sb.AppendLine(item.Device.MailAddress);
                sb.AppendLine();

                // コマンド（デバッグ用）
                sb.AppendLine("－－－送信コマンド（デバッグ用）－－－");
                sb.AppendLine();
                sb.Append(item.CommandList);

                return sb.ToString();
            }
        }

        public RemoteHistoryVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);

            // リスト内にレコードが存在する場合は先頭の要素を選択済みにする
            if (RemoteItemList.Count > 0)
            {
                // Index 0 of the list itself is selected, in whatever order the list holds its
                // items.
                SelectedItem = RemoteItemList[0];
            }
        }

        #region ToPrev

        public ICommand BackToPrevCommand { get; private set; }
        private void BackToPrev(object parameter) => Sys.PageManager.BackToPrev();
        #endregion
    }
}
