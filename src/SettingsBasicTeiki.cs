/*
 * Holds the scheduled-notice part of the basic settings: a recipient list, the mail content and
 * the hour to send. It raises PropertyChanged itself for the two settable properties, each guarded
 * so an equal value raises nothing. Init empties the recipient list in place and resets the
 * content and hour, and Clear only calls Init. The recipient list is get-only, so the same
 * instance is kept for the object's lifetime.
 */
using System.ComponentModel;    // プロッパティ変更通知

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ　共通設定クラス
    /// 定時設定
    /// </summary>
    public class SettingsBasicTeiki : INotifyPropertyChanged
    {
        /// <summary>コンストラクタ</summary>
        public SettingsBasicTeiki ()
        {
            // リスト作成
            MailRecipientList   = new MailRecipientList ( 5 );
        }

        /// <summary>メンバを初期化する</summary>
        public void Init ()
        {
            // Cleared in place rather than replaced, since the property has no setter and anything
            // bound to the list keeps the same instance.
            MailRecipientList.Clear (   );  // 初期化

            MailContent     = new MailContent ( 0 );    // プロパティ変更通知の発動のため
            // The guard in the setter means a notice is raised only if the hour was not already 0.
            TeikiHour       = 0;                        // プロパティ変更通知の発動のため
        }

        /// <summary>メンバを初期化する。ファイルから復帰するときの初期化</summary>
        public void Clear ()
        {
            // Identical to Init, so both leave the object in the same state.
            Init ();
        }

        /// <summary>定時メールの受信者リスト</summary>
        public MailRecipientList    MailRecipientList  { get; }

        // 以下、プロパティ定義

        /// <summary>定時メール内容</summary>
        private MailContent mailContent = new MailContent ( 0 );
        /// <summary>定時メール内容</summary>
        public MailContent MailContent
        {
            get
            {
                return mailContent;
            }

            set
            {
                // Compared with ==, so assigning an object equal to the current one raises no
                // notice.
                if ( mailContent == value ) {
                    return;
                }
                mailContent = value;
                OnPropertyChanged ();
            }
        }

        /// <summary>定時送信時（０～２３）</summary>
        private int teikiHour;
        /// <summary>定時送信時（０～２３）</summary>
        public int TeikiHour
        {
            get
            {
                return teikiHour;
            }

            set
            {
                // The setter accepts any int; the 0 to 23 range is not checked here, so callers
                // must keep to it.
                if ( teikiHour == value ) {
                    return;
                }
                teikiHour = value;
                OnPropertyChanged ();
            }
        }

        /////////////////////////////////////////////////////////
        // プロッパティ変更通知
        /////////////////////////////////////////////////////////

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged ( [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "" )
        {
            // With no subscribers the event is null, so the check keeps the call from failing.
            if ( PropertyChanged != null ) {
                PropertyChanged ( this, new PropertyChangedEventArgs ( propertyName ) );
            }
        }
    }
}
