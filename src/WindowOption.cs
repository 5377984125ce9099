/*
 * Holds the font size ratio used for window display and copies it to and from
 * Sys.AppSettingsOption: Load reads the stored ratio and Save writes it back. CreateClone returns
 * an independent instance with the same ratio.
 */
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DriverClass
    /// ＤＭ－２Ｓ　ウインドウ表示補正クラス
    /// </summary>
    public class WindowOption : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public WindowOption ()
        {
        }

        /// <summary>ロードする</summary>
        public void Load ()
        {
            // Until Load runs, the ratio is 0, not the standard 100.
            FontSizeRatio   = Sys.AppSettingsOption.FontSizeRatio;
        }

        /// <summary>セーブする</summary>
        public void Save ()
        {
            Sys.AppSettingsOption.FontSizeRatio   = FontSizeRatio;
        }

        /// <summary>コピーのインスタンスを生成する</summary>
        public WindowOption CreateClone ()
        {
            WindowOption inst = new WindowOption ();

            // The copy gets the value but none of this instance's PropertyChanged subscribers,
            // because it starts with no handlers.
            inst.FontSizeRatio      = FontSizeRatio;

            return inst;
        }

        // 以下、プロパティ定義

        /// <summary>フォント補正[%]。 標準 = 100</summary>
        private int fontSizeRatio;
        /// <summary>フォント補正[%]。 標準 = 100</summary>
        public int FontSizeRatio
        {
            get
            {
                return fontSizeRatio;
            }

            set
            {
                // Equal values raise nothing, and this class keeps no modified flag.
                if ( fontSizeRatio == value ) {
                    return;
                }
                fontSizeRatio = value;
                OnPropertyChanged ();
            }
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
