/*
 * Main window that hosts the page area and restores and saves its own layout settings. Before
 * closing, it asks for confirmation while communication runs or while settings are unsaved.
 */
namespace DM2S
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            FontSize = Sys.FontSize;
            // Init is called with this window and PageArea before any navigation.
            Sys.Init(this, PageArea);
            Sys.PageManager.Navigate(Sys.PageBuf.HomePage);
            var info = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The minor part is padded to two digits, so file version 1.5 shows as Ver1.05.
            Title = string.Format("DM-2用設定ソフト Ver{0}.{1:00}", info.FileMajorPart, info.FileMinorPart);
        }

        /// <summary>
        /// ウインドウ・ロード時の処理
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Sys.AppSettingsWindow.LoadSetting(SettingPath.AppSettingsWindow, this);
        }

        /// <summary>
        /// ウインドウ・クローズ時の処理
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Settings are saved on Closed, which comes only after Closing has passed without a
            // cancel.
            Sys.AppSettingsWindow.SaveSetting(SettingPath.AppSettingsWindow, this);
        }

        /// <summary>
        /// ウインドウ・クローズイング時の処理
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 処理中だったら確認ダイアログを出して止める。
            if (Sys.IsRunning)
            {
                var m = new MsgBoxEx(this, "現在通信処理を行っています。\r\nこのまま強制終了してよろしいですか？", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
                m.ShowDialog();
                // The two checks run independently. If both flags are set, both questions appear
                // in turn, and a No to either keeps the window open.
                if (m.Result == System.Windows.MessageBoxResult.No) { e.Cancel = true; }
            }
            // 変更済みだったら確認ダイアログを出して止める。
            if (Sys.IsModified)
            {
                var m = new MsgBoxEx(this, "設定内容が変更されています。\r\nこのまま終了してよろしいですか？", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
                m.ShowDialog();
                if (m.Result == System.Windows.MessageBoxResult.No) { e.Cancel = true; }
            }
        }

    }
}
