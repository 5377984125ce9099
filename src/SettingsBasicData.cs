/*
 * Holds the flash data settings: two lists, for mail recipients and memory maxima, plus the
 * interval, the base hour and the log recording flag. Setters ignore equal values and otherwise
 * raise PropertyChanged, and SettingsBasic listens to these notices and to both lists. Init and
 * Clear perform the same reset.
 */
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ　共通設定クラス
    /// フラッシュ型データ設定
    /// </summary>
    public class SettingsBasicData : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SettingsBasicData ()
        {
            // リスト作成
            MailRecipientList   = new MailRecipientList ( 5 );
            // The lists are created once and only cleared later, so handlers attached to their
            // collection notices keep working across resets.
            MemMaxList          = new MemMaxList        (   );
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        {
            // The constructor does not run Init; SettingsBasic calls it on every part before
            // subscribing.
            MailRecipientList.Clear (   );  // 初期化
            MemMaxList.Clear        (   );  // 初期化

            // A new instance's interval holds the enum's zero value, so this assignment raises a
            // notice only if H001 is not that value.
            Interval        = DataInterval.H001;    // プロパティ変更通知の発動のため
            BaseHour        = 0;                    // プロパティ変更通知の発動のため
            IsUseLog        = false;                // プロパティ変更通知の発動のため
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            // A restore from a file starts from the same state as the factory reset, with both
            // lists emptied.
            Init ();
        }

        /// <summary>遠隔メールの受信者リスト</summary>
        public MailRecipientList    MailRecipientList  { get; }

        // 以下、プロパティ定義

        /// <summary>周期設定</summary>
        private DataInterval interval;
        /// <summary>周期設定</summary>
        public DataInterval Interval
        {
            get
            {
                return interval;
            }

            set
            {
                if ( interval == value ) {
                    return;
                }
                interval = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>基本定時刻の開始時</summary>
        private int baseHour;
        /// <summary>基本定時刻の開始時</summary>
        public int BaseHour
        {
            get
            {
                return baseHour;
            }

            set
            {
                if ( baseHour == value ) {
                    return;
                }
                baseHour = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>ログデータ記録設定</summary>
        private bool    isUseLog;
        /// <summary>ログデータ記録設定</summary>
        public bool IsUseLog
        {
            get
            {
                return isUseLog;
            }

            set
            {
                if ( isUseLog == value ) {
                    return;
                }
                isUseLog = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>計測データ記録ポイント数リスト</summary>
        public  MemMaxList  MemMaxList         { get; }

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
