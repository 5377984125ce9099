/*
 * Holds the access point settings for the device: name, PDP type, authentication type, user and
 * password, with byte limits for the text fields. Each setter ignores an equal value; otherwise it
 * raises PropertyChanged and sets IsModified. Init loads the factory values and runs from the
 * constructor. Clear empties the text fields before settings are read back from a file.
 */
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ　ＡＰ設定クラス
    /// </summary>
    public class SettingsAp : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SettingsAp ()
        {
            // Init assigns through the setters while the string fields are still null, so a new
            // instance starts with IsModified true.
            Init ();
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        {
            // Because the setters drop equal values, PropertyChanged fires only for fields that
            // really change, and a second call to Init in a row raises nothing.
            ApName          = "soracom.io";         // プロパティ変更通知の発動のため
            PDPType         = PDPType.Ip;           // プロパティ変更通知の発動のため
            AuthType        = ApAuthType.PapChap;   // プロパティ変更通知の発動のため
            User            = "sora";               // プロパティ変更通知の発動のため
            Pass            = "sora";               // プロパティ変更通知の発動のため
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            ApName          = "";
            // The PDP type and authentication type get the same values as in Init, so the two
            // resets differ only in the text fields.
            PDPType         = PDPType.Ip;           // プロパティ変更通知の発動のため
            AuthType        = ApAuthType.PapChap;   // プロパティ変更通知の発動のため
            User            = "";
            Pass            = "";
        }

        // 以下、プロパティ定義

        /// <summary>アクセスポイント名称</summary>
        private string apName;
        /// <summary>アクセスポイント名称</summary>
        public string ApName
        {
            get
            {
                return apName;
            }

            set
            {
                if ( apName == value ) {
                    return;
                }
                apName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>アクセスポイント名称の最大文字数</summary>
        public static int ApNameMaxByte
        {
            // The ApName setter does not check this limit.
            get { return 55; }
        }

        /// <summary>PDPのタイプ</summary>
        private PDPType   pdpType;
        /// <summary>PDPのタイプ</summary>
        public PDPType PDPType
        {
            get
            {
                return pdpType;
            }

            set
            {
                if ( pdpType == value ) {
                    return;
                }
                pdpType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>認証方式</summary>
        private ApAuthType authType;
        /// <summary>認証方式</summary>
        public ApAuthType AuthType
        {
            get
            {
                return authType;
            }

            set
            {
                if ( authType == value ) {
                    return;
                }
                authType = value;
                OnPropertyChanged();
            }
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
                OnPropertyChanged();
            }
        }

        /// <summary>ユーザー名の最大文字数</summary>
        public static int UserMaxByte
        {
            get { return 55; }
        }

        /// <summary>パスワード</summary>
        private string   pass;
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
                OnPropertyChanged();
            }
        }

        /// <summary>パスワードの最大文字数</summary>
        public static int PassMaxByte
        {
            get { return 55; }
        }

        /// <summary>情報が更新された時に true</summary>
        public bool IsModified { get; set; }

        /////////////////////////////////////////////////////////
        // プロッパティ変更通知
        /////////////////////////////////////////////////////////

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged ( [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "" )
        {
            if ( PropertyChanged != null ) {
                PropertyChanged ( this, new PropertyChangedEventArgs ( propertyName ) );
            }
            // Handlers run before this line, and nothing in this class resets the flag to false.
            IsModified = true;
        }
    }
}
