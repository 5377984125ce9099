/*
 * Holds the other settings: retry count, battery voltage limit, recovery delay and clock offset,
 * each with bounds exposed as static properties. The limit and the delay also have integer Value
 * properties that convert to and from steps of 0.1 and 10, so an editor can work in whole steps.
 * Setters ignore equal values and otherwise raise PropertyChanged, and none of them clamps to the
 * bounds.
 */
using System;
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ　共通設定クラス
    /// その他設定
    /// </summary>
    public class SettingsBasicOther : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SettingsBasicOther ()
        {
            Init ();
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        {
            // The constructor runs Init, so a new instance already holds 2 retries, a limit of
            // 11.2, a delay of 40 and an offset of 0.
            RetryMax        = 2;        // プロパティ変更通知の発動のため
            BattLimit       = 11.2;     // プロパティ変更通知の発動のため
            DelayTime       = 40;       // プロパティ変更通知の発動のため
            OffsetTime      = 0;        // プロパティ変更通知の発動のため
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            Init ();
        }

        // 以下、プロパティ定義

        /// <summary>通報リトライ回数</summary>
        private int retryMax;
        /// <summary>通報リトライ回数</summary>
        public int RetryMax
        {
            get
            {
                return retryMax;
            }

            set
            {
                if ( retryMax == value ) {
                    return;
                }
                retryMax = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>通報リトライ回数の最大値</summary>
        public static int RetryMaxMax
        {
            get { return 9; }
        }

        /// <summary>通報リトライ回数の最小値</summary>
        public static int RetryMaxMin
        {
            get { return 0; }
        }

        /// <summary>通報制限電圧</summary>
        private double   battLimit;
        /// <summary>通報制限電圧</summary>
        public double BattLimit
        {
            get
            {
                return battLimit;
            }

            set
            {
                if ( battLimit == value ) {
                    return;
                }
                battLimit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>電池残量自動校正設定値（通報制限電圧）設定値</summary>
        public int BattLimitValue
        {
            get
            {
                // Dividing by 0.1 can land just off a whole number in floating point, for example
                // with 11.2 / 0.1, so rounding away from zero gives 112 where truncation could
                // give 111.
                return (int)Math.Round ( ( BattLimit / BattLimitUnit ), 0, MidpointRounding.AwayFromZero );
            }
            set
            {
                // Writing 112 stores about 11.2 through the BattLimit setter, so the notice
                // carries the name BattLimit and none is raised under BattLimitValue.
                BattLimit = value * BattLimitUnit;
            }
        }

        /// <summary>電池残量自動校正設定値（通報制限電圧）の最大値</summary>
        public static double BattLimitMax
        {
            // In steps of 0.1, these bounds span 0 to 200.
            get { return 20; }
        }

        /// <summary>電池残量自動校正設定値（通報制限電圧）の最小値</summary>
        public static double BattLimitMin
        {
            get { return 0; }
        }

        /// <summary>電池残量自動校正設定値（通報制限電圧）の単位</summary>
        public static double BattLimitUnit
        {
            get { return 0.1; }
        }

        /// <summary>復帰遅延時間</summary>
        private int delayTime;
        /// <summary>復帰遅延時間</summary>
        public int DelayTime
        {
            get
            {
                return delayTime;
            }

            set
            {
                if ( delayTime == value ) {
                    return;
                }
                delayTime = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>復帰遅延時間設定値</summary>
        public int DelayTimeValue
        {
            get
            {
                // Integer division drops any remainder, so a DelayTime of 45 reads as 4, and
                // writing 4 back stores 40.
                return DelayTime / DelayTimeUnit;
            }
            set
            {
                DelayTime = value * DelayTimeUnit;
            }
        }

        /// <summary>復帰遅延時間の最大値</summary>
        public static int DelayTimeMax
        {
            // In steps of 10, this maximum is a Value of 180.
            get { return 1800; }
        }

        /// <summary>復帰遅延時間の最小値</summary>
        public static int DelayTimeMin
        {
            get { return 0; }
        }

        /// <summary>復帰遅延時間の単位</summary>
        public static int DelayTimeUnit
        {
            get { return 10; }
        }

        /// <summary>機器時計と通常動作開始のずれ(補正）</summary>
        private int offsetTime;
        /// <summary>機器時計と通常動作開始のずれ(補正）</summary>
        public int OffsetTime
        {
            get
            {
                return offsetTime;
            }

            set
            {
                if ( offsetTime == value ) {
                    return;
                }
                offsetTime = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>機器時計と通常動作開始のずれ(補正）の最大値</summary>
        public static int OffsetTimeMax
        {
            get { return 3600; }
        }

        /// <summary>機器時計と通常動作開始のずれ(補正）の最小値</summary>
        public static int OffsetTimeMin
        {
            // The offset may be negative; it is the only setting in this class whose range spans
            // both sides of zero.
            get { return -3600; }
        }

        /////////////////////////////////////////////////////////
        // プロッパティ変更通知
        /////////////////////////////////////////////////////////

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This class keeps no IsModified flag; SettingsBasic's handler sets its own flag on each
        /// notice.
        /// </summary>
        private void OnPropertyChanged ( [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "" )
        {
            if ( PropertyChanged != null ) {
                PropertyChanged ( this, new PropertyChangedEventArgs ( propertyName ) );
            }
        }
    }
}
