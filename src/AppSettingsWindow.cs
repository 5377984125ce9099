/*
 * Saves and restores a WPF window's left, top, width and height in an XML file, through a DataSet
 * holding one table with one row. LoadSetting and SaveSetting each build a fresh private Setting,
 * whose four SettingKey<double> fields name the columns and carry the defaults. Loading falls back
 * to those defaults whenever the file, the table or its first row is missing, or when any read or
 * parse fails. Saving swallows every exception, so neither call throws to its caller.
 */
using System;
using System.Data;
using System.Windows;
using System.IO;

namespace DM2S
{
    /// <summary>
    /// ウインドウ設定を管理するクラス
    /// </summary>
    public class AppSettingsWindow
    {
        /////////////////////////////////////////////////////////
        // 内部クラス
        /////////////////////////////////////////////////////////

        private class Setting
        {
            /// <summary>Key保持変数：ウインドウ左位置</summary>
            private SettingKey<double> keyWindowLeft   ;
            /// <summary>Key保持変数：ウインドウ上位置</summary>
            private SettingKey<double> keyWindowTop    ;
            /// <summary>Key保持変数：ウインドウ幅</summary>
            private SettingKey<double> keyWindowWidth  ;
            /// <summary>Key保持変数：ウインドウ高さ</summary>
            private SettingKey<double> keyWindowHeight ;

            /// <summary>テーブル名</summary>
            private readonly string tableName_AppWindow = "AppWindowSetting";

            /// <summary>コンストラクタ</summary>
            public Setting ()
            {
                // Key生成
                keyWindowLeft    = new SettingKey<double>  ( "WindowLeft"    , 100 ) ;
                // The defaults put the window at 100,100 with a size of 700 by 600, and they are
                // used both for a missing file and for any failed load.
                keyWindowTop     = new SettingKey<double>  ( "WindowTop"     , 100 ) ;
                keyWindowWidth   = new SettingKey<double>  ( "WindowWidth"   , 700 ) ;
                keyWindowHeight  = new SettingKey<double>  ( "WindowHeight"  , 600 ) ;
            }

            /// <summary>ロードする</summary>
            public void Load ( string path, Window w )
            {
                if ( ! File.Exists ( path ) ) {
                    mySetDefault ( w );
                    return;
                }

                try {
                    DataSet   ds  = new DataSet();

                    // ReadXml infers the table and its columns from the file, so the values arrive
                    // as text and SettingKey parses them back into doubles.
                    ds.ReadXml ( path );
                    myLoadAppWindow ( ds, w );
                } catch ( Exception ) {
                    // A parse failure partway through can leave some properties already taken from
                    // the file, so resetting all four here keeps saved and default values from
                    // being mixed.
                    mySetDefault ( w );
                }
            }

            /// <summary>ユーザー設定をロードする (ウインドウ)</summary>
            private void myLoadAppWindow ( DataSet ds, Window w )
            {
                DataTable       dt  = ds.Tables [ tableName_AppWindow ];

                if ( dt == null ) {
                    mySetDefault ( w );
                    return;
                }

                if ( dt.Rows.Count == 0 ) {
                    mySetDefault ( w );
                    return;
                }

                // Only the first row is read and any further rows are ignored; a column missing
                // from it yields that key's default through SettingKey.GetValue.
                DataRow row = dt.Rows [ 0 ];

                w.Left   = keyWindowLeft.GetValue  ( row );
                w.Top    = keyWindowTop.GetValue   ( row );
                w.Width  = keyWindowWidth.GetValue ( row );
                w.Height = keyWindowHeight.GetValue( row );
            }

            /// <summary>Default値をセットする</summary>
            private void mySetDefault ( Window w )
            {
                w.Left   = keyWindowLeft.Default;
                w.Top    = keyWindowTop.Default;
                w.Width  = keyWindowWidth.Default;
                w.Height = keyWindowHeight.Default;
            }

            /// <summary>セーブする</summary>
            public void Save ( string path, Window w )
            {
                // 例外処理
                try {
                    // The DataSet name becomes the XML root element, and the table name becomes
                    // the element that holds the row.
                    DataSet   ds  = new DataSet ( "Root" );
                    mySaveAppWindow ( ds, w );
                    ds.WriteXml ( path );
                } catch ( Exception ) {
                }
            }

            /// <summary>ユーザー設定をセーブする (ウインドウ)</summary>
            private void mySaveAppWindow ( DataSet ds, Window w )
            {
                // The new table starts without columns, and SetValue adds each one the first time
                // it is written.
                DataTable   dt  = ds.Tables.Add(tableName_AppWindow);
                DataRow     row = dt.NewRow ();

                // 最小化・最大化は保存しない
                if ( w.WindowState == WindowState.Normal ) {
                    // A minimized or maximized window writes no columns, so the saved row is empty
                    // and the next load gets all four defaults through the missing-column rule.
                    keyWindowLeft.SetValue   ( row, w.Left   );
                    keyWindowTop.SetValue    ( row, w.Top    );
                    keyWindowWidth.SetValue  ( row, w.Width  );
                    keyWindowHeight.SetValue ( row, w.Height );
                }

                dt.Rows.Add ( row );
            }
        }

        /// <summary>
        /// Each call builds its own Setting, so nothing carries over between loading and saving.
        /// </summary>
        public void LoadSetting ( string path, Window w )
        {
            Setting setting = new Setting();
            setting.Load ( path, w );
        }

        public void SaveSetting ( string path, Window w )
        {
            Setting setting = new Setting();
            setting.Save ( path, w );
        }

    }
}
