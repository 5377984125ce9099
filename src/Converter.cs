/*
 * Value converters used in XAML bindings, plus a small enum helper. Boolean and enum values are
 * turned into Visibility or radio-button check states, with the Visibility pair configurable per
 * converter instance. The enum converters read the comparison value from ConverterParameter as an
 * enum member name and parse it against the bound value's own type. Inputs that cannot be handled
 * yield null or DependencyProperty.UnsetValue instead of a converted value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DM2S
{
    // true の場合は TrueValue、false の場合は FalseValue を返す
    // 返す Visibility 値はプロパティで指定できる
    public class BooleanToVisibilityConverterEx : IValueConverter
    {
        /// <summary>
        /// Both default to Visible and Collapsed in the constructor, and XAML can override them,
        /// for example FalseValue set to Hidden to keep layout space.
        /// </summary>
        public Visibility TrueValue { get; set; }
        public Visibility FalseValue { get; set; }

        public BooleanToVisibilityConverterEx() : base()
        {
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-bool input, including null, produces null rather than either Visibility.
            if (!(value is bool))
                return null;
            return (bool)value ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Boxed Visibility values compare by value here; if TrueValue and FalseValue are set
            // equal, this check wins and true is always returned.
            if (object.Equals(value, TrueValue))
                return true;
            if (object.Equals(value, FalseValue))
                return false;
            return null;
        }
    }

    // 指定値の場合はTrue、それ以外はFalse
    // ラジオボタンの選択状態と列挙値の相互変換に利用する
    public class EnumToBooleanConverter : IValueConverter
    {
        // 識別用パラメータ文字列を列挙値に変換して比較結果を返す
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string checkValue = parameter as string;
            if (checkValue == null)
                return DependencyProperty.UnsetValue;
            if (!Enum.IsDefined(value.GetType(), value))
                return DependencyProperty.UnsetValue;

            // The parameter is parsed as a member name of the bound value's type; for example,
            // value Mode.B with ConverterParameter "B" gives true, and with "A" gives false.
            object enumValue = Enum.Parse(value.GetType(), checkValue);
            return enumValue.Equals(value);
        }

        // Radio Buttonの選択情報を変換して返す。
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is string checkValue)
            { 
                // Only a checked radio button produces the enum value; an unchecked one returns
                // UnsetValue below instead of a value.
                if (true.Equals(value))
                    return Enum.Parse(targetType, checkValue);
            }
            return DependencyProperty.UnsetValue;
        }
    }

    // 指定値の場合はTrue値そのものをそのまま返す、それ以外はFalse値そのものをそのまま返す
    // 列挙値に応じた表示切替に利用する
    public class EnumToVisibilityConverter : IValueConverter
    {
        public Visibility TrueValue { get; set; }
        public Visibility FalseValue { get; set; }

        public EnumToVisibilityConverter() : base()
        {
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        // 識別用パラメータ文字列を列挙値に変換して比較結果に応じた値を返す
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string checkValue = parameter as string;
            if (checkValue == null)
                return DependencyProperty.UnsetValue;
            if (!Enum.IsDefined(value.GetType(), value))
                return DependencyProperty.UnsetValue;

            object enumValue = Enum.Parse(value.GetType(), checkValue);
            // Same comparison as EnumToBooleanConverter, mapped onto the configurable Visibility
            // pair instead of a bool.
            return enumValue.Equals(value) ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    // 列挙型ユーティリティ
    public static class EnumUtil
    {
        public static T GetEnum<T>(int value)
        {
            return (T)Enum.ToObject(typeof(T), value);
        }

        public static T GetEnum<T>(string value)
        {
            // A numeric string is treated as the underlying value, so "2" maps to whatever member
            // has value 2, even when no member is defined for it.
            int intValue = 0;
            if (int.TryParse(value, out intValue))
                return (T)Enum.ToObject(typeof(T), intValue);

            // Non-numeric text is matched against member names ignoring case, so "red" finds a
            // member named Red.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static bool IsDefined<T>(object value)
        {
            if (value.GetType() == typeof(string))
            {
                int intValue = 0;
                // Converts numeric strings to int first so that "1" is checked as the value 1
                // rather than as a member name.
                if (int.TryParse((string)value, out intValue))
                    value = intValue;
            }
            return Enum.IsDefined(typeof(T), value);
        }
    }

    public class InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, including null, becomes true; true becomes false and
            // false becomes true. ConvertBack applies the same rule, making the converter its own
            // inverse.
            return !(value is bool) || !((bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(value is bool) || !((bool)value);
        }
    }

    // ConverterParameter に指定したディクショナリ（SslTypeDictionary 等）から値に対応する要素を返す
    public class DictionaryValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Looks the bound value up as a key in the IDictionary passed as ConverterParameter; a
            // null value, a missing key or a non-dictionary parameter gives UnsetValue.
            return (parameter is System.Collections.IDictionary dic && value != null && dic.Contains(value)) ? dic[value] : DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
