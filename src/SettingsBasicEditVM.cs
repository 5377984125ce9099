/*
 * Edit screen view model for the basic settings object Sys.SettingsBasic. Five tab view models
 * each wrap one section of that same object and set IsModified on this parent when an edit is
 * accepted. Settings come in from defaults (CreateNew), an XML file (ReadFromFile) or the DM-2
 * unit (ReadFromDM2), and go out through WriteToFile or WriteToDM2; each successful transfer
 * clears IsModified. Transfers to and from the device run on a background task with IsRunning set
 * for their whole length, and the StatusInfo events of the reader or writer update StatusText
 * section by section. IsModified and IsRunning are stored in static Sys members, so the other view
 * models see the same flags.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Threading.Tasks;
using DM2S.IO;
using DM2S.IO.SettingsBasicIO;
using Microsoft.Win32;
using System;

namespace DM2S
{
    /// <summary>
    /// 基本設定の編集画面クラス
    /// </summary>
    public class SettingsBasicEditVM : BindableBase
    {
        /// <summary>
        /// The same instance as Sys.SettingsBasic. Reads, writes and tab edits all work on it in
        /// place, and it is never replaced.
        /// </summary>
        private readonly SettingsBasic model;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingsBasicEditVM()
        {
            // The model is assigned before the tabs are created, but each tab view model reads its
            // own section directly from Sys.SettingsBasic.
            this.model = Sys.SettingsBasic;

            // タブアイテムバインドオブジェクト
            Teiki = new TabPageTeikiVM(this);
            // Each tab receives this instance so its edit handlers can set parent.IsModified.
            Tuho = new TabPageTuhoVM(this);
            Data = new TabPageDataVM(this);
            Remote = new TabPageRemoteVM(this);
            Other = new TabPageOtherVM(this);

            // 同期コレクション有効化
            BindingOperations.EnableCollectionSynchronization(model.Teiki.MailRecipientList, new object());
            // Each collection gets its own lock object through WPF's
            // EnableCollectionSynchronization, which lets bound lists accept changes made off the
            // UI thread, for example while reader.Read runs inside Task.Run.
            BindingOperations.EnableCollectionSynchronization(model.Tuho.MailRecipientList, new object());
            BindingOperations.EnableCollectionSynchronization(model.Data.MailRecipientList, new object());
            BindingOperations.EnableCollectionSynchronization(model.Tuho.MailContentList, new object());
            BindingOperations.EnableCollectionSynchronization(model.Data.MemMaxList, new object());

            // These commands cover going back, the device and file writes, the text list view and
            // collective setting; the read methods are public and are called directly instead.
            BackToPrevCommand = CreateCommand(BackToPrev);
            WriteToDM2Command = CreateCommand(WriteToDM2);
            WriteToFileCommand = CreateCommand(WriteToFile);
            ViewTextListCommand = CreateCommand(ViewTextList);
            RemoteTypeSetCommand = CreateCommand(RemoteTypeSet);
        }

        /// <summary>
        /// 定期通報タブページ
        /// </summary>
        public TabPageTeikiVM Teiki { get; }

        /// <summary>
        /// 警報通報タブページ
        /// </summary>
        public TabPageTuhoVM Tuho { get; }

        /// <summary>
        /// データ生成タブページ
        /// </summary>
        public TabPageDataVM Data { get; }

        /// <summary>
        /// 遠隔制御タブページ
        /// </summary>
        public TabPageRemoteVM Remote { get; }

        /// <summary>
        /// オプションタブページ
        /// </summary>
        public TabPageOtherVM Other { get; }

        /// <summary>
        /// 基本設定が変更されているか否か
        /// </summary>
        public bool IsModified
        {
            // Backed by Sys.IsModified, so the flag survives leaving this screen. The setter
            // returns early when the value is unchanged and otherwise also notifies ModifiedText,
            // which is derived from this flag.
            get { return Sys.IsModified; }
            set
            {
                if (Sys.IsModified == value)
                {
                    return;
                }
                Sys.IsModified = value;
                OnPropertyChanged(nameof(IsModified));
                OnPropertyChanged(nameof(ModifiedText));
            }
        }

        /// <summary>
        /// 変更されていれば変更マークを返す
        /// </summary>
        public string ModifiedText
        {
            get
            {
                // Returns the full-width mark "（＊）" when there are unsaved changes and an empty
                // string otherwise, so a bound title shows the mark only while edits are pending.
                if (IsModified)
                {
                    return "（＊）";
                }
                return "";
            }
        }

        /// <summary>
        /// DM-2と通信中|色々処理中であれば真
        /// </summary>
        public bool IsRunning
        {
            // Backed by Sys.IsRunning. A change also notifies IsEnabled, because IsEnabled is its
            // negation and would otherwise show a stale value in the UI.
            get { return Sys.IsRunning; }
            set
            {
                if (Sys.IsRunning == value)
                {
                    return;
                }
                Sys.IsRunning = value;
                OnPropertyChanged(nameof(IsRunning));
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// 編集可能か
        /// </summary>
        public bool IsEnabled
        {
            // While a device transfer runs, IsRunning is true, so this is false and controls bound
            // to it are disabled.
            get { return !IsRunning; }
        }

        private string statusText;

        /// <summary>
        /// 現在の状況表示テキスト
        /// </summary>
        public string StatusText
        {
            get { return statusText; }
            set
            {
                // Equal strings are skipped, so sending the same status message again raises no
                // PropertyChanged.
                if (statusText == value)
                {
                    return;
                }
                statusText = value;
                OnPropertyChanged(nameof(StatusText));
            }
        }

        /// <summary>
        /// 前の画面へ戻るボタンのコマンド
        /// </summary>
        public ICommand BackToPrevCommand { get; }
        /// <summary>
        /// Leaves the screen, asking for confirmation only when there are unsaved edits. The dialog
        /// defaults to No; only an explicit No keeps the user on this screen.
        /// </summary>
        private void BackToPrev(object parameter)
        {
            // 変更されていれば確認
            if (IsModified)
            {
                MsgBoxEx msgBox = new MsgBoxEx(
                    Sys.MainWindow,
                    "設定内容が変更されています。\r\nこのまま前画面に戻ると変更内容は破棄されます。\r\n前画面に戻ってもよろしいですか？",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.No);
                msgBox.ShowDialog();

                if (msgBox.Result == MessageBoxResult.No)
                {
                    return;
                }

                // The shared flag is cleared before navigating so the next screen does not see
                // pending edits; the model values themselves are left as they are.
                IsModified = false;
            }

            // 画面遷移
            Sys.PageManager.BackToPrev();
        }

        /// <summary>
        /// 新規設定 モデルデータを初期状態とする
        /// </summary>
        public void CreateNew()
        {
            // Resets the shared model to its initial values and clears the modified flag, so a
            // fresh edit session starts with no pending changes.
            model.Init();
            IsModified = false;
        }

        /// <summary>
        /// ファイルから設定を読み込む
        /// </summary>
        public void ReadFromFile()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                DefaultExt = "xml",
                Filter = "XML Document (.xml)|*.xml"
            };
            // Only an explicit false result (the dialog was cancelled) stops the load; the model
            // is left untouched in that case.
            bool? result = dialog.ShowDialog();

            if (result == false)
            {
                return;
            }

            // FileReader fills the shared model directly. An empty error string means success; any
            // other text is shown after a fixed failure heading.
            FileReader reader = new FileReader(model, dialog.FileName);
            string errMsg = reader.Read();

            if (errMsg != "")
            {
                errMsg = "ファイルの読み込みに失敗しました。\r\n" + errMsg;
                MsgBoxEx msgBox = new MsgBoxEx(
                    Sys.MainWindow,
                    errMsg,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                msgBox.ShowDialog();
                return;
            }

            // The flag is cleared only after a successful read, because the loaded settings now
            // match the file.
            IsModified = false;
        }

        /// <summary>
        /// DM-2 本体から設定を読み込む
        /// </summary>
        public async void ReadFromDM2()
        {
            // IsRunning is set before the work starts so IsEnabled turns false and editing is
            // blocked during the transfer. async void lets the UI thread return while the read
            // runs.
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            DmReader reader = new DmReader(model);
            // While Read runs, the reader reports which section it is working on, and the handler
            // turns that into StatusText.
            reader.StatusInfo += new DmRwBase.StatusInfoHandler(DmReader_StatusInfo);

            // reader.Read runs on a thread-pool thread, and the await resumes on the calling
            // context, so the dialogs below are shown from the UI thread.
            string errMsg = await Task.Run(() =>
            {
                return reader.Read();
            });

            // Cleared on both success and error, before any message box appears, so the screen is
            // usable again behind the error dialog.
            IsRunning = false;

            if (errMsg != "")
            {
                errMsg = "設定の読み込みに失敗しました。\r\n" + errMsg;
                MsgBoxEx msgBox = new MsgBoxEx(
                    Sys.MainWindow,
                    errMsg,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                msgBox.ShowDialog();
                return;
            }

            IsModified = false;
        }

        /// <summary>
        /// Maps the section names Teiki, Tuho, Data, Remote and Other to read messages; any other
        /// name leaves StatusText unchanged.
        /// </summary>
        private void DmReader_StatusInfo(object sender, string name)
        {
            switch (name)
            {
                case "Teiki":
                    StatusText = "「定期通報」設定を読み込んでいます・・・";
                    break;
                case "Tuho":
                    StatusText = "「警報通報」設定を読み込んでいます・・・";
                    break;
                case "Data":
                    StatusText = "「データ送信」設定を読み込んでいます・・・";
                    break;
                case "Remote":
                    StatusText = "「遠隔制御」設定を読み込んでいます・・・";
                    break;
                case "Other":
                    StatusText = "「詳細」設定を読み込んでいます・・・";
                    break;
            }
        }

        /// <summary>
        /// 「ファイルへ書込」ボタンのコマンド
        /// </summary>
        public ICommand WriteToFileCommand { get; }
        /// <summary>
        /// Suggests a file name made of today's date in yy年MM月dd日 form followed by -DM2基本設定; the
        /// dialog adds the .xml extension. Cancelling leaves the modified flag as it is.
        /// </summary>
        private void WriteToFile(object parameter)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                FileName = DateTime.Now.ToString("yy年MM月dd日") + "-DM2基本設定",
                DefaultExt = "xml",
                Filter = "XML Document (.xml)|*.xml"
            };
            bool? result = dialog.ShowDialog();

            if (result == false)
            {
                return;
            }

            // FileWriter serialises the shared model. As with reading, an empty string means
            // success.
            FileWriter writer = new FileWriter(model, dialog.FileName);
            string errMsg = writer.Write();

            if (errMsg != "")
            {
                errMsg = "ファイルの書き込みに失敗しました。\r\n" + errMsg;
                MsgBoxEx msgBox = new MsgBoxEx(
                    Sys.MainWindow,
                    errMsg,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                msgBox.ShowDialog();
                return;
            }

            // Cleared only on success, since the file now holds the current settings.
            IsModified = false;
        }

        /// <summary>
        /// 「DM-2 本体へ書込」ボタンのコマンド
        /// </summary>
        public ICommand WriteToDM2Command { get; }
        /// <summary>
        /// Sends the settings to the DM-2 after a Yes/No confirmation that defaults to No. If the
        /// device name is empty, the question also warns that remote control will be disabled;
        /// otherwise it is a plain confirmation.
        /// </summary>
        private async void WriteToDM2(object parameter)
        {
            string msg;
            if (model.Remote.DeviceName == "")
            {
                msg = "設定項目［遠隔制御］－［端末識別名］が空欄になっています。端末識別名が空欄の場合、遠隔制御機能は無効となります。\r\n\r\nこのまま設定してもよろしいですか？";
            }
            else
            {
                msg = "現在の設定内容をDM-2本体へ送信します。\r\n\r\nよろしいですか？";
            }
            MsgBoxEx msgBox = new MsgBoxEx(Sys.MainWindow, msg, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            msgBox.ShowDialog();
            if (msgBox.Result == MessageBoxResult.No)
            {
                return;
            }

            // Same busy handling as ReadFromDM2: the screen is disabled and a status message is
            // shown until the background write returns.
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";
            
            DmWriter writer = new DmWriter(model);
            writer.StatusInfo += new DmRwBase.StatusInfoHandler(DmWriter_StatusInfo);

            // writer.Write runs off the UI thread; StatusInfo callbacks update StatusText for each
            // section as it is written.
            string errMsg = await Task.Run(() =>
            {
                return writer.Write();
            });

            // Cleared whether the write succeeded or failed, before the error dialog appears.
            IsRunning = false;

            if (errMsg != "")
            {
                errMsg = "設定の送信に失敗しました。\r\n" + errMsg;
                MsgBoxEx msgBox2 = new MsgBoxEx(
                    Sys.MainWindow,
                    errMsg,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                msgBox2.ShowDialog();
                return;
            }

            // 端末名が空欄でなければ、端末一覧に追加する
            if (model.Remote.DeviceName != "")
            {
                // The mail address and serial number come from the writer after a successful
                // Write, and the device name from the model.
                string mailAdd = writer.MailAddress;
                string deviceName = model.Remote.DeviceName;
                string serial = writer.SerialNum;
                bool isIdentical = false;

                // The scan stops at the first entry whose address, name and serial all match. For
                // example, an entry with the same address and name but a different serial does not
                // match, so a new entry is appended.
                foreach (RemoteDevice dev in Sys.RemoteDeviceList)
                {
                    isIdentical = (dev.MailAddress == mailAdd)
                        && (dev.DeviceName == deviceName)
                        && (dev.SerialNum == serial);
                    if (isIdentical)
                    {
                        break;
                    }
                }

                if (!isIdentical)
                {
                    // A matching entry is never added twice, but a partly matching one is added as
                    // a separate device.
                    Sys.RemoteDeviceList.AddToLast(new RemoteDevice(mailAdd, deviceName, serial, ""));
                }
            }

            // The flag is cleared before offering to save to a file, so answering No (or
            // cancelling the file dialog) still counts as saved, because the device now holds
            // these settings.
            IsModified = false;

            MsgBoxEx mBox2 = new MsgBoxEx(Sys.MainWindow,
            "現在の設定内容をファイルに保存しますか？\r\n",
            MessageBoxButton.YesNo,
            MessageBoxImage.Question,
            MessageBoxResult.No);
            mBox2.ShowDialog();
            if (mBox2.Result == MessageBoxResult.No)
            {
                return;
            }
            // Reuses the normal file save flow. The null argument is fine because WriteToFile
            // never reads its parameter.
            WriteToFile(null);
        }

        /// <summary>
        /// Write counterpart of DmReader_StatusInfo with the same section names; unknown names
        /// leave StatusText unchanged.
        /// </summary>
        private void DmWriter_StatusInfo(object sender, string name)
        {
            switch (name)
            {
                case "Teiki":
                    StatusText = "「定期通報」設定を書き込んでいます・・・";
                    break;
                case "Tuho":
                    StatusText = "「警報通報」設定を書き込んでいます・・・";
                    break;
                case "Data":
                    StatusText = "「データ送信」設定を書き込んでいます・・・";
                    break;
                case "Remote":
                    StatusText = "「遠隔制御」設定を書き込んでいます・・・";
                    break;
                case "Other":
                    StatusText = "「詳細」設定を書き込んでいます・・・";
                    break;
            }
        }

        /// <summary>
        /// 「一覧表示」ボタンのコマンド
        /// </summary>
        public ICommand ViewTextListCommand { get; }
        /// <summary>
        /// Builds a new viewer page on every click instead of taking one from Sys.PageBuf, so the
        /// list reflects the model as it is at that moment.
        /// </summary>
        private void ViewTextList(object parameter)
        {
            SettingsBasicViewerV page = new SettingsBasicViewerV();
            Sys.PageManager.Navigate(page);
        }
        /// <summary>
        /// 「一斉設定」ボタンのコマンド
        /// </summary>
        public ICommand RemoteTypeSetCommand { get; }
        /// <summary>
        /// Navigates to the buffered collective setting page and then has its RemoteTypeSetVM build
        /// its list. This is the only route to that page; the home screen button only shows an
        /// error.
        /// </summary>
        private void RemoteTypeSet(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteTypeSet);
            (Sys.PageBuf.RemoteTypeSet.DataContext as RemoteTypeSetVM).CreateList();
        }


    }
}
