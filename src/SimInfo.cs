/*
 * Holds the SIM details read from the device: last update time, serial number, phone number, IMSI
 * and ICCID. Each setter ignores an equal value; otherwise it raises PropertyChanged and sets
 * IsModified. Clear restores empty values and also runs from the constructor.
 */
using System;
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// SIM情報クラス
    /// </summary>
    public class SimInfo : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SimInfo ()
        {
            // The serial number and the three identifiers start as null fields, so Clear's empty
            // strings count as changes and a new instance already has IsModified true.
            Clear();
        }

        /// <summary>メンバを初期化する</summary>
        public void Clear ()
        {
            // This goes through the setter, so resetting a time that was set raises a notice and
            // marks the object modified.
            LastUpdate      = null;
            SerialNum       = "";
            MSISDN          = "";
            IMSI            = "";
            ICCID           = "";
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
                // Two nullable DateTime values compare equal when both are null or both hold the
                // same time.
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

        /// <summary>電話番号</summary>
        private string msisdn;
        /// <summary>
        /// The phone number and the other identifiers are kept as plain strings, with no format
        /// check.
        /// </summary>
        public string MSISDN
        {
            get
            {
                return msisdn;
            }

            set
            {
                if ( msisdn == value ) {
                    return;
                }
                msisdn = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>ＩＭＳＩ</summary>
        private string imsi;
        public string IMSI
        {
            get
            {
                return imsi;
            }

            set
            {
                if ( imsi == value ) {
                    return;
                }
                imsi = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>ＩＣＣＩＤ</summary>
        private string iccid;
        public string ICCID
        {
            get
            {
                return iccid;
            }

            set
            {
                if ( iccid == value ) {
                    return;
                }
                iccid = value;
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
            // Handlers run before this line, and nothing in this class resets the flag to false.
            IsModified = true;
        }
    }
}
