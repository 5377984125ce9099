/*
 * Binds a named column of a DataRow to a typed setting with a default. GetValue reads the column
 * as text and turns it back into T, returning the default when the column is missing or the text
 * is empty. SetValue stores value.ToString() and creates the column when needed.
 */
using System;
using System.Data;
using System.Reflection;

namespace DM2S
{
    /// <summary>
    /// 個人設定のキーを管理するクラス
    /// </summary>
    /// <typeparam name="T">個人設定の型</typeparam>
    public class SettingKey<T>
    {
        /// <summary>Key文字列</summary>
        private string key;

        /// <summary>規定値</summary>
        private T def;

        /// <summary>コンストラクタ</summary>
        public SettingKey ( string key, T def )
        {
            this.key = key;
            this.def = def;
        }

        /// <summary>Key文字列</summary>
        public string Key
        {
            get { return key; }
        }

        /// <summary>規定値</summary>
        public T Default
        {
            get { return def; }
        }

        /// <summary>ＤａｔａＴａｂｌｅのColumからStringを取り出す</summary>
        public T GetValue ( DataRow row )
        {
            // カラムが無いときは規定値
            if ( !row.Table.Columns.Contains ( key ) ) {
                return def;
            }

            // Value
            string  value   = row [key].ToString();

            // string 型なら単にキャストする
            if ( typeof ( T ) == typeof ( string ) ) {
                // Strings skip the empty check below, so an empty cell stays an empty string
                // instead of becoming the default.
                return (T)(object)value;
            }

            // 空ならば規定値
            if ( value == "" ) {
                // A DBNull cell also ends up here, because its ToString is empty.
                return def;
            }

            // parse
            MethodInfo  methodInfo  = typeof ( T ).GetMethod ( "Parse",
                                                               BindingFlags.Static | BindingFlags.Public,
                                                               null,
                                                               new Type [] { typeof ( string ) },
                                                               null );
            // The lookup needs a public static Parse that takes exactly one string, as double and
            // int have; for double, both Parse and ToString follow the current culture.
            if ( methodInfo == null ) {
                throw new Exception ( " [ " + typeof ( T ).FullName + " ] 型にはParseがありません！" );
            }

            // Invoke wraps a Parse failure, such as text that is not a number, in a
            // TargetInvocationException, which AppSettingsWindow's load catches as a plain
            // Exception.
            return (T)methodInfo.Invoke ( null, new object [] { value } );
        }

        /// <summary>ＤａｔａＴａｂｌｅのColumにStringを入れる</summary>
        public void SetValue ( DataRow row, T value )
        {
            if ( !row.Table.Columns.Contains ( key ) ) {
                // Columns.Add with only a name creates a string column, which matches the text
                // written below.
                row.Table.Columns.Add ( key );
            }

            row [key] = value.ToString ();
        }
    }
}
