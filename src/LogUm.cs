/*
 * Records a log entry for the communication module. It tags itself with LogType.Um and adds
 * optional group, mail and retry numbers to the base Log.
 */
using System;

namespace DM2S
{
    /// <summary>
    ///  通信モジュール（UM）ログクラス
    /// </summary>
    public class LogUm : Log
    {
        public LogUm ( LogLv logLv, LogEvent logEvent) : base ( logLv, logEvent )
        {
            // ログ種毎の初期化
            Type = LogType.Um;
            // All three numbers start null, meaning the entry is tied to no group, mail or retry;
            // the setters below can set them later or reset them to null.
            GroupIndex = null;
            MailIndex = null;
            RetryIndex = null;
        }

        /// <summary>群番号。 null は群処理以外</summary>
        public int? GroupIndex { get; private set; } = null;

        /// <summary>メール番号。 null はメール処理以外</summary>
        public int? MailIndex { get; private set; } = null;

        /// <summary>リトライ回数。 null はリトライ処理以外</summary>
        public int? RetryIndex { get; private set; } = null;

        /// <summary>群番号を設定する</summary>
        public void SetGroupIndex ( int? index )
        {
            GroupIndex = index;
        }

        /// <summary>メール番号を設定する</summary>
        public void SetMailIndex ( int? index )
        {
            MailIndex = index;
        }

        /// <summary>リトライ回数を設定する</summary>
        public void SetRetryIndex ( int? index )
        {
            RetryIndex = index;
        }
    }
}
