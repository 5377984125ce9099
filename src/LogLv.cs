/*
 * Colours log entries by level: GetColor gives red for Error and black for every other level.
 * LogLvColorDictionary keeps one brush per member, and GetEnum and IsDefined forward to EnumUtil.
 */
using System;
using System.Collections.Generic;

namespace DM2S
{
    public static class LogLvExt
    {
        public static System.Windows.Media.SolidColorBrush GetColor(this LogLv value)
        {
            // Each call creates a new brush, so only the dictionary's brushes are shared between
            // lookups, while direct calls each get their own.
            switch (value)
            {
                case LogLv.Error:
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                default:
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }
        }

        public static LogLv GetEnum(int value)
        {
            return EnumUtil.GetEnum<LogLv>(value);
        }

        public static LogLv GetEnum(string value)
        {
            return EnumUtil.GetEnum<LogLv>(value);
        }

        public static bool IsDefined(object value)
        {
            return EnumUtil.IsDefined<LogLv>(value);
        }
    }

    public class LogLvColorDictionary : Dictionary<LogLv, System.Windows.Media.SolidColorBrush>
    {
        public LogLvColorDictionary()
        {
            foreach (LogLv type in Enum.GetValues(typeof(LogLv)))
            {
                Add(type, type.GetColor());
            }
        }
    }
}
