/*
 * Holds the remote settings: reporting interval, base hour and device name, each a notifying
 * property that ignores equal values. The constructor runs Init, and Clear simply repeats it, so a
 * restore from a file starts from the same defaults as a factory reset.
 */
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ　共通設定クラス
    /// 遠隔設定
    /// </summary>
    public class SettingsBasicRemote : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SettingsBasicRemote ()
        {
            Init ();
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        { 
            // Interval H001 and base hour 0 match the defaults of the flash data part.
            Interval        = RemoteInterval.H001; // プロパティ変更通知の発動のため
            BaseHour        = 0; // プロパティ変更通知の発動のため
            // A new instance's name field is null, so setting it to an empty string counts as a
            // change and raises a notice during construction, before any listener exists.
            DeviceName      = ""; // プロパティ変更通知の発動のため
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            Init ();
        }

        // 以下、プロパティ定義

        /// <summary>遠隔定周期設定</summary>
        private RemoteInterval interval;
        /// <summary>遠隔定周期設定</summary>
        public RemoteInterval Interval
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

        /// <summary>遠隔定時刻の開始時</summary>
        private int baseHour;
        /// <summary>遠隔定時刻の開始時</summary>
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

        /// <summary>機器名称</summary>
        private string deviceName;
        /// <summary>機器名称</summary>
        public string DeviceName
        {
            get
            {
                return deviceName;
            }

            set
            {
                if ( deviceName == value ) {
                    return;
                }
                deviceName = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>機器名称の最大文字数</summary>
        public static int DeviceNameMaxByte
        {
            // The DeviceName setter does not check this byte limit.
            get { return 55; }
        }

        /////////////////////////////////////////////////////////
        // プロッパティ変更通知
        /////////////////////////////////////////////////////////

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the property name, for example Interval, and SettingsBasic
        /// uses the notice only to set its modified flag.
        /// </summary>
        private void OnPropertyChanged ( [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "" )
        {
            if ( PropertyChanged != null ) {
                PropertyChanged ( this, new PropertyChangedEventArgs ( propertyName ) );
            }
        }
    }
}
