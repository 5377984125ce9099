/*
 * Backs the antenna check page. Start and stop each run the device function on a pool thread and
 * report any failure in a message box. IsChecking remembers whether the device's check was started,
 * so the start and stop buttons enable in turn. IsRunning is kept in Sys and shared with the other
 * pages.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DM2S.IO.AntCheckIO;

namespace DM2S
{
    public class OperateCheckAntVM : BindableBase
    {
        public OperateCheckAntVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);
            StartAntCheckCommand = CreateCommand(StartAntCheck);
            StopAntCheckCommand = CreateCommand(StopAntCheck);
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
                // Both button states depend on IsEnabled, so they are raised whenever the busy
                // flag changes.
                OnPropertyChanged(nameof(CanStartAntCheck));
                OnPropertyChanged(nameof(CanStopAntCheck));
            }
        }
        public bool IsEnabled => !IsRunning;

        private bool isChecking;
        /// <summary>
        /// アンテナチェック実行中か
        /// </summary>
        public bool IsChecking
        {
            get => isChecking;
            set
            {
                if (isChecking == value) return;
                isChecking = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanStartAntCheck));
                OnPropertyChanged(nameof(CanStopAntCheck));
            }
        }
        /// <summary>
        /// Example: not busy and not checking gives start true and stop false, and while busy both
        /// are false.
        /// </summary>
        public bool CanStartAntCheck => IsEnabled && !IsChecking;
        public bool CanStopAntCheck => IsEnabled && IsChecking;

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

        #region ToPrev

        public ICommand BackToPrevCommand { get; private set; }
        private void BackToPrev(object parameter) => Sys.PageManager.BackToPrev();
        #endregion

        #region アンテナチェック開始・終了

        public ICommand StartAntCheckCommand { get; private set; }
        private async void StartAntCheck(object parameter)
        {
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            // A new DmFunc is created for each start and stop.
            var func = new DmFunc();
            // Attached before Task.Run so any progress reports made during the call reach
            // DmFunc_Progress.
            func.Progress += DmFunc_Progress;
            var result = await Task.Run(() => func.StartAntCheck());

            // An empty result means success. On failure IsChecking stays false, so start remains
            // available for another try.
            if (result != "")
            {
                StatusText = "";
                result = "アンテナチェックの開始に失敗しました。\r\n" + result;
                var msgBox = new MsgBoxEx(Sys.MainWindow, result, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
            }
            else
            {
                IsChecking = true;
                StatusText = "アンテナチェック中です。";
            }
            // Cleared only after the modal error box closes, so the page stays disabled while the
            // message is shown.
            IsRunning = false;
        }

        public ICommand StopAntCheckCommand { get; private set; }
        private async void StopAntCheck(object parameter)
        {
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            var func = new DmFunc();
            func.Progress += DmFunc_Progress;
            var result = await Task.Run(() => func.StopAntCheck());

            if (result != "")
            {
                // 終了できなかったときはチェック中のまま、もう一度終了できる
                StatusText = "";
                result = "アンテナチェックの終了に失敗しました。\r\n" + result;
                var msgBox = new MsgBoxEx(Sys.MainWindow, result, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
            }
            else
            {
                // Only a successful stop sets IsChecking back to false, which enables start again.
                IsChecking = false;
                StatusText = "アンテナチェックを終了しました。";
            }
            IsRunning = false;
        }
        #endregion

        /// <summary>
        /// If DmFunc raises Progress from inside the Task.Run call, this handler runs on that pool
        /// thread and sets StatusText there.
        /// </summary>
        private void DmFunc_Progress(object sender, string status, int sec)
        {
            // Only POWON and POWOFF change the text, and any other status leaves it as it was.
            // Example: POWON with sec 5 shows the starting message with 5 elapsed seconds.
            if (status == "POWON")
                StatusText = String.Format("アンテナチェックを開始しています・・・（経過秒数 {0} 秒）", sec);
            else if (status == "POWOFF")
                StatusText = String.Format("アンテナチェックを終了しています・・・（経過秒数 {0} 秒）", sec);
        }
    }
}
