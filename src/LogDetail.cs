/*
 * Holds the Japanese explanation text for each LogDetail, the longer reason attached to a log
 * entry through Log.SetDetail. The texts fall into groups: communication module start, clock sync,
 * init and setup failures; a missing mail recipient; SMTP and POP errors; rejected remote-control
 * mail; TM communication errors; the operating switch position; and which kind of remote-control
 * mail arrived. GetEnum and IsDefined forward to EnumUtil, and LogDetailDictionary lists every
 * member with its text.
 */
using System;
using System.Collections.Generic;

namespace DM2S
{
    public static class LogDetailExt
    {
        public static string GetText(this LogDetail value)
        {
            switch (value)
            {
                // The four start failures share the same opening sentence and differ only in the
                // cause appended: none, a bad response, a SIM card that is not recognised, or no
                // coverage.
                case LogDetail.ErrUmPowFail: return "通信モジュールの起動に失敗しました。";
                case LogDetail.ErrUmPowBadAnswer: return "通信モジュールの起動に失敗しました。応答不良です。";
                case LogDetail.ErrUmPowBadSim: return "通信モジュールの起動に失敗しました。SIMカードが認識できません。";
                case LogDetail.ErrUmPowBadAnt: return "通信モジュールの起動に失敗しました。圏外です。";

                case LogDetail.ErrUmSyncBadAnswer: return "通信モジュールの時計同期に失敗しました。応答不良です。";
                case LogDetail.ErrUmSyncBadValue: return "通信モジュールの時計同期に失敗しました。時計情報を取得できません";

                case LogDetail.ErrUmInitBadAnswer: return "通信モジュールの初期設定に失敗しました。応答不良です。";

                case LogDetail.ErrUmCmdBadAnswer: return "通信モジュールの設定に失敗しました。応答不良です。";

                case LogDetail.ErrMailNoRcpt: return "宛先がありません。";

                case LogDetail.ErrSmtpBusy: return "ネットワークがビジー状態です。";
                case LogDetail.ErrSmtpOverSize: return "メールサイズ超過です。";
                case LogDetail.ErrSmtpTimeout: return "応答タイムアウトです。";
                case LogDetail.ErrSmtpTransFail: return "メールの転送に失敗しました。";
                // ErrSmtpNetErr and ErrPopNetErr return identical text, as do the two
                // authentication errors, so the text alone does not distinguish SMTP from POP.
                case LogDetail.ErrSmtpNetErr: return "ネットワークエラーです。";
                case LogDetail.ErrSmtpServerErr: return "SMTPサーバーへのアクセスに失敗しました。";
                case LogDetail.ErrSmtpAuthErr: return "ユーザー認証に失敗しました。";

                case LogDetail.ErrPopFsErr: return "通信モジュールのストレージエラーです。";
                case LogDetail.ErrPopNetErr: return "ネットワークエラーです。";
                case LogDetail.ErrPopServerErr: return "POPサーバーへのアクセスに失敗しました。";
                case LogDetail.ErrPopAuthErr: return "ユーザー認証に失敗しました。";

                case LogDetail.ErrRemoteBadFormat: return "認識できない書式です。";
                case LogDetail.ErrRemoteBadSerialNum: return "製造番号が一致しません。";
                case LogDetail.ErrRemoteBadDevice: return "端末識別名が一致しません。";
                case LogDetail.ErrRemoteBadReply: return "返信アドレスが不正です。";

                // The TM errors cover line, protocol and reply-parsing faults. ErrTmBadCh is the
                // case where the target channel is configured as a contact input.
                case LogDetail.ErrTmDiscon: return "断線を検知しました。";
                case LogDetail.ErrTmRemain: return "未送信データがあるため処理を実行できません。";
                case LogDetail.ErrTmTimeout: return "受信タイムアウト。";
                case LogDetail.ErrTmNoText: return "返信テキスト無し。";
                case LogDetail.ErrTmNak: return "NAK受信エラー。";
                case LogDetail.ErrTmBadCode: return "通信異常。";
                case LogDetail.ErrTmBadBcc: return "BCCエラー。";
                case LogDetail.ErrTmBusy: return "ビジー状態。";
                case LogDetail.ErrTmBadText: return "返信テキスト解析不良。";
                case LogDetail.ErrTmBadCh: return "対象CHが接点入力に設定されています。";
                case LogDetail.ErrTmBadType: return "機器タイプ不一致。";

                // These two describe the operating switch position rather than an error.
                case LogDetail.ActMode: return "稼働スイッチ = 稼働モード。";
                case LogDetail.SetMode: return "稼働スイッチ = 設定モード。";

                case LogDetail.RemoteTypeSet: return "「設定変更」遠隔制御メール受信。";
                case LogDetail.RemoteTypeGet: return "「設定取得」遠隔制御メール受信。";
                case LogDetail.RemoteTypeLog: return "「ログ取得」遠隔制御メール受信。";
                case LogDetail.RemoteTypeInt: return "「周期変更」遠隔制御メール受信。";
                case LogDetail.RemoteTypePos: return "「データ取得位置巻き戻し」遠隔制御メール受信";

                // Unlisted members and cast integers get an empty string, so an entry with such a
                // detail shows no explanation.
                default: return "";
            }
        }

        public static LogDetail GetEnum(int value)
        {
            return EnumUtil.GetEnum<LogDetail>(value);
        }

        public static LogDetail GetEnum(string value)
        {
            return EnumUtil.GetEnum<LogDetail>(value);
        }

        public static bool IsDefined(object value)
        {
            return EnumUtil.IsDefined<LogDetail>(value);
        }
    }
    public class LogDetailDictionary : Dictionary<LogDetail, string>
    {
        public LogDetailDictionary()
        {
            foreach (LogDetail type in Enum.GetValues(typeof(LogDetail)))
            {
                Add(type, type.GetText());
            }
        }
    }
}
