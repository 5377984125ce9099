/*
 * Backs the channel check page. It reads the unit's channel information into the shared
 * Sys.DeviceChList on a pool thread and reports any failure in a message box.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DM2S.IO.DeviceChListIO;

namespace DM2S
{
    public class OperateCheckChVM : BindableBase
    {
        /// <summary>
        /// Taken from Sys when the view model is created and handed to DmReader on each read.
        /// </summary>
        public DeviceChList DeviceChList { get; private set; } = Sys.DeviceChList;

        public OperateCheckChVM()
        {
            // 読み込みはUIスレッド以外でリストを書き換える
            BindingOperations.EnableCollectionSynchronization(DeviceChList, new object());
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

        /// <summary>
        /// Asks before reading. Yes is the default button, and only a No answer skips the read.
        /// </summary>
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
        private async void ReadFromDM2(object parameter)
        {
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            // A new reader is created for each read and bound to the shared list. Its StatusInfo
            // event names the channel being read.
            var rw = new DmReader(DeviceChList);
            rw.StatusInfo += DmReader_StatusInfo;

            // The read runs on a pool thread, which is why the constructor registered the list for
            // collection synchronization.
            var result = await System.Threading.Tasks.Task.Run(() => rw.Read());

            // An empty result means success; otherwise the reader's text is shown after a fixed
            // lead line.
            if (result != "")
            {
                // 通信エラー
                result = "設定の読み込みに失敗しました。\r\n" + result;
                var msgBox = new MsgBoxEx(Sys.MainWindow, result, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
            }
            // Reset only after the modal error box closes, so the page stays disabled while the
            // message is shown.
            StatusText = "";
            IsRunning = false;
        }
        #endregion

        /// <summary>
        /// Maps ch0 to ch3 onto the labels CH1 to CH4. Any other name leaves the status text
        /// unchanged.
        /// </summary>
        private void DmReader_StatusInfo(object sender, string name)
        {
            switch (name)
            {
                case "ch0": StatusText = "「CH1」の情報を読み込んでいます・・・"; break;
                case "ch1": StatusText = "「CH2」の情報を読み込んでいます・・・"; break;
                case "ch2": StatusText = "「CH3」の情報を読み込んでいます・・・"; break;
                case "ch3": StatusText = "「CH4」の情報を読み込んでいます・・・"; break;
            }
        }
    }
}
