/*
 * Maps the AddressType enum to recipient labels and back. An extension method turns each value
 * into its display text, and three static helpers hand conversions from int, string or object over
 * to EnumUtil. A dictionary pairs every declared enum value with that text for list binding, and a
 * one-way WPF converter shows the same text in data grids.
 */
using System;
using System.Collections.Generic;

namespace DM2S
{
    /// <summary>
    /// 通信 遠隔メール 受信者区分
    /// </summary>
    public static class AddressTypeExt
    {
        /// <summary>テキストを返す</summary>
        public static string GetText ( this AddressType value )
        {
            // Values outside To, Cc and Bcc fall to the default branch and yield an empty string,
            // for example an undefined integer cast to the enum.
            switch ( value ) {
            case AddressType.To:            return "TO"     ;
            case AddressType.Cc:            return "CC"     ;
            case AddressType.Bcc:           return "BCC"    ;
            default:                        return ""       ;
            }
        }

        /// <summary>列挙子を返す</summary>
        public static AddressType GetEnum ( int value )
        {
            return EnumUtil.GetEnum<AddressType> ( value );
        }

        /// <summary>列挙子を返す</summary>
        public static AddressType GetEnum ( string value )
        {
            return EnumUtil.GetEnum<AddressType> ( value );
        }

        /// <summary>値が存在すれば true を返す</summary>
        public static bool IsDefined( object value )
        {
            return EnumUtil.IsDefined<AddressType> ( value );
        }
    }

    /// <summary>
    /// 通信 遠隔メール 受信者区分の辞書
    /// </summary>
    public class AddressTypeDictionary : Dictionary<AddressType, string>
    {
        /// <summary>
        /// Enum.GetValues yields each declared member once, so every key is unique and Add does not
        /// meet a duplicate; any member other than To, Cc and Bcc maps to an empty string.
        /// </summary>
        public AddressTypeDictionary ()
        {
            var values = Enum.GetValues ( typeof ( AddressType ) );

            foreach ( AddressType v in values ) {
                Add ( v, v.GetText () );
            }
        }
    }

    /// <summary>
    /// DataGridのDataBindで使用するコンバーター
    /// </summary>
    public class AddressTypeConverter : System.Windows.Data.IValueConverter
    {
        public object Convert ( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( value != null && value is AddressType ) {
                return ((AddressType)value).GetText ();
            }

            // Binding.DoNothing leaves the bound target unchanged when the value is null or not an
            // AddressType, rather than showing a blank.
            return System.Windows.Data.Binding.DoNothing;
        }

        public object ConvertBack ( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new NotSupportedException ();
        }
    }
}
