/*
 * Groups the five parts of the basic device settings (scheduled, alarm, flash data, remote and
 * other) and tracks whether any of them changed. The constructor first resets the parts, then
 * subscribes to their property notices and to the collection notices of their mail and memory
 * lists; each handler only sets IsModified. Init and Clear forward to the same method on every
 * part.
 */
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ　共通設定クラス
    /// </summary>
    public class SettingsBasic : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SettingsBasic ()
        {
            // The part properties are already built by their initializers here, and resetting them
            // before subscribing keeps the initial values from marking the settings modified.
            Init ();

            Teiki.PropertyChanged += (sender, e) => EventPropertyChanged ( e );
            Tuho.PropertyChanged += (sender, e) => EventPropertyChanged ( e );
            Data.PropertyChanged += (sender, e) => EventPropertyChanged ( e );
            Remote.PropertyChanged += (sender, e) => EventPropertyChanged ( e );
            Other.PropertyChanged += (sender, e) => EventPropertyChanged ( e );

            // Adding or removing list items raises no PropertyChanged on the owning part, so the
            // lists are watched on their own.
            Teiki.MailRecipientList.CollectionChanged += (sender, e) => EventCollectionChanged ( e );
            Tuho.MailRecipientList.CollectionChanged += (sender, e) => EventCollectionChanged ( e );
            Tuho.MailContentList.CollectionChanged += (sender, e) => EventCollectionChanged ( e );
            Data.MailRecipientList.CollectionChanged += (sender, e) => EventCollectionChanged ( e );
            Data.MemMaxList.CollectionChanged += (sender, e) => EventCollectionChanged ( e );
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        {
            // Called again after construction, any value these resets change sets IsModified
            // through the handlers.
            Teiki.Init ();
            Tuho.Init ();
            Data.Init ();
            Remote.Init ();
            Other.Init ();
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            Teiki.Clear ();
            Tuho.Clear ();
            Data.Clear ();
            Remote.Clear ();
            Other.Clear ();
        }

        /// <summary>定時設定</summary>
        public SettingsBasicTeiki  Teiki        { get; } = new SettingsBasicTeiki () ;

        /// <summary>通報設定</summary>
        public SettingsBasicTuho   Tuho         { get; } = new SettingsBasicTuho  () ;

        /// <summary>フラッシュ型データ設定</summary>
        public SettingsBasicData   Data         { get; } = new SettingsBasicData  () ;

        /// <summary>遠隔設定</summary>
        public SettingsBasicRemote Remote       { get; } = new SettingsBasicRemote() ;

        /// <summary>その他設定</summary>
        public SettingsBasicOther  Other        { get; } = new SettingsBasicOther () ;

        /// <summary>情報が更新された時に true</summary>
        public bool IsModified { get; set; }

        /// <summary>プロパティ変更イベント</summary>
        private void EventPropertyChanged ( PropertyChangedEventArgs e )
        {
            // The event arguments are ignored: a change in any part sets the same flag, and only
            // outside code can reset it.
            IsModified = true;
        }

        /// <summary>コレクション変更イベント</summary>
        private void EventCollectionChanged ( System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            IsModified = true;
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
