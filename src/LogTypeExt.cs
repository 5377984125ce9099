/*
 * Gives LogType the same GetEnum and IsDefined helpers, forwarding to EnumUtil, as the other log
 * enums, but no display text or colour.
 */
namespace DM2S
{
    public static class LogTypeExt
    {
        public static LogType GetEnum(int value)
        {
            return EnumUtil.GetEnum<LogType>(value);
        }

        public static LogType GetEnum(string value)
        {
            return EnumUtil.GetEnum<LogType>(value);
        }

        public static bool IsDefined(object value)
        {
            return EnumUtil.IsDefined<LogType>(value);
        }
    }
}
