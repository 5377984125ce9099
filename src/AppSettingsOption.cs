/*
 * Holds two app options and persists them as one row of an XML table, through a private Setting
 * helper created anew for each load or save. Loading falls back to defaults when the file is
 * missing or unreadable, or when it lacks the table or a row, and no error escapes Load. Saving
 * builds a fresh DataSet named Root and writes it, ignoring any failure.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Windows;

namespace DM2S
{
    public class AppSettingsOption
    {
        /// <summary>
        /// フォントサイズ倍率
        /// </summary>
        public int FontSizeRatio { get; set; }

        /// <summary>
        /// ポート名
        /// </summary>
        public string PortName { get; set; }

        #region メソッド                                                   //-------------

        /// <summary>
        /// 設定をファイル「path」から読み込む。
        /// 失敗したらデフォルト値を設定する。
        /// </summary>
        public void LoadSetting(string path)
        {
            var file = new Setting();
            file.Load(path, this);
        }

        /// <summary>
        /// 現在の設定をファイル「path」に保存する。
        /// 失敗したら無視する。
        /// </summary>
        public void SaveSetting(string path)
        {
            var file = new Setting();
            file.Save(path, this);
        }

        #endregion
        /// <summary>
        /// 設定ファイルに対し、読み書きを行います。
        /// </summary>
        private class Setting
        {

            /// <summary>
            /// This name is used for both reading and writing, so changing it makes existing files
            /// load as defaults.
            /// </summary>
            private readonly string tableName_AppOption = "AppOptionSetting";

            private SettingKey<int> keyFontSizeRatio;
            private SettingKey<string> keyPortName;


            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Setting()
            {
                // Default values are ratio 100 and port COM1. They are applied on every fallback
                // path in Load.
                this.keyFontSizeRatio = new SettingKey<int>(nameof(AppSettingsOption.FontSizeRatio), 100);
                this.keyPortName = new SettingKey<string>(nameof(AppSettingsOption.PortName), "COM1");
            }

            /// <summary>
            /// 設定をファイル「path」から読み込む。
            /// </summary>
            /// <param name="path">ファイルパス</param>
            public void Load(string path, AppSettingsOption opt)
            {
                if (!File.Exists(path))
                {
                    this.mySetDefault(opt);
                    return;
                }
                try
                {
                    DataSet ds = new DataSet();
                    // DTD processing is prohibited and no resolver is set, so parsing refuses DTDs
                    // and resolves no external resources.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (var reader = XmlReader.Create(path, settings))
                    {
                        ds.ReadXml(reader);
                    }
                    // This call sits inside the try, so failures while reading values also end in
                    // defaults.
                    this.myLoadAppOption(ds, opt);
                }
                catch (Exception)
                {
                    this.mySetDefault(opt);
                }
            }



            /// <summary>
            /// アプリオプションの読み込み
            /// </summary>
            private void myLoadAppOption(DataSet ds, AppSettingsOption opt)
            {
                var table = ds.Tables[this.tableName_AppOption];
                if (table == null)
                {
                    this.mySetDefault(opt);
                    return;
                }
                if (table.Rows.Count == 0)
                {
                    this.mySetDefault(opt);
                    return;
                }
                // Only the first row is read; any extra rows are ignored.
                DataRow row = table.Rows[0];

                opt.FontSizeRatio = keyFontSizeRatio.GetValue(row);
                opt.PortName = keyPortName.GetValue(row);
            }

            /// <summary>
            /// デフォルト設定
            /// </summary>
            private void mySetDefault(AppSettingsOption opt)
            {
                opt.FontSizeRatio = this.keyFontSizeRatio.Default;
                opt.PortName = this.keyPortName.Default;
            }

            /// <summary>
            /// 設定をファイル「path」に保存する。
            /// </summary>
            /// <param name="path">ファイルパス</param>
            public void Save(string path, AppSettingsOption opt)
            {
                try
                {
                    DataSet ds = new DataSet("Root");
                    this.mySaveAppOption(ds, opt);
                    // WriteXml creates or overwrites the file at path. Any failure, such as an
                    // unwritable path, is swallowed, and the options in memory stay as they were.
                    ds.WriteXml(path);
                }
                catch (Exception) { }
            }


            /// <summary>
            /// アプリオプションをファイルに保存
            /// </summary>
            private void mySaveAppOption(DataSet ds, AppSettingsOption opt)
            {
                DataTable table = ds.Tables.Add(tableName_AppOption);
                DataRow row = table.NewRow();

                // Values are set before the row is added. The table ends up with exactly one row,
                // which is the row myLoadAppOption reads.
                keyFontSizeRatio.SetValue(row, opt.FontSizeRatio);
                keyPortName.SetValue(row, opt.PortName);
                table.Rows.Add(row);
            }
        }
    }


}
