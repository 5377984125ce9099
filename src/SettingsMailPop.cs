/*
 * Holds the mail receive settings: server name, port, user and password, with byte limits for the
 * texts and bounds for the port. Each setter ignores an equal value and otherwise raises
 * PropertyChanged, which SettingsMail turns into its modified flag. Init and Clear assign the same
 * values, so both leave an empty server and account with port 110.
 */
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ 遠隔メール設定クラス
    /// POP設定
    /// </summary>
    public class SettingsMailPop : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SettingsMailPop ()
        {
            // The string fields start null, so this first Init changes them to empty strings and
            // raises notices before any listener is attached.
            Init ();
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        {
            ServerName      = "";       // プロパティ変更通知の発動のため
            // 110 is the standard POP3 port.
            Port            = 110;      // プロパティ変更通知の発動のため
            User            = "";       // プロパティ変更通知の発動のため
            Pass            = "";       // プロパティ変更通知の発動のため
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            ServerName      = "";
            // Because the values go through the setters, a Clear after use raises notices only for
            // the fields that held other values.
            Port            = 110;
            User            = "";
            Pass            = "";
        }

        // 以下、プロパティ定義

        /// <summary>サーバー名</summary>
        private string serverName;
        /// <summary>サーバー名</summary>
        public string ServerName
        {
            get
            {
                return serverName;
            }

            set
            {
                if ( serverName == value ) {
                    return;
                }
                serverName = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>サーバー名の最大文字数</summary>
        public static int ServerNameMaxByte
        {
            // The text limits count bytes, and none of the setters checks them.
            get { return 55; }
        }

        /// <summary>ポート番号</summary>
        private int port;
        /// <summary>ポート番号</summary>
        public int Port
        {
            get
            {
                return port;
            }

            set
            {
                if ( port == value ) {
                    return;
                }
                port = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>ポート番号の最大値</summary>
        public static int PortMax
        {
            // The port bounds cover the full 16-bit range, and the Port setter does not check
            // them.
            get { return 65535; }
        }

        /// <summary>ポート番号の最小値</summary>
        public static int PortMin
        {
            get { return 0; }
        }

        /// <summary>ユーザー名</summary>
        private string user;
        /// <summary>ユーザー名</summary>
        public string User
        {
            get
            {
                return user;
            }

            set
            {
                if ( user == value ) {
                    return;
                }
                user = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>ユーザー名の最大文字数</summary>
        public static int UserMaxByte
        {
            get { return 55; }
        }

        /// <summary>パスワード</summary>
        private string pass;
        /// <summary>パスワード</summary>
        public string Pass
        {
            get
            {
                return pass;
            }

            set
            {
                if ( pass == value ) {
                    return;
                }
                pass = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>パスワードの最大文字数</summary>
        public static int PassMaxByte
        {
            get { return 55; }
        }

        /////////////////////////////////////////////////////////
        // プロッパティ変更通知
        /////////////////////////////////////////////////////////

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged ( [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "" )
        {
            if ( PropertyChanged != null ) {
                PropertyChanged ( this, new PropertyChangedEventArgs ( propertyName ) );
            }
        }
    }
}
