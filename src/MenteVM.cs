/*
 * Backs the maintenance page. Each device command goes through RunDmFunc, which raises the busy
 * flag and shows a status line. It then awaits the DmFunc call on a pool thread and shows any
 * returned error text in a message box. IsRunning is stored in Sys, so the busy state set here is
 * the same flag that other pages read. EEPROM initialisation is the only command that asks for
 * confirmation first.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DM2S.IO.MenteIO;

namespace DM2S
{
    /// <summary>
    /// MenteV のビューモデル（メンテナンス）
    /// </summary>
    public class MenteVM : BindableBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MenteVM()
        {
            // Each command wraps a handler that ignores its parameter.
            BackToPrevCommand = CreateCommand(BackToPrev);
            ClearLogCommand = CreateCommand(ClearLog);
            ReadSerialNumCommand = CreateCommand(ReadSerialNum);
            WriteSerialNumCommand = CreateCommand(WriteSerialNum);
            CalibrateBattCommand = CreateCommand(CalibrateBatt);
            InitEepromCommand = CreateCommand(InitEeprom);
        }

        private string serialNum = "";

        /// <summary>
        /// シリアル番号
        /// </summary>
        public string SerialNum
        {
            get { return serialNum; }
            set
            {
                if (serialNum == value) { return; }
                serialNum = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 処理中か否か
        /// </summary>
        public bool IsRunning
        {
            get => Sys.IsRunning;
            set
            {
                if (Sys.IsRunning == value) return;
                // The flag is kept in Sys rather than in this instance; IsEnabled is derived from
                // it, so its change is raised too.
                Sys.IsRunning = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public bool IsEnabled => !IsRunning;

        private string statusText;

        /// <summary>
        /// 状態表示
        /// </summary>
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
        /// <summary>
        /// Returns to the page that was replaced before this one, or does nothing when the page
        /// history is empty.
        /// </summary>
        private void BackToPrev(object parameter) => Sys.PageManager.BackToPrev();
        #endregion

        #region DM-2 メンテナンス

        public ICommand ClearLogCommand { get; private set; }
        private void ClearLog(object parameter) => RunDmFunc("ログを削除しています・・・", f => f.ClearLog());

        public ICommand ReadSerialNumCommand { get; private set; }
        private void ReadSerialNum(object parameter) => RunDmFunc("製造番号を読み込んでいます・・・", f => f.ReadSerialNum());

        public ICommand WriteSerialNumCommand { get; private set; }
        private void WriteSerialNum(object parameter) => RunDmFunc("製造番号を書き込んでいます・・・", f => f.WriteSerialNum());

        public ICommand CalibrateBattCommand { get; private set; }
        private void CalibrateBatt(object parameter) => RunDmFunc("電池電圧を再測定しています・・・", f => f.CalibrateBatt());

        public ICommand InitEepromCommand { get; private set; }

        /// <summary>
        /// DmFunc.InitEeprom は確認なしで送るので、ここで確認する
        /// </summary>
        private void InitEeprom(object parameter)
        {
            // No is the default button, so pressing Enter without choosing does not start the
            // initialisation.
            var msgBox = new MsgBoxEx(Sys.MainWindow, "DM-2のEEPROMを初期化します。\r\nよろしいですか？", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            msgBox.ShowDialog();
            // Any answer other than Yes cancels.
            if (msgBox.Result != MessageBoxResult.Yes) return;
            RunDmFunc("EEPROMを初期化しています・・・", f => f.InitEeprom());
        }

        /// <summary>
        /// DmFunc の処理を Task.Run で実行し、失敗時はメッセージを表示する
        /// </summary>
        private async void RunDmFunc(string status, Func<DmFunc, string> func)
        {
            // Set before the await so the page is disabled while the device call runs.
            IsRunning = true;
            StatusText = status;

            // A new DmFunc is created for every command and is given this view model.
            var dm = new DmFunc(this);
            // The delegate runs on a pool thread, and the code after the await resumes on the UI
            // context, so the setters below run there.
            var result = await Task.Run(() => func(dm));

            StatusText = "";
            // The flag is cleared before any error box opens, so the page is enabled again while
            // the message shows.
            IsRunning = false;
            // An empty string means success; any other text is the error message to show.
            if (result != "")
            {
                // 通信エラー
                var msgBox = new MsgBoxEx(Sys.MainWindow, result, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
            }
        }
        #endregion
    }
}
