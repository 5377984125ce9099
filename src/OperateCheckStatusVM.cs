/*
 * Backs the device status page. It reads the unit's status into the shared Sys.DeviceStatus object
 * on a pool thread and reports any failure in a message box. Status is the same instance the
 * reader fills, so the view sees new values through that object rather than through a new
 * assignment. IsRunning is kept in Sys and shared with the log page.
 */
using System.Windows;
using System.Windows.Input;
using DM2S.IO.DeviceStatusIO;

namespace DM2S
{
    public class OperateCheckStatusVM : BindableBase
    {
        public DeviceStatus Status { get; private set; } = Sys.DeviceStatus;

        public OperateCheckStatusVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);
            ReadFromDM2Command = CreateCommand(ReadFromDM2);
        }

        public bool IsRunning
        {
            get => Sys.IsRunning;
            set
            {
                if (Sys.IsRunning == value) return;
                Sys.IsRunning = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsEnabled));
            }
        }
        public bool IsEnabled => !IsRunning;

        private string statusText;
        public string StatusText
        {
            get => statusText;
            set
            {
                if (statusText == value) return;
                statusText = value;
                OnPropertyChanged();
            }
        }

        public void Open()
        {
            var msgBox = new MsgBoxEx(Sys.MainWindow, "DM-2から最新の情報を読み込みますか？", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
            msgBox.ShowDialog();
            if (msgBox.Result == MessageBoxResult.No) return;
            ReadFromDM2(null);
        }

        #region ToPrev

        public ICommand BackToPrevCommand { get; private set; }
        private void BackToPrev(object parameter) => Sys.PageManager.BackToPrev();
        #endregion

        #region DM-2 から読み込み

        public ICommand ReadFromDM2Command { get; private set; }
        /// <summary>
        /// IsRunning is set first so the controls are disabled during the read. Read runs inside
        /// Task.Run and returns an empty string on success; otherwise its text is shown under a
        /// read-failure header.
        /// </summary>
        private async void ReadFromDM2(object parameter)
        {
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            var rw = new DmReader(Status);
            rw.StatusInfo += DmReader_StatusInfo;

            var result = await System.Threading.Tasks.Task.Run(() => rw.Read());

            if (result != "")
            {
                // 通信エラー
                result = "設定の読み込みに失敗しました。\r\n" + result;
                var msgBox = new MsgBoxEx(Sys.MainWindow, result, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
                IsRunning = false;
                return;
            }
            IsRunning = false;
        }
        #endregion

        /// <summary>
        /// The name argument is not used: the status line always shows the same fixed message
        /// whenever the reader signals progress.
        /// </summary>
        private void DmReader_StatusInfo(object sender, string name)
        {
            StatusText = "「ステータス情報」を読み込んでいます・・・";
        }
    }
}
