/*
 * Turns DM-2 result codes into Japanese messages for the user, and reads a fixed-position status
 * text into the status properties and one of two block objects. ImportProperty checks the length
 * first, then runs the field readers in a fixed order and stops at the first one that fails.
 * Fields read before the failure keep their new values, and later ones keep their old values. The
 * same text then goes to BlockA or BlockB. ImportHeader skips every top-level field and only
 * checks the length before routing the text to a block.
 */
using System;
using System.Windows;

namespace DM2S
{
    public static class DmRetCodeExt
    {
        /// <summary>
        /// Codes with no case of their own, such as Ok, fall to the default and return an empty
        /// string.
        /// </summary>
        public static string GetMsg(this DmRetCode result)
        {
            switch (result)
            {
                case DmRetCode.NotFound: return "DM-2が接続されていません。";
                case DmRetCode.CommErr: return "通信エラーが発生しました。";
                case DmRetCode.TxTimeout: return "DM-2にアクセスできません。";
                case DmRetCode.RxTimeout: return "DM-2から応答がありません。";
                case DmRetCode.ResNg: return "DM-2からエラー応答がありました。";
                case DmRetCode.ResBusy: return "DM-2がビジー状態です。";
                case DmRetCode.ResUnknown: return "未対応のコマンドを送信しました。";
                case DmRetCode.ResErr: return "DM-2からの応答が不正です。";
                case DmRetCode.ParseErr: return "DM-2からの応答が文字化けしています。";
                default: return "";
            }
        }
    }

    public class TmStatusInfo
    {
        public DateTime Calendar { get; private set; }

        public bool IsAutoMode { get; private set; }

        public TmStartMode StartMode { get; private set; }

        public int StartHour { get; private set; }

        public string SerialNum { get; private set; }

        public TmMultiMode TmType { get; private set; }

        /// <summary>
        /// Volts, taken from three digits read as tenths, so "123" gives 12.3.
        /// </summary>
        public double BattValue { get; private set; }

        /// <summary>
        /// Both blocks are created once with the object and never replaced; each import fills them
        /// in place.
        /// </summary>
        public TmBlockInfo BlockA { get; } = new TmBlockInfo();

        public TmBlockInfo BlockB { get; } = new TmBlockInfo();

        public bool ImportProperty(string text, TmBlock block)
        {
            // The battery field read last ends at index 47, so 48 characters is the shortest text
            // every reader below can index.
            if (text.Length < 48)
            {
                return false;
            }

            bool result = ImportCalendar(text);
            if (!result)
            {
                return false;
            }
            result = ImportAutoMode(text);
            if (!result)
            {
                return false;
            }
            result = ImportStartMode(text);
            if (!result)
            {
                return false;
            }
            result = ImportSerialNum(text);
            if (!result)
            {
                return false;
            }
            result = ImportTmType(text);
            if (!result)
            {
                return false;
            }
            result = ImportBattValue(text);
            if (!result)
            {
                return false;
            }

            // Any block value other than A goes to BlockB.
            if (block == TmBlock.A)
            {
                result = BlockA.ImportProperty(text);
            }
            else
            {
                result = BlockB.ImportProperty(text);
            }
            return result;
        }

        private bool ImportCalendar(string text)
        {
            DateTime dateTime;
            // Characters 2 to 11 are read as yyMMddHHmm with the century fixed at 20; for example
            // "2501020304" becomes 2025/01/02 03:04. The string is parsed by the current culture's
            // rules.
            if (!DateTime.TryParse("20" + text.Substring(2, 2) + "/" + text.Substring(4, 2) + "/" + text.Substring(6, 2) + " "
                + text.Substring(8, 2) + ":" + text.Substring(10, 2), out dateTime))
            {
                return false;
            }
            Calendar = dateTime;
            return true;
        }

        private bool ImportAutoMode(string text)
        {
            // Only a literal "A" at index 12 gives auto mode; any other character gives false.
            IsAutoMode = (text.Substring(12, 1) == "A");
            return true;
        }

        private bool ImportStartMode(string text)
        {
            string mode = text.Substring(17, 1);

            int hour;
            if (!int.TryParse(text.Substring(18, 2), out hour))
            {
                return false;
            }
            // Hours 0 to 24 inclusive pass, and 24 is kept for the rewrite below. StartHour is
            // stored before the mode letter is checked, so a bad mode still leaves the new hour in
            // place.
            if (hour < 0 || 24 < hour)
            {
                return false;
            }
            StartHour = hour;

            if (!TmStartModeExt.IsDefined(mode))
            {
                return false;
            }
            StartMode = TmStartModeExt.GetEnum(mode);

            // A Sitei start at hour 24 is stored as Tuzuki; StartHour stays 24.
            if (StartMode == TmStartMode.Sitei && StartHour == 24)
            {
                StartMode = TmStartMode.Tuzuki;
            }

            return true;
        }

        private bool ImportSerialNum(string text)
        {
            // Six characters from index 38, taken without any check.
            SerialNum = text.Substring(38, 6);
            return true;
        }

        private bool ImportTmType(string text)
        {
            // Only "N" means Normal; any other character, a blank included, gives Multi.
            if (text.Substring(44, 1) == "N")
            {
                TmType = TmMultiMode.Normal;
            }
            else
            {
                TmType = TmMultiMode.Multi;
            }
            return true;
        }

        private bool ImportBattValue(string text)
        {
            double battValue;
            if (!double.TryParse(text.Substring(45, 3), out battValue))
            {
                return false;
            }
            BattValue = battValue / 10;
            return true;
        }

        /// <summary>
        /// Needs only 45 characters, because this text goes straight to a block and no top-level
        /// field is read.
        /// </summary>
        public bool ImportHeader(string text, TmBlock block)
        {
            if (text.Length < 45)
            {
                return false;
            }
            bool result;
            if (block == TmBlock.A)
            {
                result = BlockA.ImportHeader(text);
            }
            else
            {
                result = BlockB.ImportHeader(text);
            }
            return result;
        }
    }
}
