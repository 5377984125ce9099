/*
 * Builds the per-user paths of the settings, status, log and history files the application keeps.
 * Each path property joins a fixed file name to AppDataPath. AppDataPath combines the roaming
 * application data folder with the company and product names and creates that folder when it is
 * absent. Because the check runs on every read, any path returned here points into a folder that
 * exists at that moment.
 */
using System;
using System.IO;

namespace DM2S
{
    /// <summary>
    ///  設定保存場所クラス
    /// </summary>
    public static class SettingPath
    {
        /// <summary>設定を保存する会社名</summary>
        public static string CompanyName
        {
            // This name and ProductName form the two folder levels under the application data
            // folder.
            get { return "AldeTro"; }
        }

        /// <summary>設定を保存するアプリ名</summary>
        public static string ProductName
        {
            get { return "DM2S"; }
        }

        /// <summary>アプリケーションウインドウ設定のパス</summary>
        public static string AppSettingsWindow
        {
            get { return Path.Combine ( AppDataPath, @"Window.xml" ); }
        }

        /// <summary>アプリケーションオプション設定のパス</summary>
        public static string AppSettingsOption
        {
            get { return Path.Combine ( AppDataPath, @"Option.xml" ); }
        }

        /// <summary>共通設定　アクセスポイントのパス</summary>
        public static string SettingsAp
        {
            get { return Path.Combine ( AppDataPath, @"SettingsAp.xml" ); }
        }

        /// <summary>共通設定　遠隔メールのパス</summary>
        public static string SettingsMail
        {
            get { return Path.Combine ( AppDataPath, @"SettingsMail.xml" ); }
        }

        /// <summary>共通設定　基本のパス</summary>
        public static string SettingsBasic
        {
            get { return Path.Combine ( AppDataPath, @"SettingsBasic.xml" ); }
        }

        /// <summary>ＤＭ－２ＳＳ情報のパス</summary>
        public static string DeviceStatus
        {
            get { return Path.Combine ( AppDataPath, @"DeviceStatus.xml" ); }
        }

        /// <summary>ＤＭ－２ＳＣＨのパス</summary>
        public static string DeviceChList
        {
            get { return Path.Combine ( AppDataPath, @"DeviceChList.xml" ); }
        }

        /// <summary>ＤＭ－２Ｓログのパス</summary>
        public static string LogList
        {
            // This is the only path here that names a CSV file; the others all name XML files.
            get { return Path.Combine ( AppDataPath, @"LogList.csv" ); }
        }

        /// <summary>ＤＭ－２ＳＳＩＭ情報のパス</summary>
        public static string SimInfo
        {
            get { return Path.Combine ( AppDataPath, @"SimInfo.xml" ); }
        }

        /// <summary>遠隔機器リストのパス</summary>
        public static string RemoteDeviceList
        {
            get { return Path.Combine ( AppDataPath, @"RemoteDeviceList.xml" ); }
        }

        /// <summary>遠隔履歴のパス</summary>
        public static string RemoteHistory
        {
            get { return Path.Combine ( AppDataPath, @"RemoteHistory.xml" ); }
        }

        /// <summary>遠隔メールアカウントのパス</summary>
        public static string RemoteMailAccount
        {
            get { return Path.Combine ( AppDataPath, @"RemoteMailAccount.xml" ); }
        }

        /// <summary>ユーザー設定ファイルを置くパス</summary>
        public static string AppDataPath
        {
            get
            {
                // The parts are joined with a literal backslash rather than Path.Combine, so the
                // result uses Windows separators.
                string path = string.Format ( "{0}\\{1}\\{2}",
                                              System.Environment.GetFolderPath ( System.Environment.SpecialFolder.ApplicationData ),
                                              CompanyName,
                                              ProductName );

                // 存在しないなら作成する (非同期の可能性がある)
                lock ( typeof ( SettingPath ) ) {
                    // The lock makes the check and the creation one step for threads in this
                    // process, and CreateDirectory also succeeds when the folder already exists.
                    if ( !Directory.Exists ( path ) ) {
                        Directory.CreateDirectory ( path );
                    }
                }

                return  path;
            }
        }
    }
}
