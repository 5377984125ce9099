/*
 * Backs the remote-control page that changes the receive interval and base hour, taking both
 * starting values from Sys.SettingsBasic.Remote when constructed. The edit command opens a modal
 * dialog seeded with the current pair and takes both values back only when that dialog returns
 * true. Next navigates to the shared mail-send page held in Sys.PageBuf, then hands that page's
 * view model a readable summary and a command string, both built from the current values at the
 * moment Next runs.
 */
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// 遠隔制御「周期変更」ページのビューモデル
    /// </summary>
    public class RemoteTypeIntervalVM : BindableBase
    {
        private RemoteInterval interval;
        private int baseHour;

        /// <summary>
        /// コンストラクタ（初期値は基本設定の遠隔制御）
        /// </summary>
        public RemoteTypeIntervalVM()
        {
            // Read once here; the setters below only change this view model's own fields, so edits
            // on this page do not write back to Sys.SettingsBasic.Remote.
            Interval = Sys.SettingsBasic.Remote.Interval;
            BaseHour = Sys.SettingsBasic.Remote.BaseHour;

            BackToPrevCommand = CreateCommand(BackToPrev);
            EditRemoteIntervalCommand = CreateCommand(EditRemoteInterval);
            NextCommand = CreateCommand(Next);
        }

        /// <summary>
        /// 受信インターバル
        /// </summary>
        public RemoteInterval Interval
        {
            get { return interval; }
            set
            {
                if (interval == value) return;
                interval = value;
                OnPropertyChanged();
                // IntervalText is derived from Interval, so it needs its own change notice to
                // refresh the bound label.
                OnPropertyChanged(nameof(IntervalText));
            }
        }

        /// <summary>
        /// 受信インターバルの表示名
        /// </summary>
        public string IntervalText => Interval.GetText();

        /// <summary>
        /// 基準時刻（時）
        /// </summary>
        public int BaseHour
        {
            get { return baseHour; }
            set
            {
                if (baseHour == value) return;
                baseHour = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 内容の説明
        /// </summary>
        public string DetailText
        {
            // Rebuilt on every read rather than cached, so it always matches the current Interval
            // and BaseHour when Next passes it on.
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("◆ 受信インターバル");
                sb.AppendLine(IntervalText);
                sb.AppendLine("◆ 基準時刻");
                // For example, a BaseHour of 6 appends the line "6時".
                sb.AppendLine(string.Format("{0}時", BaseHour));
                return sb.ToString();
            }
        }

        /// <summary>
        /// コマンド列
        /// </summary>
        public string CommandText
        {
            // Each command ends with CRLF; if (int)Interval is 3 and BaseHour is 6, the result is
            // "Rmt.SetInterval=3\r\nRmt.SetBaseHour=6\r\n".
            get { return string.Format("Rmt.SetInterval={0}\r\nRmt.SetBaseHour={1}\r\n", (int)Interval, BaseHour); }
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
        public ICommand EditRemoteIntervalCommand { get; }
        private void EditRemoteInterval(object parameter)
        {
            // The dialog works on its own copies of the values, so a cancelled edit leaves this
            // page unchanged.
            var vm = new EditRemoteIntervalVM(Interval, BaseHour);
            var v = new EditRemoteIntervalV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            // A false or null result both count as cancel.
            if (result != true)
            {
                return;
            }

            // Assigned through the properties so that change notices update the bound display.
            Interval = vm.Interval;
            BaseHour = vm.BaseHour;
        }

        /// <summary>
        /// 「次へ」ボタンのコマンド
        /// </summary>
        public ICommand NextCommand { get; }
        private void Next(object parameter)
        {
            // The page is navigated to first, and only then is its view model opened with this
            // request's text.
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteMailSend);
            (Sys.PageBuf.RemoteMailSend.DataContext as RemoteMailSendVM).Open(RemoteType.Interval, DetailText, CommandText);
        }
    }
}
