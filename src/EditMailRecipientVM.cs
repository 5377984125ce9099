/*
 * Copies one MailRecipient into editable, validated properties for the recipient dialog. The
 * SettingType given at construction picks the window title and decides whether the per-channel
 * link flags are used; only Tuho uses them. MailAddress and Note are checked as they change. The
 * caller reads the edited values back after the dialog returns true.
 */
using System;
using System.Text;

namespace DM2S
{
    /// <summary>
    /// EditMailRecipientV のビューモデルです。
    /// </summary>
    public class EditMailRecipientVM : BindableBase
    {
        /// <summary>
        /// This value is fixed for the life of the view model; both Title and IsUseChLink read it.
        /// </summary>
        private readonly SettingType settingType;
        private string mailAddress;
        private AddressType addressType;
        private string note;

        /// <summary>
        /// プロパティー：アドレス・タイプ・ディクショナリー
        /// </summary>
        public AddressTypeDictionary AddressTypeDef { get; } = new AddressTypeDictionary();

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="model">該当するメール宛先</param>
        public EditMailRecipientVM(MailRecipient model, SettingType type)
        {
            this.settingType = type;
            // A setting type other than the three listed leaves Title null.
            switch (this.settingType)
            {
                case SettingType.Teiki:
                    Title = $"定期通知 メール宛先 ({model.Number}) の編集";
                    break;
                case SettingType.Tuho:
                    Title = $"警報通報 メール宛先 (Group{model.Group}-{model.Number}) の編集";
                    break;
                case SettingType.Data:
                    Title = $"データ送信 メール宛先 ({model.Number}) の編集";
                    break;
            }
            // These are raised explicitly because neither Title nor IsUseChLink has a setter that
            // would announce the change.
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(IsUseChLink));
            // Going through the setters validates the copied address and note straight away.
            MailAddress         = model.MailAddress;
            AddressType         = model.AddressType;
            Note                = model.Note;
            // The array holds one flag per link in the model. Each flag is placed by its link's
            // own Index, so a link with Index 2 sets the third flag.
            ChLinkArray         = new bool[model.ChLinkList.Count];
            foreach (var chLink in model.ChLinkList)
            {
                ChLinkArray[chLink.Index] = chLink.IsLink;
            }
        }

        /// <summary>
        /// プロパティー：ウインドウのタイトル文字列
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// プロパティー：メールアドレス
        /// </summary>
        public string MailAddress
        {
            get { return mailAddress; }
            set
            {
                if (mailAddress == value) { return; }
                mailAddress = value;
                OnPropertyChanged(nameof(MailAddress));
                OnPropertyChanged(nameof(MailAddressByteCount));
                // The byte limit is checked first, then the format. The first failure is recorded
                // and later checks are skipped, so an over-long address reports only the length
                // error.
                string e = "";
                e = TextChecker.CheckByteCount(MailAddress, MailAddressMaxByte, System.Text.Encoding.UTF8);
                if (e != "") { SetError(nameof(MailAddress), e); return; }
                // An empty address passes, so the dialog can return with no address; the Teiki tab
                // treats that as clearing the entry.
                e = TextChecker.CheckMailAddress(MailAddress);
                if (e != "") { SetError(nameof(MailAddress), e); return; }
                if (e == "") { ClearError(nameof(MailAddress)); }            // 直前のエラー状態をクリアー
            }
        }

        /// <summary>
        /// プロパティー：メールアドレスの文字バイト数
        /// </summary>
        public int MailAddressByteCount {  get { return System.Text.Encoding.UTF8.GetBytes(MailAddress).Length; } }

        /// <summary>
        /// プロパティー：メールアドレスの文字最大バイト数
        /// </summary>
        public int MailAddressMaxByte { get { return MailRecipient.MailAddressMaxByte; } }

        /// <summary>
        /// プロパティー：アドレス・タイプ
        /// </summary>
        public AddressType AddressType
        {
            get { return addressType; }
            set
            {
                // AddressType is stored without any check.
                if (addressType == value) { return; }
                addressType = value;
                OnPropertyChanged(nameof(AddressType));
            }
        }

        /// <summary>
        /// プロパティー：備考
        /// </summary>
        public string Note
        {
            get { return note; }
            set
            {
                if (note == value) { return; }
                note = value;
                OnPropertyChanged(nameof(Note));
                OnPropertyChanged(nameof(NoteByteCount));
                string e = "";
                // Note has only a UTF-8 byte limit; any characters are allowed.
                e = TextChecker.CheckByteCount(Note, NoteMaxByte, System.Text.Encoding.UTF8);
                if (e != "") { SetError(nameof(Note), e); return; }
                if (e == "") { ClearError(nameof(Note)); }            // 直前のエラー状態をクリアー
            }
        }

        /// <summary>
        /// プロパティー：備考の文字バイト数
        /// </summary>
        public int NoteByteCount { get { return System.Text.Encoding.UTF8.GetBytes(Note).Length; } }

        /// <summary>
        /// プロパティー：備考の文字最大バイト数
        /// </summary>
        public int NoteMaxByte { get { return MailRecipient.NoteMaxByte; } }

        /// <summary>
        /// プロパティー：通知条件・ｃｈリンク
        /// </summary>
        public bool[] ChLinkArray { get; }

        /// <summary>
        /// プロパティー：通知条件・ｃｈリンクを使用するか
        /// </summary>
        public bool IsUseChLink { get { return (settingType == SettingType.Tuho); } }

    }
}
