/*
 * Holds the latest device status as bindable properties: update time, serial number, version,
 * device clock, battery voltage and measuring flag. Each setter ignores an equal value; otherwise
 * it raises PropertyChanged and sets IsModified, which nothing in this class clears. Clear
 * restores the starting values and is also run by the constructor.
 */
using System;
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// DM2Sの状態クラス
    /// </summary>
    public class DeviceStatus : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public DeviceStatus ()
        {
            // serialNum starts null and calendar starts at DateTime's default, so Clear changes
            // both through their setters and a new instance already has IsModified true.
            Clear();
        }

        /// <summary>メンバを初期化する</summary>
        public void Clear ()
        {
            // The field is set directly, so resetting the update time neither raises a notice nor
            // marks the object modified.
            lastUpdate      = null;
            SerialNum       = "";
            Version         = "";
            Calendar        = new DateTime ( 2000, 1, 1, 0, 0, 0 );
            BattValue       = 0;
            IsActMode       = false;
        }

        // 以下、プロパティ定義

        /// <summary>情報取得を開始した日時。まだ開始していない場合は null</summary>
        private DateTime? lastUpdate;
        public DateTime? LastUpdate
        {
            get
            {
                return lastUpdate;
            }

            set
            {
                if ( lastUpdate == value ) {
                    return;
                }
                lastUpdate = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>シリアルNo</summary>
        private string serialNum;
        public string SerialNum
        {
            get
            {
                return serialNum;
            }

            set
            {
                if ( serialNum == value ) {
                    return;
                }
                serialNum = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>Ver</summary>
        private string version;
        public string Version
        {
            get
            {
                return version;
            }

            set
            {
                if ( version == value ) {
                    return;
                }
                version = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>機器内で計時している日時</summary>
        private DateTime calendar;
        public DateTime Calendar
        {
            get
            {
                return calendar;
            }

            set
            {
                // The incoming value is cut to whole seconds before the comparison, so a value
                // that differs only below a second counts as unchanged; for example, 10:00:00.700
                // against a stored 10:00:00 raises nothing.
                if ( calendar == value.AddTicks ( -( value.Ticks % TimeSpan.TicksPerSecond ) ) ) {
                    return;
                }
                // Rebuilding the value from its parts drops the sub-second ticks, so the stored
                // clock always holds whole seconds, and the new DateTime has Kind Unspecified
                // whatever the input's Kind was.
                calendar = new DateTime (
                    value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second );
                OnPropertyChanged ();
            }
        }

        /// <summary>電池電圧値[V]</summary>
        private double battValue;
        public double BattValue
        {
            get
            {
                return battValue;
            }

            set
            {
                if ( battValue == value ) {
                    return;
                }
                battValue = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>計測中は true</summary>
        private bool isActmode;
        public bool IsActMode
        {
            get
            {
                return isActmode;
            }

            set
            {
                if ( isActmode == value ) {
                    return;
                }
                isActmode = value;
                OnPropertyChanged ();
            }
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
            // Handlers run before this line, so during a notification IsModified still holds its
            // earlier value.
            IsModified = true;
        }
    }
}
