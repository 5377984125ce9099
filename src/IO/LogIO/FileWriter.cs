/*
 * Writes a LogList to a text file: a three-line header with a marker, the LastUpdate time and the
 * serial number, then one comma-separated line per log. WriteLogItem builds each line as a
 * timestamp and twelve hex fields, using WriteCode to write empty values as dashes, in the column
 * layout that LogCodeReader.ReadLine parses. The whole text is built in memory before the file is
 * opened, then written as UTF-8 without a byte order mark.
 */
using System;
using System.IO;
using System.Text;

namespace DM2S.IO.LogIO
{
    /// <summary>
    /// ログデータをファイルに書き出すクラス
    /// </summary>
    public class FileWriter
    {
        private readonly LogList model;
        private readonly string fileName;

        /// <summary>
        /// ログデータをファイルに書き出すクラスの新しいインスタンスを初期化します
        /// </summary>
        /// <param name="model">出力するログリスト</param>
        /// <param name="filename">出力するファイルパス</param>
        public FileWriter(LogList model, string filename)
        {
            this.model = model;
            fileName = filename;
        }

        /// <summary>
        /// ファイルを書き出し
        /// </summary>
        /// <returns>処理の成功の有無</returns>
        public string Write()
        {
            StringBuilder buf = new StringBuilder();

            WriteHeader(buf);
            foreach (Log log in model)
            {
                WriteLogItem(buf, log);
            }

            StreamWriter sw;
            try
            {
                sw = new StreamWriter(fileName, false, new UTF8Encoding(false));
            }
            catch
            {
                return "ファイルオープンに失敗しました。";
            }

            try
            {
                sw.Write(buf.ToString());
            }
            catch
            {
                return "ファイルの書き込みに失敗しました。";
            }
            finally
            {
                sw.Close();
            }
            return "";
        }

        private void WriteHeader(StringBuilder buf)
        {
            buf.AppendLine("#DM-2 LOG");
            // The update time is written to the minute.
            buf.AppendFormat("{0:yyyy/MM/dd HH:mm}", model.LastUpdate);
            buf.AppendLine();
            buf.AppendLine(model.SerialNum);
        }

        private void WriteLogItem(StringBuilder buf, Log log)
        {
            // タイムスタンプ
            if (log.Timestamp != null)
            {
                // A timestamp is written as twelve digits, yyMMddHHmmss, and a missing one as
                // twelve dashes.
                buf.AppendFormat("{0:yyMMddHHmmss}", log.Timestamp);
            }
            else
            {
                buf.Append("------------");
            }
            buf.Append(",");

            // ログ種別
            buf.AppendFormat("{0:X2},", (int)log.Level);
            buf.AppendFormat("{0:X2},", (int)log.Type);
            buf.AppendFormat("{0:X2},", (int)log.Event);

            // 電池電圧
            int? battNum = null;
            if (log.BattValue != null)
            {
                // The battery voltage is stored in tenths, so 3.6 becomes 36 and is written as 24.
                battNum = (int)(log.BattValue * 10);
            }

            // 内容詳細
            WriteCode(buf, (int?)log.Content, 4);
            WriteCode(buf, (int?)log.Detail, 4);
            WriteCode(buf, battNum, 2);

            // テレメータ通信状態
            WriteCode(buf, log.Ch, 2);
            WriteCode(buf, log.AntLv, 2);

            // ログ種別(UM/TM)に依存する項目
            int? grpIndex = null;
            int? mailIndex = null;
            int? retryIndex = null;
            int? cmdIndex = null;
            // Columns 9 to 12 depend on the log type; for any other type all four stay null and
            // are written as dashes.
            if (log.Type == LogType.Um)
            {
                grpIndex = ((LogUm)log).GroupIndex;
                mailIndex = ((LogUm)log).MailIndex;
                retryIndex = ((LogUm)log).RetryIndex;
            }
            else if (log.Type == LogType.Tm)
            {
                // For TM logs, column 9 carries CmdIndex and columns 10 and 11 the two intervals.
                grpIndex = ((LogTm)log).CmdIndex;
                int? intA = (int?)((LogTm)log).IntervalA;
                int? intB = (int?)((LogTm)log).IntervalB;
                int flagA = 0;
                int flagB = 0;
                // Interval values of 60 or more are divided by 60 and flagged, so 600 is written
                // as 0A.
                if (intA != null && intA >= 60)
                {
                    intA /= 60;
                    flagA = 1;
                }
                if (intB != null && intB >= 60)
                {
                    intB /= 60;
                    flagB = 1;
                }
                mailIndex = intA;
                retryIndex = intB;
                // The two flags share column 12, A in the high nibble and B in the low, so A alone
                // gives 10 and both give 11; LogCodeReader tests 0xF0 and 0xF to undo this.
                cmdIndex = (flagA << 4) | (flagB);
            }

            WriteCode(buf, grpIndex, 2);
            WriteCode(buf, mailIndex, 2);
            WriteCode(buf, retryIndex, 2);
            WriteCode(buf, cmdIndex, 2);

            buf.AppendLine();
        }

        private void WriteCode(StringBuilder buf, int? value, int width)
        {
            // Non-null values are formatted as uppercase hex padded to at least width digits, so
            // 10 with width 2 gives "0A"; null gives width dashes. Every field, including the
            // last, is followed by a comma.
            if (value != null)
            {
                String format = "{0:X" + width + "}";
                buf.AppendFormat(format, value);
            }
            else
            {
                buf.Append(new string('-', width));
            }
            buf.Append(",");
        }
    }
}
