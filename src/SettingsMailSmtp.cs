/*
 * SMTP sending settings with change notification: each setter ignores a value equal to the current
 * one and otherwise raises PropertyChanged with its own name, supplied through CallerMemberName.
 * Init and Clear assign the same defaults: empty address, server, user and password, port 587, and
 * both authentication flags on. The static MaxByte, PortMin and PortMax members only publish
 * limits; the setters accept any value, so checking against those limits has to happen in the
 * caller.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DM2S
{
    /// <summary>
    /// SMTPサーバ（送信メール）設定を管理するクラス
    /// </summary>
    public class SettingsMailSmtp : INotifyPropertyChanged
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingsMailSmtp()
        {
            // Calling Init here means the string properties are empty rather than null once
            // construction finishes.
            Init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // Because Init goes through the setters, a reset raises PropertyChanged only for
            // properties whose values actually change.
            MailAddress = "";
            ServerName = "";
            Port = 587;
            IsUseAuth = true;
            IsUsePopUser = true;
            User = "";
            Pass = "";
        }

        /// <summary>
        /// InitのAlias
        /// </summary>
        public void Clear()
        {
            // Repeats Init's assignments instead of calling it, so a change to any default has to
            // be made in both methods.
            MailAddress = "";
            ServerName = "";
            Port = 587;
            IsUseAuth = true;
            IsUsePopUser = true;
            User = "";
            Pass = "";
        }

        #region Public プロパティー

        /// <summary>
        /// 送信元メールアドレス
        /// </summary>
        public string MailAddress
        {
            get { return mailAddress; }
            set
            {
                // For strings, the == check compares values, so assigning an equal string raises
                // no event.
                if (mailAddress == value)
                {
                    return;
                }
                mailAddress = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// メールアドレスの最大バイト数
        /// </summary>
        public static int MailAddressMaxByte
        {
            // A limit in bytes, not characters, so the number of characters that fit depends on
            // the encoding the caller measures with. Like the other byte limits, the setter does
            // not enforce it.
            get { return 55; }
        }

        /// <summary>
        /// SMTPサーバ
        /// </summary>
        public string ServerName
        {
            get { return serverName; }
            set
            {
                if (serverName == value)
                {
                    return;
                }
                serverName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// サーバ名の最大バイト数
        /// </summary>
        public static int ServerNameMaxByte
        {
            get { return 55; }
        }

        /// <summary>
        /// SMTPポート
        /// </summary>
        public int Port
        {
            get { return port; }
            set
            {
                if (port == value)
                {
                    return;
                }
                // Any int is stored here; the 0 to 65535 range published below is not checked by
                // this setter.
                port = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ポートの最大値
        /// </summary>
        public static int PortMax
        {
            // 65535 is the largest 16-bit TCP port number; PortMin below is 0, so the published
            // range is 0 to 65535.
            get { return 65535; }
        }

        /// <summary>
        /// ポートの最小値
        /// </summary>
        public static int PortMin
        {
            get { return 0; }
        }

        /// <summary>
        /// SMTP認証を使用するか否か
        /// </summary>
        public bool IsUseAuth
        {
            get { return isUseAuth; }
            set
            {
                if (isUseAuth == value)
                {
                    return;
                }
                isUseAuth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// SMTP認証にPopユーザ情報を使用するか否か
        /// </summary>
        public bool IsUsePopUser
        {
            // Defaults to true in both Init and Clear, alongside IsUseAuth.
            get { return isUsePopUser; }
            set
            {
                if (isUsePopUser == value)
                {
                    return;
                }
                isUsePopUser = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 認証ユーザ
        /// </summary>
        public string User
        {
            // The authentication user name; Init and Clear reset it to an empty string.
            get { return user; }
            set
            {
                if (user == value)
                {
                    return;
                }
                user = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 認証ユーザの最大バイト数
        /// </summary>
        public static int UserMaxByte
        {
            get { return 55; }
        }

        /// <summary>
        /// 認証パスワード
        /// </summary>
        public string Pass
        {
            get { return pass; }
            set
            {
                if (pass == value)
                {
                    return;
                }
                pass = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 認証パスワードの最大バイト数
        /// </summary>
        public static int PassMaxByte
        {
            get { return 55; }
        }

        #endregion Public プロパティー

        #region Private メンバー

        /// <summary>
        /// Backing fields for the properties above. They hold defaults (null, 0, false) only until
        /// the constructor's Init call runs.
        /// </summary>
        private string mailAddress;
        private string serverName;
        private int port;
        private bool isUseAuth;
        private bool isUsePopUser;
        private string user;
        private string pass;

        #endregion Private メンバー

        #region INotifyPropertyChanged
        /// <summary>
        /// プロパティの値が変わったときに発生する
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChangedイベントを発行する
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the null-conditional call does nothing. The name comes from
            // CallerMemberName, so each setter reports itself without repeating its name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged
    }
}
