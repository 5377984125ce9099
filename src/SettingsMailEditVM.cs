/*
 * View model for the mail account settings page, editing the SMTP and POP3 parts of the shared
 * Sys.SettingsMail model. Each edit command opens a modal dialog with its own view model seeded
 * from the model and copies fields back only when the dialog returns true, then marks the settings
 * modified. Settings can be loaded from or saved to an XML file, or read from and written to the
 * DM-2 device on a background task while IsRunning and StatusText report progress. The modified
 * and running flags are stored on Sys rather than here, so they are shared with whatever else
 * reads Sys.IsModified and Sys.IsRunning.
 */
using DM2S.IO;
using Microsoft.Win32;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    public class SettingsMailEditVM : BindableBase
    {
        // Ref.
        private readonly SettingsMail model;

        // ステータス文字列
        private string statusText;

        // コンストラクタ
        public SettingsMailEditVM()
        {
            // モデルの参照を取得
            model = Sys.SettingsMail;

            // コマンド作成
            BackToPrevCommand = CreateCommand(BackToPrev);
            // None of these commands pass a canExecute delegate, so they stay enabled; disabling
            // during device access has to come from binding to IsEnabled.
            EditFromAddressCommand = CreateCommand(EditFromAddress);
            EditSmtpCommand = CreateCommand(EditSmtp);
            EditPopCommand = CreateCommand(EditPop);
            WriteToDM2Command = CreateCommand(WriteToDM2);
            WriteToFileCommand = CreateCommand(WriteToFile);
        }

        // SMTP設定
        public SettingsMailSmtp Smtp => model.Smtp;

        // POP3設定
        public SettingsMailPop Pop => model.Pop;

        // 変更フラグ
        public bool IsModified
        {
            get
            {
                return Sys.IsModified;
            }
            set
            {
                // The value lives in Sys.IsModified, so this view model only raises notifications
                // for changes made through this setter.
                if (Sys.IsModified == value)
                    return;
                {
                    Sys.IsModified = value;
                    OnPropertyChanged();
                    // ModifiedText is derived from IsModified, so it must be re-announced too, or
                    // the "（＊）" marker would stay stale.
                    OnPropertyChanged(nameof(ModifiedText));
                }
            }
        }
        public string ModifiedText => IsModified ? "（＊）" : "";

        // 実行中フラグ
        public bool IsRunning
        {
            get
            {
                return Sys.IsRunning;
            }
            set
            {
                if (Sys.IsRunning == value)
                    return;

                Sys.IsRunning = value;
                OnPropertyChanged();
                // IsEnabled is the negation of IsRunning and has no setter of its own, hence the
                // extra notification here.
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        // IsRunningが逆転している事だけ
        public bool IsEnabled => !IsRunning;

        // ステータス文字列
        public string StatusText
        {
            get
            {
                return statusText;
            }
            set
            {
                if (statusText == value)
                    return;

                statusText = value;
                OnPropertyChanged();
            }
        }

        /***** 前画面に戻る *****/
        public ICommand BackToPrevCommand { get; }
        /// <summary>
        /// Navigation is guarded only when unsaved changes exist; otherwise it goes straight back.
        /// </summary>
        private void BackToPrev(object parameter)
        {
            // 変更されている場合は警告画面を表示
            if (IsModified)
            {
                var dlg1 = new MsgBoxEx(Sys.MainWindow, "" +
                    "設定内容が変更されています。\r\n" +
                    "このまま前画面に戻ると変更内容は破棄されます。\r\n" +
                    "前画面に戻ってもよろしいですか？",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                dlg1.ShowDialog();
                // Only an explicit No cancels; any other dialog result continues as if the user
                // agreed.
                if (dlg1.Result == MessageBoxResult.No)
                    return;
                // The flag is cleared before leaving because it is stored on Sys and would
                // otherwise still read as modified on the next page.
                IsModified = false;
            }
            // 前画面に戻る
            Sys.PageManager.BackToPrev();
        }

        /***** 送信元アドレス編集へ *****/
        public ICommand EditFromAddressCommand { get; }
        /// <summary>
        /// The dialog edits a copy held by its view model, so cancelling leaves model.Smtp
        /// untouched.
        /// </summary>
        private void EditFromAddress(object parameter)
        {
            // 配信元アドレス設定画面として表示
            var vm1 = new EditFromAddressVM(model.Smtp);
            var dlg1 = new EditFromAddressV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm1
            };
            // ShowDialog returns false or null when the dialog is cancelled or closed, and true
            // only on confirmation.
            bool? result = dlg1.ShowDialog();

            // キャンセルされた場合は何もしない
            if (result != true)
                return;

            // 値を変更する
            model.Smtp.MailAddress = vm1.MailAddress;

            // 変更フラグを立てる
            IsModified = true;
        }

        /***** SMTP設定編集へ *****/
        public ICommand EditSmtpCommand { get; }
        private void EditSmtp(object parameter)
        {
            // SMTP設定編集画面として表示
            var vm1 = new EditSmtpVM(model.Smtp);
            var dlg1 = new EditSmtpV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm1
            };
            // On confirmation all six SMTP fields are copied back together, overwriting the model
            // even if the user changed none of them.
            bool? result = dlg1.ShowDialog();

            // キャンセルされた場合は何もしない
            if (result != true)
                return;

            // 値を変更する
            model.Smtp.ServerName = vm1.ServerName;
            model.Smtp.Port = vm1.Port;
            model.Smtp.IsUseAuth = vm1.IsUseAuth;
            model.Smtp.IsUsePopUser = vm1.IsUsePopUser;
            model.Smtp.User = vm1.User;
            model.Smtp.Pass = vm1.Pass;

            // 変更フラグを立てる
            IsModified = true;
        }

        /***** POP3設定編集へ *****/
        public ICommand EditPopCommand { get; }
        private void EditPop(object parameter)
        {
            // POP設定編集画面として表示
            var vm1 = new EditPopVM(model.Pop);
            var dlg1 = new EditPopV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm1
            };
            // Same pattern as the SMTP editor, copying the four POP3 fields back only on a true
            // result.
            bool? result = dlg1.ShowDialog();

            // キャンセルされた場合は何もしない
            if (result != true)
                return;

            // 値を変更する
            model.Pop.ServerName = vm1.ServerName;
            model.Pop.Port = vm1.Port;
            model.Pop.User = vm1.User;
            model.Pop.Pass = vm1.Pass;

            // 変更フラグを立てる
            IsModified = true;
        }

        /***** 新規作成 *****/
        public void CreateNew()
        {
            // 設定値を初期化
            model.Init();

            // 初期値なので変更フラグ初期化
            IsModified = false;
        }

        /***** ファイルを読み込む *****/
        public void ReadFromFile()
        {
            // ダイアログを開く
            var dlg1 = new OpenFileDialog()
            {
                DefaultExt = "xml",
                Filter = "XML Document (.xml)|*.xml"
            };
            // Cancelling the file picker returns without touching the model or the modified flag.
            if (dlg1.ShowDialog() == false)
                return;

            // ファイル読み込み
            var fileReader = new IO.SettingsMailIO.FileReader(model, dlg1.FileName);
            // Read reports success with an empty string and failure with a message, which is shown
            // after a fixed prefix; the modified flag is cleared only on success.
            string error = fileReader.Read();
            if (error != "")
            {
                // エラー表示
                error = "ファイルの読み込みに失敗しました。\r\n" + error;
                var dlg2 = new MsgBoxEx(Sys.MainWindow, error, MessageBoxButton.OK, MessageBoxImage.Error);
                dlg2.ShowDialog();
                return;
            }

            // 変更フラグ下げる
            IsModified = false;
        }

        /***** DM-2から読み込み *****/
        public async void ReadFromDM2()
        {
            // DM-2からデータを取得する
            IsRunning = true;
            // IsRunning is set before the background work starts, so bound controls are disabled
            // for the whole device access.
            StatusText = "DM-2 へアクセスしています・・・";

            var dm2reader = new IO.SettingsMailIO.DmReader(model);
            // The reader raises StatusInfo with a section name while reading; the handler below
            // turns it into a progress message.
            dm2reader.StatusInfo += DmReader_StatusInfo;
            // Task.Run keeps the device read off the UI thread; the await resumes on the UI
            // thread, so the flag reset and the error dialog run there.
            string error = await Task.Run(() => dm2reader.Read());
            IsRunning = false;

            if (error != "")
            {
                // 読み込みエラー
                error = "設定の読み込みに失敗しました。\r\n" + error;
                var dlg2 = new MsgBoxEx(Sys.MainWindow, error, MessageBoxButton.OK, MessageBoxImage.Error);
                dlg2.ShowDialog();
                return;
            }

            // 変更フラグ下げる
            IsModified = false;
        }
        /// <summary>
        /// Maps the section names "Smtp" and "Pop" to progress messages; any other name leaves
        /// StatusText unchanged.
        /// </summary>
        private void DmReader_StatusInfo(object sender,string name)
        {
            switch (name)
            {
                case "Smtp":
                    StatusText = "「SMTP」設定を読み込んでいます・・・";
                    break;
                case "Pop":
                    StatusText = "「POP」設定を読み込んでいます・・・";
                    break;
            }
        }

        /***** ファイルに書き込む *****/
        public ICommand WriteToFileCommand { get; }
        /// <summary>
        /// The suggested file name is the current date as two-digit year, month and day with
        /// Japanese unit characters, followed by a fixed suffix.
        /// </summary>
        private void WriteToFile(object parameter)
        {
            // ダイアログを開く
            var dlg1 = new SaveFileDialog()
            {
                FileName = DateTime.Now.ToString("yy年MM月dd日") + "-DM2メールアカウント設定",
                DefaultExt = "xml",
                Filter = "XML Document (.xml)|*.xml"
            };
            if (dlg1.ShowDialog() == false)
                return;

            // ファイル書き込み
            var fileWriter = new IO.SettingsMailIO.FileWriter(model, dlg1.FileName);
            // Same success convention as reading: an empty string means the file was written,
            // otherwise the message is shown and the flag stays set.
            string error = fileWriter.Write();
            if (error != "")
            {
                // エラー表示
                error = "ファイルの書き込みに失敗しました。\r\n" + error;
                var dlg2 = new MsgBoxEx(Sys.MainWindow, error, MessageBoxButton.OK, MessageBoxImage.Error);
                dlg2.ShowDialog();
                return;
            }

            // 変更フラグ下げる
            IsModified = false;
        }

        /***** DM-2に書き込む *****/
        public ICommand WriteToDM2Command { get; }
        /// <summary>
        /// Sends the current model to the device after confirmation, then offers to save the same
        /// settings to a file.
        /// </summary>
        private async void WriteToDM2(object parameter)
        {
            // 警告画面を表示
            var dlg1 = new MsgBoxEx(Sys.MainWindow, "" +
                "現在の設定内容をDM-2本体へ送信します。\r\n" +
                "よろしいですか？",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            dlg1.ShowDialog();
            // The default button is No, so the device is written only when the user actively
            // chooses Yes.
            if (dlg1.Result == MessageBoxResult.No)
                return;

            // DM-2にデータを送信する
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            var dm2writer = new IO.SettingsMailIO.DmWriter(model);
            dm2writer.StatusInfo += DmWriter_StatusInfo;
            // The write runs on a thread-pool thread while DmWriter_StatusInfo updates StatusText
            // per section.
            string error = await Task.Run(() => dm2writer.Write());
            IsRunning = false;

            if (error != "")
            {
                // 送信エラー
                error = "設定の送信に失敗しました。\r\n" + error;
                var dlg2 = new MsgBoxEx(Sys.MainWindow, error, MessageBoxButton.OK, MessageBoxImage.Error);
                dlg2.ShowDialog();
                return;
            }

            // 変更フラグ下げる
            IsModified = false;

            // ファイルに保存するか確認
            var dlg3 = new MsgBoxEx(Sys.MainWindow, "" +
                "現在の設定内容をファイルに保存しますか？\r\n",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            dlg3.ShowDialog();
            if (dlg3.Result == MessageBoxResult.No)
                return;

            // Reuses the save command's handler, which opens its own file picker; the argument is
            // ignored there.
            WriteToFile(null);
        }
        /// <summary>
        /// Mirrors DmReader_StatusInfo with writing messages; unknown section names are ignored.
        /// </summary>
        private void DmWriter_StatusInfo(object sender, string name)
        {
            switch (name)
            {
                case "Smtp":
                    StatusText = "「SMTP」設定を書き込んでいます・・・";
                    break;
                case "Pop":
                    StatusText = "「POP」設定を書き込んでいます・・・";
                    break;
            }
        }
    }
}
