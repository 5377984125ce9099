/*
 * Backs the remote page that changes memory positions A and B for each channel in its own
 * DeviceChList. The edit command opens a modal dialog on that list and, on OK, replaces entries
 * with new DeviceCh objects built from the dialog's rows. DetailText and CommandText walk the list
 * in enumeration order. Next passes both strings to the shared mail-send page after navigating to
 * it.
 */
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// 遠隔制御「データ位置変更」ページのビューモデル
    /// </summary>
    public class RemoteTypeMemPosVM : BindableBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RemoteTypeMemPosVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);
            EditMemPosCommand = CreateCommand(EditMemPos);
            NextCommand = CreateCommand(Next);
        }

        /// <summary>
        /// 送信するチャンネルごとのデータ位置
        /// </summary>
        public DeviceChList DeviceChList { get; } = new DeviceChList();

        /// <summary>
        /// 内容の説明
        /// </summary>
        public string DetailText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Adds one two-line block per channel in list order; an empty list gives an empty
                // string.
                foreach (DeviceCh ch in DeviceChList)
                {
                    // The heading uses ch.Number, while CommandText uses ch.Index, so these are
                    // two separate values of the channel.
                    sb.AppendLine(string.Format("◆ ch{0}", ch.Number));
                    sb.AppendLine(string.Format("メモリ位置A：{0}　メモリ位置B：{1}", ch.MemPosA, ch.MemPosB));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// コマンド列
        /// </summary>
        public string CommandText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (DeviceCh ch in DeviceChList)
                {
                    // Emits two commands per channel; a channel with Index 0, MemPosA 5 and
                    // MemPosB 7 gives "Data.SetMemPos=0,A,5\r\nData.SetMemPos=0,B,7\r\n".
                    sb.Append(string.Format("Data.SetMemPos={0},A,{1}\r\n", ch.Index, ch.MemPosA));
                    sb.Append(string.Format("Data.SetMemPos={0},B,{1}\r\n", ch.Index, ch.MemPosB));
                }
                return sb.ToString();
            }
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
        /// 「編集」ボタンのコマンド
        /// </summary>
        public ICommand EditMemPosCommand { get; }
        private void EditMemPos(object parameter)
        {
            var vm = new EditMemPosVM(DeviceChList);
            var v = new EditMemPosV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            // A false or null result counts as cancel and leaves the list untouched.
            if (v.ShowDialog() != true)
            {
                return;
            }

            // Each dialog row becomes a new DeviceCh carrying its index, type and both positions;
            // which existing entry it displaces is decided by DeviceChList.Replace.
            foreach (var item in vm.DeviceChListVM)
            {
                DeviceChList.Replace(new DeviceCh(item.Index, item.ChType, item.MemPosA, item.MemPosB));
            }
        }

        /// <summary>
        /// 「次へ」ボタンのコマンド
        /// </summary>
        public ICommand NextCommand { get; }
        private void Next(object parameter)
        {
            // Navigate first, then open the page's view model with the text built from the current
            // list.
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteMailSend);
            (Sys.PageBuf.RemoteMailSend.DataContext as RemoteMailSendVM).Open(RemoteType.MemPos, DetailText, CommandText);
        }
    }
}
