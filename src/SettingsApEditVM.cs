/*
 * Edits access point settings held in the shared Sys.SettingsAp model. Property setters write
 * straight into the model, raise the app-wide Sys.IsModified flag and, for the three text fields,
 * check UTF-8 byte length; any error disables both write commands through HasErrors. An opening
 * page calls CreateNew, ReadFromFile or ReadFromDM2 to fill the model, and each path calls Refresh
 * so checks and bindings match the new content. DM-2 reads and writes run on a worker task while
 * IsRunning is set, with reader and writer events turned into StatusText. A successful load or
 * save clears the modified flag, and Back asks before leaving with changes.
 */
using Microsoft.Win32;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    public class SettingsApEditVM : BindableBase
    {
        // Ref.
        private readonly SettingsAp model;

        // ステータス文字列
        private string statusText;

        // コンストラクタ
        public SettingsApEditVM()
        {
            // モデルの参照を取得
            model = Sys.SettingsAp;

            // コマンド作成（入力エラーがある間は書き込み不可）
            BackToPrevCommand = CreateCommand(BackToPrev);
            // CanExecute is tied to HasErrors, so an over-long ApName, User or Pass blocks both
            // saving to the DM-2 and saving to a file.
            WriteToDM2Command = CreateCommand(WriteToDM2, p => !HasErrors);
            WriteToFileCommand = CreateCommand(WriteToFile, p => !HasErrors);
        }

        // 選択肢
        public PDPTypeDictionary PDPTypeSource { get; } = new PDPTypeDictionary();
        public ApAuthTypeDictionary AuthTypeSource { get; } = new ApAuthTypeDictionary();

        // アクセスポイント名
        public string ApName
        {
            get { return model.ApName; }
            set
            {
                // An equal value returns early, so retyping the same text neither marks the
                // settings modified nor re-runs the check.
                if (model.ApName == value)
                    return;
                model.ApName = value;
                IsModified = true;
                OnPropertyChanged();
                // The check runs after the model has taken the value, so an over-long name is
                // still stored and shown, only flagged as an error.
                CheckByteCount(nameof(ApName), value, SettingsAp.ApNameMaxByte);
            }
        }

        // PDPタイプ
        public PDPType PDPType
        {
            get { return model.PDPType; }
            set
            {
                if (model.PDPType == value)
                    return;
                model.PDPType = value;
                IsModified = true;
                OnPropertyChanged();
            }
        }

        // 認証方式
        public ApAuthType AuthType
        {
            get { return model.AuthType; }
            set
            {
                if (model.AuthType == value)
                    return;
                model.AuthType = value;
                IsModified = true;
                OnPropertyChanged();
            }
        }

        // ユーザー名
        public string User
        {
            get { return model.User; }
            set
            {
                if (model.User == value)
                    return;
                model.User = value;
                IsModified = true;
                OnPropertyChanged();
                CheckByteCount(nameof(User), value, SettingsAp.UserMaxByte);
            }
        }

        // パスワード
        public string Pass
        {
            get { return model.Pass; }
            set
            {
                if (model.Pass == value)
                    return;
                model.Pass = value;
                IsModified = true;
                OnPropertyChanged();
                CheckByteCount(nameof(Pass), value, SettingsAp.PassMaxByte);
            }
        }

        // 文字数(バイト数)チェック
        private void CheckByteCount(string propertyName, string text, int max)
        {
            // A non-empty result is the error message; counting is in UTF-8 bytes, so a single
            // character such as "あ" counts as 3 bytes toward max.
            string err = TextChecker.CheckByteCount(text, max, Encoding.UTF8);
            if (err != "")
                SetError(propertyName, err);
            else
                ClearError(propertyName);
        }

        // モデルを読み直した後、チェックをやり直して全項目の表示を更新する
        private void Refresh()
        {
            // Loading fills the model without going through the setters, so the byte checks are
            // re-run here; otherwise errors from the old content would remain or new ones would go
            // unflagged.
            CheckByteCount(nameof(ApName), ApName, SettingsAp.ApNameMaxByte);
            CheckByteCount(nameof(User), User, SettingsAp.UserMaxByte);
            CheckByteCount(nameof(Pass), Pass, SettingsAp.PassMaxByte);
            // An empty property name tells WPF bindings that every property changed, redrawing all
            // fields at once.
            OnPropertyChanged(string.Empty);
        }

        // 変更フラグ
        public bool IsModified
        {
            get
            {
                // The flag lives in Sys, so it is shared with any other code that reads or sets
                // Sys.IsModified.
                return Sys.IsModified;
            }
            set
            {
                if (Sys.IsModified == value)
                    return;

                Sys.IsModified = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ModifiedText));
            }
        }
        public string ModifiedText => IsModified ? "（＊）" : "";

        // 実行中フラグ
        public bool IsRunning
        {
            get
            {
                // Also stored in Sys; IsEnabled is its inverse and is notified together with it.
                return Sys.IsRunning;
            }
            set
            {
                if (Sys.IsRunning == value)
                    return;

                Sys.IsRunning = value;
                OnPropertyChanged();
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
        private void BackToPrev(object parameter)
        {
            // 変更されている場合は警告画面を表示
            if (IsModified)
            {
                // No is the default button, so confirming with Enter keeps the user on this page.
                var dlg1 = new MsgBoxEx(Sys.MainWindow, "" +
                    "設定内容が変更されています。\r\n" +
                    "このまま前画面に戻ると変更内容は破棄されます。\r\n" +
                    "前画面に戻ってもよろしいですか？",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                dlg1.ShowDialog();
                // Only a No result stays on the page; once the user agrees, the shared flag is
                // cleared so the edits no longer count as pending.
                if (dlg1.Result == MessageBoxResult.No)
                    return;
                IsModified = false;
            }
            // 前画面に戻る
            Sys.PageManager.BackToPrev();
        }

        /***** 新規作成 *****/
        public void CreateNew()
        {
            // 設定値を初期化
            model.Init();
            // Rechecks the fields against the freshly initialised values and redraws them before
            // the flag is cleared.
            Refresh();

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
            // Only an explicit false from the dialog stops here.
            if (dlg1.ShowDialog() == false)
                return;

            // ファイル読み込み
            var fileReader = new IO.SettingsApIO.FileReader(model, dlg1.FileName);
            string error = fileReader.Read();
            // Refresh runs before the error check, so whatever the reader left in the model is
            // displayed even when reading failed.
            Refresh();
            if (error != "")
            {
                // エラー表示
                error = "ファイルの読み込みに失敗しました。\r\n" + error;
                var dlg2 = new MsgBoxEx(Sys.MainWindow, error, MessageBoxButton.OK, MessageBoxImage.Error);
                dlg2.ShowDialog();
                // After a failed read the modified flag is left as it was.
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
            // This message shows until the reader's first StatusInfo event replaces it.
            StatusText = "DM-2 へアクセスしています・・・";

            var dm2reader = new IO.SettingsApIO.DmReader(model);
            // Subscribed before Read starts, so status reports raised during the read reach the
            // handler.
            dm2reader.StatusInfo += DmReader_StatusInfo;
            // Read runs on a worker task; after the await the following lines run on the calling
            // thread, so the page stays responsive while the device is accessed.
            string error = await Task.Run(() => dm2reader.Read());
            IsRunning = false;
            // As with file reading, the display is refreshed before the error is checked.
            Refresh();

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
        private void DmReader_StatusInfo(object sender, string name)
        {
            // Only the "Ap" section name changes the text; any other name is ignored.
            if (name == "Ap")
                StatusText = "「アクセスポイント」設定を読み込んでいます・・・";
        }

        /***** ファイルに書き込む *****/
        public ICommand WriteToFileCommand { get; }
        private void WriteToFile(object parameter)
        {
            // ダイアログを開く
            var dlg1 = new SaveFileDialog()
            {
                FileName = DateTime.Now.ToString("yy年MM月dd日") + "-DM2アクセスポイント設定",
                DefaultExt = "xml",
                Filter = "XML Document (.xml)|*.xml"
            };
            if (dlg1.ShowDialog() == false)
                return;

            // ファイル書き込み
            var fileWriter = new IO.SettingsApIO.FileWriter(model, dlg1.FileName);
            string error = fileWriter.Write();
            // On failure the modified flag stays set, since nothing was saved.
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
        private async void WriteToDM2(object parameter)
        {
            // 警告画面を表示
            var dlg1 = new MsgBoxEx(Sys.MainWindow, "" +
                "現在の設定内容をDM-2本体へ送信します。\r\n" +
                "よろしいですか？",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            // No is the default; only a No result cancels, and any other result goes on to send.
            dlg1.ShowDialog();
            if (dlg1.Result == MessageBoxResult.No)
                return;

            // DM-2にデータを送信する（最後に内蔵通信モジュールを初期化する）
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            var dm2writer = new IO.SettingsApIO.DmWriter(model);
            // Both handlers are attached before Write starts, so every status and progress report
            // during the send updates StatusText.
            dm2writer.StatusInfo += DmWriter_StatusInfo;
            dm2writer.Progress += DmWriter_Progress;
            string error = await Task.Run(() => dm2writer.Write());
            // Cleared whether or not the write succeeded, so the page is re-enabled before any
            // error dialog appears.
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
            // Offered only after a successful send; WriteToFile then shows its own save dialog and
            // handles its own errors.
            dlg3.ShowDialog();
            if (dlg3.Result == MessageBoxResult.No)
                return;

            WriteToFile(null);
        }
        private void DmWriter_StatusInfo(object sender, string name)
        {
            if (name == "Ap")
                StatusText = "「アクセスポイント」設定を書き込んでいます・・・";
        }
        private void DmWriter_Progress(object sender, string status, int sec)
        {
            StringBuilder sb = new StringBuilder();

            // A status other than POWON, CMD or POWOFF leaves only the elapsed-time part; for
            // example "CMD" with 12 gives "内蔵通信モジュールにアクセスしています・・・（経過秒数 12 秒）".
            if (status == "POWON")
                sb.Append("内蔵通信モジュールを起動しています・・・");
            else if (status == "CMD")
                sb.Append("内蔵通信モジュールにアクセスしています・・・");
            else if (status == "POWOFF")
                sb.Append("内蔵通信モジュールを終了しています・・・");

            sb.Append(String.Format("（経過秒数 {0} 秒）", sec));

            StatusText = sb.ToString();
        }
    }
}
