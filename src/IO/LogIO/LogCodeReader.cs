/*
 * Parses one comma-separated log line from the device into a Log, LogUm or LogTm. ReadLine splits
 * the line, lets CreateLog choose the class from columns 1 to 3, then runs one Import helper per
 * column. Each helper skips a field that starts with "--", is not valid hex or is not a defined
 * enum value, leaving that property unset rather than rejecting the line. Only a short line or an
 * unusable type, level or event makes ReadLine return null.
 */
using System;

namespace DM2S.IO.LogIO
{
    /// <summary>
    /// 1行分のログ文字列からログデータを生成するクラス
    /// </summary>
    public class LogCodeReader
    {
        /// <summary>
        /// 1行分のログ文字列からログデータを生成します
        /// </summary>
        /// <param name="line">読み込むログ文字列</param>
        /// <returns>生成したログデータ</returns>
        public Log ReadLine(string line)
        {
            string[] items = line.Split(',');
            // At least 13 columns are needed, a timestamp plus twelve fields; a line from
            // FileWriter ends with a comma and so splits into 14 pieces, the last one empty.
            if (items.Length < 13)
                return null;

            // Column 2 holds the type, column 1 the level and column 3 the event.
            var log = CreateLog(items[2], items[1], items[3]);
            if (log == null)
                return null;

            ImportTimestamp(log, items[0]);
            ImportBattValue(log, items[6]);
            // ImportCh must run before ImportContent, which passes log.Ch into SetContent.
            ImportCh(log, items[7]);
            ImportAntLv(log, items[8]);
            ImportContent(log, items[4]);
            ImportDetail(log, items[5]);

            // For UM logs, columns 9 to 11 are the group, mail and retry indexes. For TM logs,
            // column 9 is the command index and columns 10 and 11 the intervals, with column 12
            // holding both unit flags. Other types ignore columns 9 to 12.
            if (log.Type == LogType.Um)
            {
                ImportGroupIndex((LogUm)log, items[9]);
                ImportMailIndex((LogUm)log, items[10]);
                ImportRetryIndex((LogUm)log, items[11]);
            }
            else if (log.Type == LogType.Tm)
            {
                ImportCmdIndex((LogTm)log, items[9]);
                ImportIntervalA((LogTm)log, items[10], items[12]);
                ImportIntervalB((LogTm)log, items[11], items[12]);
            }

            return log;
        }

        private Log CreateLog(string strType, string strLv, string strEvent)
        {
            int code;
            try
            {
                // Each code is read as hex; a Convert exception or an undefined value makes the
                // whole line unusable.
                code = Convert.ToInt32(strType, 16);
            }
            catch
            {
                return null;
            }
            if (!LogTypeExt.IsDefined(code))
                return null;
            LogType type = LogTypeExt.GetEnum(code);

            try
            {
                code = Convert.ToInt32(strLv, 16);
            }
            catch
            {
                return null;
            }
            if (!LogLvExt.IsDefined(code))
                return null;
            LogLv lv = LogLvExt.GetEnum(code);


            try
            {
                code = Convert.ToInt32(strEvent, 16);
            }
            catch
            {
                return null;
            }
            if (!LogEventExt.IsDefined(code))
                return null;
            LogEvent ev = LogEventExt.GetEnum(code);

            // LogType.None yields a plain Log.
            switch (type)
            {
                case LogType.None:
                    return new Log(lv, ev);
                case LogType.Um:
                    return new LogUm(lv, ev);
                case LogType.Tm:
                    return new LogTm(lv, ev);
                default:
                    return null;
            }
        }

        // ログタイムスタンプを取り込む
        private void ImportTimestamp(Log log, string text)
        {
            // "--" marks an empty field, as WriteCode writes for null values.
            if (text.StartsWith("--"))
                return;
            // Only the first twelve characters are used.
            if (text.Length < 12)
                return;

            // 文字列を DateTime に変換できる形式に作り変える
            text = "20" + text.Substring(0, 2) + "/" + text.Substring(2, 2) + "/" + text.Substring(4, 2)
                + " " + text.Substring(6, 2) + ":" + text.Substring(8, 2) + ":" + text.Substring(10, 2);
            // The twelve digits yyMMddHHmmss are rebuilt as 20yy/MM/dd HH:mm:ss, so years fall in
            // 2000 to 2099. An impossible value such as month 13 fails to parse and leaves the
            // timestamp unset.
            if (!DateTime.TryParse(text, out DateTime stamp))
                return;
            // 取得したログは端末からなので秒以下を0扱いにできる
            log.SetTimestamp(new DateTime(stamp.Year, stamp.Month, stamp.Day, stamp.Hour, stamp.Minute, stamp.Second, 0));
        }

