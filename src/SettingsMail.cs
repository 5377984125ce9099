/*
 * Holds the mail send and receive settings and sets IsModified when either part reports a property
 * change. The constructor resets both parts before subscribing, so the reset values do not count
 * as a change. Init and Clear forward to both parts.
 */
namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ 遠隔メール設定クラス
    /// </summary>
    public class SettingsMail
    {
        /// <summary>コンストラクタ</summary>
        public SettingsMail ()
        {
            Init ();

            Smtp.PropertyChanged += EventPropertyChanged;
            Pop.PropertyChanged += EventPropertyChanged;
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        {
            Smtp.Init ();
            Pop.Init ();
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            Smtp.Clear ();
            Pop.Clear ();
        }

        /// <summary>遠隔メール送信設定</summary>
        public  SettingsMailSmtp   Smtp           { get; } = new SettingsMailSmtp () ;

        /// <summary>遠隔メール受信設定</summary>
        public  SettingsMailPop    Pop            { get; } = new SettingsMailPop  () ;

        /// <summary>情報が更新された時に true</summary>
        public bool IsModified { get; set; }

        /// <summary>プロパティ変更イベント</summary>
        private void EventPropertyChanged ( object sender, System.ComponentModel.PropertyChangedEventArgs e )
        {
            // The flag is only set here and never cleared.
            IsModified = true;
        }
    }
}
