/*
 * Maps each LogContent member to a Japanese label for the log view. The labels cover device start
 * and stop, contact-input detection and discard per channel, mail send and receive outcomes,
 * remote-control mail parsing, and TM communication results and retries. GetEnum and IsDefined
 * forward to EnumUtil, and LogContentDictionary holds every member with its label.
 */
using System;
using System.Collections.Generic;

namespace DM2S
{
    public static class LogContentExt
    {
        public static string GetText(this LogContent value)
        {
            switch (value)
            {
                case LogContent.EventCancel: return "イベントキャンセル";
                case LogContent.Boot: return "本体起動";
                case LogContent.ActOn: return "稼働モード開始成功";
                case LogContent.ActOff: return "稼働モード停止実行";

                case LogContent.UmBootNg: return "通信モジュール起動失敗";

                // The four channel variants let Log.SetContent turn the channel 1 member plus a
                // zero-based channel into the label with the matching channel number.
                case LogContent.CInDetect1: return "接点入力(1)ON検出";
                case LogContent.CInDetect2: return "接点入力(2)ON検出";
                case LogContent.CInDetect3: return "接点入力(3)ON検出";
                case LogContent.CInDetect4: return "接点入力(4)ON検出";

                case LogContent.CInIgnore1: return "接点入力(1)ON破棄";
                case LogContent.CInIgnore2: return "接点入力(2)ON破棄";
                case LogContent.CInIgnore3: return "接点入力(3)ON破棄";
                case LogContent.CInIgnore4: return "接点入力(4)ON破棄";

                case LogContent.MailSendOk: return "メール送信成功";
                case LogContent.MailSendNg: return "メール送信失敗";
                case LogContent.MailSendRetry: return "メール送信リトライ";

                case LogContent.MailRecvOk: return "メール受信成功";
                case LogContent.MailRecvNg: return "メール受信失敗";
                case LogContent.RemoteMailNg: return "遠隔制御メール解析失敗";

                case LogContent.TmSyncNg: return "TM通信 時計同期失敗";
                case LogContent.TmDataNg: return "TM通信 データ取得失敗";
                case LogContent.TmMemClearOk: return "TM通信 メモリ初期化実行";
                case LogContent.TmMemClearNg: return "TM通信 メモリ初期化失敗";
                case LogContent.TmIntervalOk: return "TM通信 インターバル変更実行";
                case LogContent.TmIntervalNg: return "TM通信 インターバル変更失敗";

                case LogContent.TmTimeoutRetry: return "TIMEOUTリトライ";
                case LogContent.TmNoTextRetry: return "TEXTERRリトライ";
                case LogContent.TmNakRetry: return "NAKERRリトライ";
                case LogContent.TmBusyRetry: return "BUSYリトライ";
                // Any member not listed here, and any cast integer, yields an empty label.
                default: return "";
            }
        }

        public static LogContent GetEnum(int value)
        {
            return EnumUtil.GetEnum<LogContent>(value);
        }

        public static LogContent GetEnum(string value)
        {
            return EnumUtil.GetEnum<LogContent>(value);
        }

        public static bool IsDefined(object value)
        {
            return EnumUtil.IsDefined<LogContent>(value);
        }
    }
    /// <summary>
    /// Keyed by nullable LogContent so Log.Content can index it without a cast. A null Content
    /// still cannot be looked up, because Dictionary rejects null keys, so callers must check for
    /// it first.
    /// </summary>
    public class LogContentDictionary : Dictionary<LogContent?, string>
    {
        public LogContentDictionary()
        {
            foreach (LogContent type in Enum.GetValues(typeof(LogContent)))
            {
                Add(type, type.GetText());
            }
        }
    }
}
