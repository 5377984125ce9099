using System.Windows.Controls;

namespace DM2S
{
    /// <summary>
    /// アプリケーション全体で使う情報を集めたクラス
    /// </summary>
    public static class Sys
    {
        /// <summary>
        /// メインウィンドウとページ表示エリアを設定して初期化する
        /// </summary>
        public static void Init(MainWindow mainWnd, ContentControl pageArea)
        {
            MainWindow = mainWnd;
            PageManager = new PageManager(pageArea);
        }

        /// <summary>
        /// デバッグを有効化
        /// </summary>
        public static void EnabledDebug()
        {
            IsDebug = true;
        }

        /// <summary>
        /// システムメインフォントのサイズ
        /// </summary>
        public static double FontSize { get; private set; }

        /// <summary>
        /// FontSizeを%簡単指定で設定
        /// </summary>
        /// <param name="ratio">フォントサイズ比率 %</param>
        public static void SetFontSize(int ratio)
        {
            FontSize = ratio * 16 / 100d;
        }

        /// <summary>
        /// ページ表示エリアコントロールへの操作インターフェイスを管理するクラス
        /// </summary>
        public static PageManager PageManager { get; private set; }

        /// <summary>
        /// メインページに関する管理用クラス
        /// </summary>
        public static MainWindow MainWindow { get { return mainWindow as MainWindow; } private set { mainWindow = value; } }
        private static object mainWindow;

        /// <summary>
        /// デバッグモード時に真
        /// </summary>
        public static bool IsDebug { get; private set; } = false;

        /// <summary>
        /// 設定が変更されているか否か
        /// </summary>
        public static bool IsModified { get; set; } = false;

        /// <summary>
        /// DM-2と通信など、処理中か否か
        /// </summary>
        public static bool IsRunning { get; set; } = false;

        /// <summary>
        /// アプリケーション設定ウィンドウの管理クラス
        /// </summary>
        public static AppSettingsWindow AppSettingsWindow { get; } = new AppSettingsWindow();

        /// <summary>
        /// アプリケーションオプション設定を読み書きする
        /// </summary>
        public static AppSettingsOption AppSettingsOption { get; } = new AppSettingsOption();

        /// <summary>
        /// ページ遷移バッファー
        /// </summary>
        public static PageBuf PageBuf => pageBuf ?? (pageBuf = new PageBuf());
        private static PageBuf pageBuf;

        /// <summary>
        /// 基本設定を操作するクラス
        /// </summary>
        public static SettingsBasic SettingsBasic { get; } = new SettingsBasic();

        /// <summary>
        /// メール情報 設定
        /// </summary>
        public static SettingsMail SettingsMail { get; } = new SettingsMail();

        /// <summary>
        /// アクセスポイント 設定
        /// </summary>

        public static SettingsAp SettingsAp { get; } = new SettingsAp();

        /// <summary>
        /// 機器状態を扱うクラス
        /// </summary>
        public static DeviceStatus DeviceStatus { get; } = new DeviceStatus();

        /// <summary>
        /// 機器動作チャンネル情報を扱うクラス
        /// </summary>
        public static DeviceChList DeviceChList { get; } = new DeviceChList();

        /// <summary>
        /// SIM 情報
        /// </summary>
        public static SimInfo SimInfo { get; } = new SimInfo();

        /// <summary>
        /// LOGリスト　ベース
        /// </summary>
        public static LogList LogList { get; } = new LogList();

        /// <summary>
        /// 遠隔制御キャッシュ メールアカウント
        /// </summary>
        public static RemoteMailAccount RemoteMailAccount { get; } = new RemoteMailAccount();


        /// <summary>
        /// 遠隔制御キャッシュ 端末リスト
        /// </summary>
        public static RemoteDeviceList RemoteDeviceList { get; } = new RemoteDeviceList();

        /// <summary>
        /// 遠隔制御キャッシュ 項目リスト
        /// </summary>
        public static RemoteItemList RemoteItemList { get; } = new RemoteItemList();
    }
}
