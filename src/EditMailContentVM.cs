/*
 * Holds a subject and body copied from a MailContent for the edit dialog, and checks each against
 * its UTF-8 byte limit as it is typed. Each setter stores the value and announces both the text
 * and its byte count. It then records or clears an error for that property.
 */
using System.Text;

namespace DM2S
{
    /// <summary>
    /// EditMailContentV のビューモデルです。
    /// </summary>
    public class EditMailContentVM : BindableBase
    {
        private string subject;
        private string body;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="model">該当するメール本文データ</param>
        public EditMailContentVM(MailContent model)
        {
            // Assigning through the setters runs the byte checks at once, so a stored text that is
            // already over its limit shows an error as soon as the dialog opens.
            Subject         = model.Subject;
            Body            = model.Body;
        }

        /// <summary>
        /// プロパティー：件名
        /// </summary>
        public string Subject
        {
            get { return subject; }
            set
            {
                if (subject == value) { return; }
                // The value is kept even when it fails the check; the error only flags it.
                subject = value;
                OnPropertyChanged(nameof(Subject));
                OnPropertyChanged(nameof(SubjectByteCount));
                string e = "";
                // Counts UTF-8 bytes, not characters: ten kana characters take three bytes each,
                // so 30 bytes are compared with SubjectMaxByte.
                e = TextChecker.CheckByteCount(Subject, SubjectMaxByte, System.Text.Encoding.UTF8);
                if (e != "") { SetError(nameof(Subject), e); return; }
                if (e == "") { ClearError(nameof(Subject)); }            // 直前のエラー状態をクリアー
            }
        }

        /// <summary>
        /// プロパティー：件名の文字バイト数
        /// </summary>
        public int SubjectByteCount { get { return System.Text.Encoding.UTF8.GetBytes(Subject).Length; } }

        /// <summary>
        /// プロパティー：件名の文字最大バイト数
        /// </summary>
        public int SubjectMaxByte { get { return MailContent.SubjectMaxByte; } }

        /// <summary>
        /// プロパティー：本文
        /// </summary>
        public string Body
        {
            get { return body; }
            set
            {
                if (body == value) { return; }
                body = value;
                OnPropertyChanged(nameof(Body));
                OnPropertyChanged(nameof(BodyByteCount));
                string e = "";
                // This is the same check as for the subject, against BodyMaxByte; line breaks
                // entered in the multi-line box count as bytes too.
                e = TextChecker.CheckByteCount(Body, BodyMaxByte, System.Text.Encoding.UTF8);
                if (e != "") { SetError(nameof(Body), e); return; }
                if (e == "") { ClearError(nameof(Body)); }            // 直前のエラー状態をクリアー
            }
        }

        /// <summary>
        /// プロパティー：本文の文字バイト数
        /// </summary>
        public int BodyByteCount { get { return System.Text.Encoding.UTF8.GetBytes(Body).Length; } }

        /// <summary>
        /// プロパティー：本文の文字最大バイト数
        /// </summary>
        public int BodyMaxByte { get { return MailContent.BodyMaxByte; } }

    }
}
