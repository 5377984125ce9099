/*
 * Holds the subject and body of one notification mail as an immutable value, keyed by a zero-based
 * index with a one-based Number. It also exposes static byte limits for both texts.
 */
using System;

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// ＤＭ－２Ｓ　通報メール内容クラス
    /// </summary>
    public class MailContent
    {
        /// <summary>コンストラクタ</summary>
        public MailContent ( int index ) : this ( index, "", "" )
        {
        }

        /// <summary>コンストラクタ</summary>
        public MailContent ( int index, string subject, string body )
        {
            Index = index;
            // Index 2, for example, gives Number 3.
            Number = index + 1;
            Subject = subject;
            Body = body;
        }

        /// <summary>群 - 1 (内部で使用)</summary>
        public int Index         { get; }

        /// <summary>群</summary>
        public int Number        { get; }

        // 以下、プロパティ定義

        /// <summary>件名</summary>
        public string Subject     { get; }

        /// <summary>件名の最大バイト数</summary>
        public static int SubjectMaxByte
        {
            // The limits count bytes, not characters, and the constructor does not check the
            // subject or body against 63 or 127.
            get { return 63; }
        }

        /// <summary>本文</summary>
        public string Body        { get; }

        /// <summary>本文の最大バイト数</summary>
        public static int BodyMaxByte
        {
            get { return 127; }
        }
    }
}
