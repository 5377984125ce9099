/*
 * Turns the ApAuthType and ChType enums into Japanese display labels and back. Each enum has an
 * extension class: GetText picks the label and gives an empty string for any value it does not
 * list, and GetEnum and IsDefined forward to EnumUtil. A matching Dictionary subclass fills itself
 * with every member and its label.
 */
using System;
using System.Collections.Generic;

namespace DM2S
{
    public static class ApAuthTypeExt
    {
        public static string GetText(this ApAuthType value)
        {
            // Values outside the four listed members, such as an integer cast to ApAuthType, fall
            // through to the empty string instead of throwing.
            switch (value)
            {
                case ApAuthType.None: return "認証なし";
                case ApAuthType.Pap: return "pap";
                case ApAuthType.Chap: return "chap";
                case ApAuthType.PapChap: return "pap or chap";
                default: return "";
            }
        }

        public static ApAuthType GetEnum(int value)
        {
            return EnumUtil.GetEnum<ApAuthType>(value);
        }

        public static ApAuthType GetEnum(string value)
        {
            return EnumUtil.GetEnum<ApAuthType>(value);
        }

        public static bool IsDefined(object value)
        {
            return EnumUtil.IsDefined<ApAuthType>(value);
        }
    }

    public class ApAuthTypeDictionary : Dictionary<ApAuthType, string>
    {
        public ApAuthTypeDictionary()
        {
            // Enum.GetValues yields every declared member, so the dictionary gets one entry per
            // member; two members sharing an underlying value would make Add throw on the second.
            foreach (ApAuthType type in Enum.GetValues(typeof(ApAuthType)))
            {
                Add(type, type.GetText());
            }
        }
    }

    public static class ChTypeExt
    {
        public static string GetText(this ChType value)
        {
            // CInA and CInB are contact-input modes with opposite alarm conditions, and Rs485
            // marks serial communication; any other value gets an empty label.
            switch (value)
            {
                case ChType.CInA: return "接で警報";
                case ChType.CInB: return "断で警報";
                case ChType.Rs485: return "RS485通信";
                default: return "";
            }
        }

        public static ChType GetEnum(int value)
        {
            return EnumUtil.GetEnum<ChType>(value);
        }

        public static ChType GetEnum(string value)
        {
            return EnumUtil.GetEnum<ChType>(value);
        }

        public static bool IsDefined(object value)
        {
            return EnumUtil.IsDefined<ChType>(value);
        }
    }

    public class ChTypeDictionary : Dictionary<ChType, string>
    {
        public ChTypeDictionary()
        {
            // Same fill as ApAuthTypeDictionary: members that GetText does not list still get an
            // entry, with an empty label.
            foreach (ChType type in Enum.GetValues(typeof(ChType)))
            {
                Add(type, type.GetText());
            }
        }
    }

}
