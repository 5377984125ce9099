/*
 * Backs the page that emails a remote-control command to selected units. Open takes the type,
 * description and command text and rebuilds the unit list from Sys.RemoteDeviceList with every
 * item unchecked. Send runs SendMail on a pool thread. SendMail opens one SMTP connection with
 * MailKit and sends one message per checked unit. It records each sent item in Sys.RemoteItemList
 * through the dispatcher captured at construction. Failures come back as text and are shown in a
 * message box.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace DM2S
{
    /// <summary>
    /// 遠隔制御メール送信ページのビューモデル
    /// </summary>
    public class RemoteMailSendVM : BindableBase
    {
        /// <summary>
        /// 送信先の選択（チェック付きの端末）
        /// </summary>
        public class DeviceItem : BindableBase
        {
            private bool isChecked;

            /// <summary>
            /// Pairs a unit with a check state; a new item starts unchecked.
            /// </summary>
            public DeviceItem(RemoteDevice device)
            {
                Device = device;
            }

            /// <summary>
            /// 送信先にするか
            /// </summary>
            public bool IsChecked
            {
                get { return isChecked; }
                set
                {
                    if (isChecked == value) return;
                    isChecked = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// 端末
            /// </summary>
            public RemoteDevice Device { get; }
        }

        private RemoteType remoteType;
        private string detailText = "";
        private string commandText = "";
        private string statusText;

        // ページと一緒にUIスレッドで作られたときのディスパッチャー（テストなど画面がないときは null）
        private readonly Dispatcher dispatcher = Dispatcher.FromThread(Thread.CurrentThread);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RemoteMailSendVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);
            SendCommand = CreateCommand(Send);
        }

        /// <summary>
        /// 遠隔制御の種類
        /// </summary>
        public RemoteType RemoteType
        {
            get { return remoteType; }
            private set
            {
                // There is no equality check, so every assignment raises changes for the type and
                // for its derived text and color.
                remoteType = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TypeText));
                OnPropertyChanged(nameof(TypeColor));
            }
        }

        /// <summary>
        /// 種類の表示名
        /// </summary>
        public string TypeText => RemoteType.GetText();

        /// <summary>
        /// 種類の色
        /// </summary>
        public SolidColorBrush TypeColor => RemoteType.GetColor();

        /// <summary>
        /// 内容の説明
        /// </summary>
        public string DetailText
        {
            get { return detailText; }
            private set
            {
                detailText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// DM-2のコマンド列（1行ずつCR LFで終わる）
        /// </summary>
        public string CommandText
        {
            get { return commandText; }
            private set
            {
                commandText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// デバッグ中か（コマンド列を表示する）
        /// </summary>
        public bool IsDebug => Sys.IsDebug;

        /// <summary>
        /// 送信先候補の端末リスト
        /// </summary>
        public ObservableCollection<DeviceItem> DeviceList { get; } = new ObservableCollection<DeviceItem>();

        /// <summary>
        /// 使用するメールアカウント
        /// </summary>
        public RemoteMailAccount MailAccount => Sys.RemoteMailAccount;

        /// <summary>
        /// 処理中か否か
        /// </summary>
        public bool IsRunning
        {
            get { return Sys.IsRunning; }
            set
            {
                if (Sys.IsRunning == value) return;
                Sys.IsRunning = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// 操作可能か
        /// </summary>
        public bool IsEnabled => !IsRunning;

        /// <summary>
        /// 処理状況
        /// </summary>
        public string StatusText
        {
            get { return statusText; }
            set
            {
                if (statusText == value) return;
                statusText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 送信する内容を受け取り、端末一覧を作り直す
        /// </summary>
        /// <param name="type">遠隔制御の種類</param>
        /// <param name="detail">内容の説明</param>
        /// <param name="commands">コマンド列</param>
        public void Open(RemoteType type, string detail, string commands)
        {
            RemoteType = type;
            DetailText = detail;
            CommandText = commands;
            // Clears any result text left from an earlier send.
            StatusText = "";

            // The list is rebuilt from scratch, so checks made on an earlier visit are lost.
            DeviceList.Clear();
            foreach (RemoteDevice device in Sys.RemoteDeviceList)
            {
                DeviceList.Add(new DeviceItem(device));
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
        /// 「送信」ボタンのコマンド
        /// </summary>
        public ICommand SendCommand { get; }
        private async void Send(object parameter)
        {
            // Set first so the page is disabled before the await.
            IsRunning = true;
            StatusText = "メールを送信しています・・・";

            // SendMail runs on a pool thread and sets StatusText from there; WPF bindings accept
            // such changes for scalar properties.
            string errMsg = await Task.Run(() => SendMail());
            if (errMsg != "")
            {
                errMsg = "メールの送信に失敗しました。\r\n" + errMsg;
                MsgBoxEx msgBox = new MsgBoxEx(Sys.MainWindow, errMsg, MessageBoxButton.OK, MessageBoxImage.Error);
                msgBox.ShowDialog();
                // On failure the status is cleared. On success the sent text set by SendMail
                // stays.
                StatusText = "";
            }

            // Cleared only after the modal error box closes, so the page stays disabled while the
            // message is shown.
            IsRunning = false;
        }

        /// <summary>
        /// チェックした端末ごとにコマンドメールを送り、送った端末を履歴に追加する
        /// </summary>
        /// <returns>成功なら空文字、失敗ならメッセージ</returns>
        public string SendMail()
        {
            // Checked units are taken in list order. With none checked, the server is still
            // contacted, nothing is mailed, and the sent status is reported.
            RemoteDevice[] devices = DeviceList.Where(item => item.IsChecked).Select(item => item.Device).ToArray();
            // This check runs before any connection, so one unit without an address stops the
            // whole send and nothing is mailed.
            if (devices.Any(device => device.MailAddress == ""))
            {
                return "メールアドレスが登録されていない端末は選択できません。";
            }

            RemoteMailAccount account = Sys.RemoteMailAccount;
            SecureSocketOptions options;
            // StartTls upgrades a plain connection, SslOnConnect uses TLS from the start, and any
            // other SslType value means no TLS.
            switch (account.SslType)
            {
                case SslType.StartTls: options = SecureSocketOptions.StartTls; break;
                case SslType.SslTls: options = SecureSocketOptions.SslOnConnect; break;
                default: options = SecureSocketOptions.None; break;
            }

            try
            {
                // One connection serves every unit, and disposing it releases the connection even
                // if a send throws.
                using (SmtpClient client = new SmtpClient())
                {
                    client.Connect(account.ServerName, account.Port, options);
                    // Credentials are sent only when the account enables authentication.
                    if (account.IsUseAuth)
                    {
                        client.Authenticate(account.User, account.Pass);
                    }

                    foreach (RemoteDevice device in devices)
                    {
                        // Updated from the pool thread for each unit before its message is built.
                        StatusText = string.Format("「{0}」へ送信しています・・・", device.DeviceName);

                        // 本文はDM-2が照合するヘッダ項目（製造番号、端末識別名、返信アドレス）とコマンド列
                        MimeMessage message = new MimeMessage();
                        message.From.Add(MailboxAddress.Parse(account.FromAddress));
                        message.ReplyTo.Add(MailboxAddress.Parse(account.ReplyAddress));
                        message.To.Add(MailboxAddress.Parse(device.MailAddress));
                        message.Subject = RemoteType.GetCommand();
                        // Example: serial S, name N, reply address R and commands C give the body
                        // S, N, R and C, joined by CR LF.
                        message.Body = new TextPart("plain")
                        {
                            Text = device.SerialNum + "\r\n" + device.DeviceName + "\r\n" + account.ReplyAddress + "\r\n" + CommandText
                        };
                        // If a later send throws, the units before it have already been mailed and
                        // recorded in the history; only the error text is returned.
                        client.Send(message);

                        // Recorded right after each send returns, with the time read on the pool
                        // thread.
                        AddHistory(new RemoteItem(DateTime.Now, RemoteType, DetailText, CommandText, device));
                    }

                    // Passing true sends QUIT before the connection closes.
                    client.Disconnect(true);
                }
            }
            catch (Exception ex)
            {
                // An exception from connecting, authenticating, parsing an address or sending ends
                // the whole run and returns its message.
                return ex.Message;
            }

            StatusText = "送信しました。";
            return "";
        }

        /// <summary>
        /// 履歴に追加する（画面があればUIスレッドで）
        /// </summary>
        private void AddHistory(RemoteItem item)
        {
            // FromThread gives null when the creating thread had no dispatcher. In that case the
            // item is added directly on the calling thread.
            if (dispatcher != null)
            {
                // BeginInvoke queues the add on the UI thread and returns at once, so sending
                // continues without waiting for the history update.
                dispatcher.BeginInvoke(new Action(() => Sys.RemoteItemList.AddToTop(item)));
            }
            else
            {
                Sys.RemoteItemList.AddToTop(item);
            }
        }
    }
}
