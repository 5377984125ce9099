/*
 * Holds the alarm notification settings: a recipient list, a list of per-channel mail contents and
 * two alarm timing values. Init refills every content entry with default text, while Clear empties
 * both lists for a restore from a file. CInTime is a double that is also exposed as whole 0.2
 * steps through CInTimeValue.
 */
using System;
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ　共通設定クラス
    /// 通報設定
    /// </summary>
    public class SettingsBasicTuho : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SettingsBasicTuho ()
        {
            // リスト作成
            MailRecipientList   = new MailRecipientList ( 20 );
            // The constructor does not run Init; SettingsBasic calls it before subscribing to
            // these lists.
            MailContentList     = new MailContentList   (    );
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        {
            MailRecipientList.Clear (   );  // 初期化

            // 初期化
            for ( int i = 0; i < MailContentList.Count; i++ ) {
                // Each index below the list's current count gets a new entry through Replace; for
                // i = 0, the subject and body name CH1, and a list with no entries leaves the loop
                // with nothing to do.
                MailContentList.Replace ( new MailContent ( i,
                    string.Format ( "DM-2 警報通報メール (CH{0})", i + 1 ),
                    string.Format ( "DM-2 警報通報メールです。\r\nCH{0}で警報が発生しました。\r\n", i + 1 ) ) );
            }

            CInTime         = 1;        // プロパティ変更通知の発動のため
            CInSpan         = 0;        // プロパティ変更通知の発動のため
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            MailRecipientList.Clear ();
            // Unlike Init, this empties the contents rather than refilling them with default text.
            MailContentList.Clear   ();

            CInTime         = 1;        // プロパティ変更通知の発動のため
            CInSpan         = 0;        // プロパティ変更通知の発動のため
        }

        /// <summary>遠隔メールの受信者リスト</summary>
        public MailRecipientList   MailRecipientList   { get; }

        /// <summary>遠隔メール内容リスト</summary>
        public MailContentList     MailContentList     { get; }

        // 以下、プロパティ定義

        /// <summary>警報発生確認時間</summary>
        private double   cinTime;
        /// <summary>警報発生確認時間</summary>
        public double CInTime
        {
            get
            {
                return cinTime;
            }

            set
            {
                if ( cinTime == value ) {
                    return;
                }
                cinTime = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>警報発生確認時間設定値</summary>
        public int CInTimeValue
        {
            get
            {
                // For the default CInTime of 1 this gives 1 / 0.2 = 5 steps, and rounding away
                // from zero corrects a quotient that floating point leaves just short of a whole
                // number.
                return (int)Math.Round ( ( CInTime / CInTimeUnit ), 0, MidpointRounding.AwayFromZero );
            }
            set
            {
                // Writing 5 stores about 1 through the CInTime setter, which raises the notice
                // under the name CInTime.
                CInTime = value * CInTimeUnit;
            }
        }

        /// <summary>警報発生確認時間の最大値</summary>
        public static double CInTimeMax
        {
            get { return 10; }
        }

        /// <summary>警報発生確認時間の最小値</summary>
        public static double CInTimeMin
        {
            // The minimum and the unit are both 0.2, so valid step values run from 1 to 50.
            get { return 0.2; }
        }

        /// <summary>警報発生確認時間の単位</summary>
        public static double CInTimeUnit
        {
            get { return 0.2; }
        }

        /// <summary>警報確認時間</summary>
        private int cinSpan;
        /// <summary>警報確認時間</summary>
        public int CInSpan
        {
            get
            {
                return cinSpan;
            }

            set
            {
                if ( cinSpan == value ) {
                    return;
                }
                cinSpan = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>警報確認時間の最大値</summary>
        public static int CInSpanMax
        {
            // CInSpan is an integer with no step conversion, and its setter does not clamp to 0
            // through 43200.
            get { return 43200; }
        }

        /// <summary>警報確認時間の最小値</summary>
        public static int CInSpanMin
        {
            get { return 0; }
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
