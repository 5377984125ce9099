/*
 * Builds the operation-log page. It fills the shared log list from the unit, a CSV file or the
 * clipboard, writes that list to CSV, and turns the selected entry into a multi-line detail text.
 * Each loader command hands LogList to a reader object and treats a non-empty returned string as
 * an error to show; an empty string means success. The read from the unit runs on a pool thread
 * through Task.Run, and IsRunning disables the controls meanwhile; progress comes back through the
 * LogReaded event into StatusText. Changing SelectedLog makes LogMsg rebuild, since LogMsg is
 * recomputed on every get.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DM2S.IO.LogIO;

namespace DM2S
{
    public class OperateCheckLogVM : BindableBase
    {
        /// <summary>
        /// Taken once from Sys.LogList when the VM is built; every reader and the writer below get
        /// this same instance and work on it in place.
        /// </summary>
        public LogList LogList { get; } = Sys.LogList;

        private Log selectedLog = null;
        /// <summary>
        /// Setting a different entry also raises LogMsg, because that text has no backing field and
        /// a bound view would otherwise keep showing the previous entry.
        /// </summary>
        public Log SelectedLog
        {
            get => selectedLog;
            set
            {
                if (selectedLog == value) return;
                selectedLog = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(LogMsg));
            }
        }

        /// <summary>
        /// Rebuilt from SelectedLog on each read as a series of sections: a header line, a value
        /// and a blank line, each skipped when its value is null. Returns a single space, not an
        /// empty string, when nothing is selected. Tm and Um entries add sections that only their
        /// subtypes carry.
        /// </summary>
        public string LogMsg
        {
            get
            {
                Log log = SelectedLog;
                if (log == null) return " ";
                var sb = new StringBuilder();
                // AppendLine ends the header, tab included, so the formatted time lands on the
                // following line.
                sb.AppendLine("◆ 発生時刻：\t");
                if (log.Timestamp != null)
                    sb.Append(string.Format("{0:yyyy年MM月dd日（ddd） HH時mm分ss秒}", log.Timestamp));
                sb.AppendLine();
                sb.AppendLine();

                sb.AppendLine("◆ イベント");
                sb.AppendLine(log.Event.GetText());
                sb.AppendLine();

                if (log.Content != null)
                {
                    sb.AppendLine("◆ 内容・詳細");
                    sb.AppendLine(log.Content.Value.GetText());
                    // A detail is printed only under a content, on its own line with a leading ※
                    // mark.
                    if (log.Detail != null)
                    {
                        sb.Append("※");
                        sb.AppendLine(log.Detail.Value.GetText());
                    }
                    sb.AppendLine();
                }

                if (log.Ch != null)
                {
                    sb.AppendLine("◆ 対象CH");
                    // Ch is zero-based here: a stored 0 is shown as CH1 and a stored 3 as CH4.
                    sb.AppendFormat("CH{0}", log.Ch + 1);
                    sb.AppendLine();
                    sb.AppendLine();
                }

                if (log.BattValue != null)
                {
                    sb.AppendLine("◆ 電源電圧");
                    // One decimal place, so a value of 12.34 is shown as 12.3V.
                    sb.AppendFormat("{0:F1}V", log.BattValue);
                    sb.AppendLine();
                    sb.AppendLine();
                }

                if (log.AntLv != null)
                {
                    sb.AppendLine("◆ 電波強度（0 ～ 3）");
                    sb.AppendFormat("{0}", log.AntLv);
                    sb.AppendLine();
                    sb.AppendLine();
                }

                // The cast relies on an entry whose Type is Tm being a LogTm; the Um branch below
                // relies on the same pairing with LogUm.
                if (log.Type == LogType.Tm)
                {
                    var l = (LogTm)log;
                    if (l.CmdIndex != null)
                    {
                        sb.AppendLine("◆ コマンド番号");
                        // The command number is printed as stored, with no +1 offset.
                        sb.AppendFormat("{0}", l.CmdIndex);
                        sb.AppendLine();
                        sb.AppendLine();
                    }
                    if (l.IntervalA != null)
                    {
                        sb.AppendLine("◆ Aブロックインターバル");
                        sb.AppendFormat("{0}", l.IntervalA.Value.GetText());
                        sb.AppendLine();
                        sb.AppendLine();
                    }
                    if (l.IntervalB != null)
                    {
                        sb.AppendLine("◆ Bブロックインターバル");
                        sb.AppendFormat("{0}", l.IntervalB.Value.GetText());
                        sb.AppendLine();
                        sb.AppendLine();
                    }
                }

                if (log.Type == LogType.Um)
                {
                    var l = (LogUm)log;
                    if (l.GroupIndex != null)
                    {
                        sb.AppendLine("◆ 宛先グループ");
                        // Group and mail numbers are zero-based and shown with +1, so 0 becomes 1;
                        // the retry count below is printed unchanged.
                        sb.AppendFormat("{0}", l.GroupIndex + 1);
                        sb.AppendLine();
                        sb.AppendLine();
                    }
                    if (l.MailIndex != null)
                    {
                        sb.AppendLine("◆ メール番号");
                        sb.AppendFormat("{0}", l.MailIndex + 1);
                        sb.AppendLine();
                        sb.AppendLine();
                    }
                    if (l.RetryIndex != null)
                    {
                        sb.AppendLine("◆ リトライ回数");
                        sb.AppendFormat("{0}", l.RetryIndex);
                        sb.AppendLine();
                        sb.AppendLine();
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Registers a new lock object for LogList so that WPF accepts changes to the bound
        /// collection made off the UI thread, as can happen while the reader runs inside Task.Run.
        /// The command properties are then wired to the private handlers.
        /// </summary>
        public OperateCheckLogVM()
        {
            // スレッドの同期（ログデータを表示するコントロール(ListView)とのスレッドを同じにする）
            BindingOperations.EnableCollectionSynchronization(LogList, new object());

            BackToPrevCommand = CreateCommand(BackToPrev);
            ReadFromDM2Command = CreateCommand(ReadFromDM2);
            ReadFromFileCommand = CreateCommand(ReadFromFile);
            ReadFromClipbordCommand = CreateCommand(ReadFromClipbord);
            WriteToFileCommand = CreateCommand(WriteToFile);
        }

        /// <summary>
        /// Backed by Sys.IsRunning, which the status page reads and writes too. The setter also
        /// raises IsEnabled, because that value is derived from this one and has no notifier of its
        /// own.
        /// </summary>
        public bool IsRunning
        {
            get => Sys.IsRunning;
            set
            {
                if (Sys.IsRunning == value) return;
                Sys.IsRunning = value;
                OnPropertyChanged(nameof(IsRunning));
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
        /// Called when the page is shown. It asks whether to read fresh data from the unit, with
        /// Yes as the default, and any answer other than No starts the read.
        /// </summary>
        public void Open()
        {
            var msgBox = new MsgBoxEx(Sys.MainWindow, "DM-2から最新の情報を読み込みますか？",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
            msgBox.ShowDialog();
            if (msgBox.Result == MessageBoxResult.No) return;
            ReadFromDM2(null);
        }

        #region ToPrev

        public ICommand BackToPrevCommand { get; }
        private void BackToPrev(object parameter) => Sys.PageManager.BackToPrev();
        #endregion

        #region DM-2 から読み込み

        public ICommand ReadFromDM2Command { get; }
        /// <summary>
        /// IsRunning is set first so the controls are disabled at once. Read is then awaited on a
        /// pool thread, and the continuation resumes on the UI thread, where the message box is
        /// shown.
        /// </summary>
        private async void ReadFromDM2(object parameter)
        {
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            var reader = new DmReader(LogList);
            // Each progress callback updates StatusText with the current position and the total.
            reader.LogReaded += LogReaded;
            var result = await System.Threading.Tasks.Task.Run(() => reader.Read());

            // Read returns an empty string on success. The text "0" is shown as a message that no
            // log is recorded; any other text is an error detail placed under a failure header.
            if (result != "")
            {
                if (result == "0")
                {
                    result = "記録されているログがありません。";
                }
                else
                {
                    result = "ログの取得に失敗しました。\r\n" + result;
                }

                // 通信エラー
                var msgBox = new MsgBoxEx(Sys.MainWindow, result, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
                IsRunning = false;
            }
            IsRunning = false;
        }

        /// <summary>
        /// With pos 3 and len 10, the status line ends in "( 3 / 10 )".
        /// </summary>
        private void LogReaded(object sender, int pos, int len)
        {
            StatusText = string.Format("ログを読み込んでいます・・・ ( {0} / {1} )", pos, len);
        }
        #endregion

        #region ファイルから読み込み

        public ICommand ReadFromFileCommand { get; }
        /// <summary>
        /// Reads a chosen CSV file into LogList on the UI thread without setting IsRunning; a
        /// cancelled dialog returns before any reader is made.
        /// </summary>
        private void ReadFromFile(object parameter)
        {
            var isFront = false;    // 読み込んだログを先頭に挿入するか
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                DefaultExt = ".csv",
                Filter = "CSVテキストファイル (.csv)|*.csv",
            };

            // ファイル読み込みダイアログ
            var result = dialog.ShowDialog();
            if (result == false) return;

            var reader = new FileReader(LogList, isFront, dialog.FileName);
            var errMsg = reader.Read();
            if (errMsg != "")
            {
                // エラー
                errMsg = "ログの取得に失敗しました。\r\n" + errMsg;
                var msgBox = new MsgBoxEx(Sys.MainWindow, errMsg, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
            }
        }
        #endregion

        #region ClipBoardから読み込み

        public ICommand ReadFromClipbordCommand { get; }
        /// <summary>
        /// Follows the same flow as the file import, but the text comes from Clipboard.GetText at
        /// the moment the command runs; the reader's result is handled the same way.
        /// </summary>
        private void ReadFromClipbord(object parameter)
        {
            var isFront = false;   // 読み込んだログを先頭に挿入するか

            var reader = new ClipbordReader(LogList, isFront, Clipboard.GetText());
            var errMsg = reader.Read();
            if (errMsg != "")
            {
                // エラー
                errMsg = "ログの取得に失敗しました。\r\n" + errMsg;
                var msgBox = new MsgBoxEx(Sys.MainWindow, errMsg, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
            }
        }
        #endregion

        #region ファイルに書き込み

        public ICommand WriteToFileCommand { get; }

        /// <summary>
        /// The empty-list check comes before the save dialog, so no file is chosen or written when
        /// there is nothing to export.
        /// </summary>
        private void WriteToFile(object parameter)
        {
            // ログが存在しない場合
            if (LogList.Count == 0)
            {
                var msgBox = new MsgBoxEx(Sys.MainWindow, "ログがありません。",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                msgBox.ShowDialog();
                return;
            }

            // ファイル保存ダイアログ
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = DateTime.Now.ToString("yy年MM月dd日") + "-DM2ログ情報",
                DefaultExt = ".csv",
                Filter = "CSVテキストファイル (.csv)|*.csv"
            };
            // The dialog opens with a default name built from today's date as a two-digit year,
            // month and day with Japanese unit characters, plus a fixed suffix; cancelling writes
            // nothing.
            var result = dialog.ShowDialog();
            if (result == false) return;

            // FileWriter gets the whole LogList and the chosen path; any non-empty text it returns
            // is shown under a write-failure header.
            var writer = new FileWriter(LogList, dialog.FileName);
            var errMsg = writer.Write();
            if (errMsg != "")
            {
                // エラー
                errMsg = "ファイルの書き込みに失敗しました。\r\n" + errMsg;
                var msgBox = new MsgBoxEx(Sys.MainWindow, errMsg, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
            }
        }
        #endregion
    }
}