        // ログの電源電圧を取り込む
        private void ImportBattValue(Log log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int value;
            try
            {
                value = Convert.ToInt32(text, 16);
            }
            catch
            {
                return;
            }
            // The hex value is in tenths: 7B is 123, giving 12 + 3/10 = 12.3.
            log.SetBattValue(value / 10 + (value % 10) / 10.0);
        }

        // ログのテレメータチャンネルを取り込む
        private void ImportCh(Log log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int value;
            try
            {
                value = Convert.ToInt32(text, 16);
            }
            catch
            {
                return;
            }
            log.SetCh(value);
        }

        // ログのテレメータ受信レベルを取り込む
        private void ImportAntLv(Log log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int value;
            try
            {
                value = Convert.ToInt32(text, 16);
            }
            catch
            {
                return;
            }
            log.SetAntLv(value);
        }

        // ログの内容を取り込む
        private void ImportContent(Log log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int code;
            try
            {
                code = Convert.ToInt32(text, 16);
            }
            catch
            {
                return;
            }
            if (!LogContentExt.IsDefined(code))
                return;
            // Content is recorded together with the channel already set by ImportCh.
            log.SetContent(LogContentExt.GetEnum(code), log.Ch);
        }

        // ログの詳細を取り込む
        private void ImportDetail(Log log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int code;
            try
            {
                code = Convert.ToInt32(text, 16);
            }
            catch
            {
                return;
            }
            if (!LogDetailExt.IsDefined(code))
                return;
            log.SetDetail(LogDetailExt.GetEnum(code));
        }

        // ログのグループ番号を取り込む
        private void ImportGroupIndex(LogUm log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int value;
            try
            {
                value = Convert.ToInt32(text, 16);
            }
            catch
            {
                return;
            }
            log.SetGroupIndex(value);
        }

        // ログのメール番号を取り込む
        private void ImportMailIndex(LogUm log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int value;
            try
            {
                value = Convert.ToInt32(text, 16);
            }
            catch
            {
                return;
            }
            log.SetMailIndex(value);
        }

        // ログの再送間隔を取り込む
        private void ImportRetryIndex(LogUm log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int value;
            try
            {
                value = Convert.ToInt32(text, 16);
            }
            catch
            { 
                return;
            }
            log.SetRetryIndex(value);
        }

        // ログの指定開始/指定終了を取り込む
        private void ImportCmdIndex(LogTm log, string text)
        {
            if (text.StartsWith("--"))
                return;
            int value;
            try
            {
                value = Convert.ToInt32(text, 16);
            }
            catch
            {
                return;
            }
            log.SetCmdIndex(value);
        }

        // ログのテレメータ計測間隔Aを取り込む
        private void ImportIntervalA(LogTm log, string strNum, string strUnit)
        {
            if (strNum.StartsWith("--"))
                return;
            int num, unit;
            try
            {
                num = Convert.ToInt32(strNum, 16);
            }
            catch
            {
                return;
            }
            try
            {
                unit = Convert.ToInt32(strUnit, 16);
            }
            catch
            {
                return;
            }
            // Any bit in the high nibble of the unit column means interval A was written in
            // minutes, so 0A with unit 10 becomes 600 before the IsDefined check.
            if ((unit & 0xF0) > 0)
                num *= 60;
            // A value that is not a defined TmInterval leaves interval A unset.
            if (!TmIntervalExt.IsDefined(num))
                return;
            log.SetIntervalA(TmIntervalExt.GetEnum(num));
        }

        // ログのテレメータ計測間隔Bを取り込む
        private void ImportIntervalB(LogTm log, string strNum, string strUnit)
        {
            if (strNum.StartsWith("--"))
                return;
            int num, unit;
            try
            {
                num = Convert.ToInt32(strNum, 16);
            }
            catch
            {
                return;
            }
            try
            {
                unit = Convert.ToInt32(strUnit, 16);
            }
            catch
            {
                return;
            }
            // Interval B uses the low nibble of the same unit field, so unit 01 multiplies only B
            // by 60.
            if ((unit & 0xF) > 0)
                num *= 60;
            if (!TmIntervalExt.IsDefined(num))
                return;
            log.SetIntervalB(TmIntervalExt.GetEnum(num));
        }
    }
}
