/*
 * Gives the PDPType enum a display label, PPP or IP, plus parsing and checks that forward to
 * EnumUtil, and a dictionary of every member with its label.
 */
using System;
using System.Collections.Generic;

namespace DM2S
{
    public static class PDPTypeExt
    {
        public static string GetText(this PDPType value)
        {
            // Anything other than Ppp and Ip returns an empty string, so a new member shows blank
            // until a case is added here.
            switch (value)
            {
                case PDPType.Ppp: return "PPP";
                case PDPType.Ip: return "IP";
                default: return "";
            }
        }

        public static PDPType GetEnum(int value)
        {
            return EnumUtil.GetEnum<PDPType>(value);
        }

        public static PDPType GetEnum(string value)
        {
            return EnumUtil.GetEnum<PDPType>(value);
        }

        public static bool IsDefined(object value)
        {
            return EnumUtil.IsDefined<PDPType>(value);
        }
    }

    public class PDPTypeDictionary : Dictionary<PDPType, string>
    {
        public PDPTypeDictionary()
        {
            foreach (PDPType type in Enum.GetValues(typeof(PDPType)))
            {
                Add(type, type.GetText());
            }
        }
    }

}
