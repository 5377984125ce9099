/*
 * Home screen view model: each menu button binds to one of the commands built in the constructor,
 * and each handler moves the shared Sys.PageManager to a page held in Sys.PageBuf. Some handlers
 * first show the target page and then call a loader on that page's view model (ReadFromDM2, Open,
 * LoadAppSettings), so the page is already visible while its data is filled in. RemoteTypeSet is
 * the exception: it stays on the home screen and points the user to the basic settings edit
 * screen. The class keeps no state of its own; everything it reads or changes lives in the static
 * Sys members.
 */
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// ホーム画面
    /// </summary>
    public class HomeVM : BindableBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HomeVM()
        {
            // CreateCommand comes from BindableBase and wraps each handler as an ICommand. Every
            // handler here ignores its parameter, so the XAML binding does not need to supply a
            // CommandParameter.
            SelectSettingsBasicCommand = CreateCommand(SelectSettingsBasic);
            SelectSettingsMailCommand = CreateCommand(SelectSettingsMail);
            SelectSettingsApCommand = CreateCommand(SelectSettingsAp);
            SelectSettingsMemPosCommand = CreateCommand(SelectSettingsMemPos);
            OperateCheckStatusCommand = CreateCommand(OperateCheckStatus);
            OperateCheckChCommand = CreateCommand(OperateCheckCh);
            OperateCheckAntCommand = CreateCommand(OperateCheckAnt);
            OperateCheckLogCommand = CreateCommand(OperateCheckLog);
            OperateCheckCNumCommand = CreateCommand(OperateCheckCNum);
            RemoteTypeSetCommand = CreateCommand(RemoteTypeSet);
            RemoteTypeGetCommand = CreateCommand(RemoteTypeGet);
            RemoteTypeLogCommand = CreateCommand(RemoteTypeLog);
            RemoteTypeIntervalCommand = CreateCommand(RemoteTypeInterval);
            RemoteTypeMemPosCommand = CreateCommand(RemoteTypeMemPos);
            RemoteDeviceListCommand = CreateCommand(RemoteDeviceList);
            RemoteHistoryCommand = CreateCommand(RemoteHistory);
            RemoteMailAccountCommand = CreateCommand(RemoteMailAccount);
            CalcToolInputCommand = CreateCommand(CalcToolInput);
            OptionCommand = CreateCommand(Option);
            MenteCommand = CreateCommand(Mente);
        }

        #region Public プロパティー

        /// <summary>
        /// デバッグ中か
        /// </summary>
        public bool IsDebug
        {
            // Passes Sys.IsDebug through unchanged and raises no change notification, so a binding
            // sees the value as it was when it was read. In the Sys code shown, only
            // Sys.EnabledDebug sets it to true.
            get { return Sys.IsDebug; }
        }

        /// <summary>
        /// 基本設定選択ボタンのコマンド
        /// </summary>
        public ICommand SelectSettingsBasicCommand { get; }

        /// <summary>
        /// アクセスポイント設定選択ボタンのコマンド
        /// </summary>
        public ICommand SelectSettingsApCommand { get; }

        /// <summary>
        /// メール情報設定選択ボタンのコマンド
        /// </summary>
        public ICommand SelectSettingsMailCommand { get; }

        /// <summary>
        /// メモリマップ表設定選択ボタンのコマンド
        /// </summary>
        public ICommand SelectSettingsMemPosCommand { get; }

        /// <summary>
        /// 機器状態確認選択ボタンのコマンド
        /// </summary>
        public ICommand OperateCheckStatusCommand { get; }

        /// <summary>
        /// 動作チャンネル確認選択ボタンのコマンド
        /// </summary>
        public ICommand OperateCheckChCommand { get; }

        /// <summary>
        /// アンテナ確認選択ボタンのコマンド
        /// </summary>
        public ICommand OperateCheckAntCommand { get; }

        /// <summary>
        /// ログ処理選択ボタンのコマンド
        /// </summary>
        public ICommand OperateCheckLogCommand { get; }

        /// <summary>
        /// 工事用番号変更選択ボタンのコマンド
        /// </summary>
        public ICommand OperateCheckCNumCommand { get; }

        /// <summary>
        /// 一斉設定選択ボタンのコマンド
        /// </summary>
        public ICommand RemoteTypeSetCommand { get; }

        /// <summary>
        /// 情報取得選択ボタンのコマンド
        /// </summary>
        public ICommand RemoteTypeGetCommand { get; }

        /// <summary>
        /// ログ情報取得選択ボタンのコマンド
        /// </summary>
        public ICommand RemoteTypeLogCommand { get; }

        /// <summary>
        /// インターバル送信選択ボタンのコマンド
        /// </summary>
        public ICommand RemoteTypeIntervalCommand { get; }

        /// <summary>
        /// メモリマップ表設定選択ボタンのコマンド
        /// </summary>
        public ICommand RemoteTypeMemPosCommand { get; }

        /// <summary>
        /// 遠隔対象端末一覧から選択ボタンのコマンド
        /// </summary>
        public ICommand RemoteDeviceListCommand { get; }

        /// <summary>
        /// 遠隔対象送受信履歴選択ボタンのコマンド
        /// </summary>
        public ICommand RemoteHistoryCommand { get; }

        /// <summary>
        /// 遠隔制御メールアカウント設定選択ボタンのコマンド
        /// </summary>
        public ICommand RemoteMailAccountCommand { get; }

        /// <summary>
        /// 計算支援ツール・入力選択ボタンのコマンド
        /// </summary>
        public ICommand CalcToolInputCommand { get; }

        /// <summary>
        /// オプション設定画面のコマンド
        /// </summary>
        public ICommand OptionCommand { get; }

        /// <summary>
        /// メンテナンス画面選択ボタンのコマンド
        /// </summary>
        public ICommand MenteCommand { get; }

        #endregion Public プロパティー

        #region Private メソッド

        /// <summary>
        /// Only changes the page; the basic settings open page decides for itself how the settings
        /// get loaded.
        /// </summary>
        private void SelectSettingsBasic(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsBasicOpenPage);
        }
        private void SelectSettingsAp(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsApOpenPage);
        }
        private void SelectSettingsMail(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsMailOpenPage);
        }
        /// <summary>
        /// Navigates first and then asks the page's SettingsMemPosVM to read the table from the
        /// DM-2. The page's DataContext must be that type, because the result of the as-cast is
        /// used without a null check.
        /// </summary>
        private void SelectSettingsMemPos(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingTypeMemPos);
            (Sys.PageBuf.SettingTypeMemPos.DataContext as SettingsMemPosVM).ReadFromDM2();
        }
        /// <summary>
        /// Shows the status page and then calls Open on its OperateCheckStatusVM, so the page
        /// refreshes on each entry from the home screen.
        /// </summary>
        private void OperateCheckStatus(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.OperateTypeStatus);
            (Sys.PageBuf.OperateTypeStatus.DataContext as OperateCheckStatusVM).Open();
        }
        /// <summary>
        /// Same pattern as the status check: navigate first, then Open on the page's
        /// OperateCheckChVM.
        /// </summary>
        private void OperateCheckCh(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.OperateTypeCh);
            (Sys.PageBuf.OperateTypeCh.DataContext as OperateCheckChVM).Open();
        }
        /// <summary>
        /// Only navigates; unlike the status, channel and log pages, this page gets no Open call
        /// from here.
        /// </summary>
        private void OperateCheckAnt(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.OperateTypeAnt);
        }
        /// <summary>
        /// Navigate first, then Open on the page's OperateCheckLogVM.
        /// </summary>
        private void OperateCheckLog(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.OperateTypeLog);
            (Sys.PageBuf.OperateTypeLog.DataContext as OperateCheckLogVM).Open();
        }
        /// <summary>
        /// Only navigates; no loader is called on this page.
        /// </summary>
        private void OperateCheckCNum(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.OperateTypeCNum);
        }
        /// <summary>
        /// Does not navigate. Collective setting is only reachable through
        /// SettingsBasicEditVM.RemoteTypeSet, which builds the list from the current basic
        /// settings, so this button only shows an error box.
        /// </summary>
        private void RemoteTypeSet(object parameter)
        {
            MsgBoxEx msgBox = new MsgBoxEx(
                Sys.MainWindow,
                "遠隔制御の「設定変更」は「基本設定」の編集画面メニューから実行してください。",
                MessageBoxButton.OK,
                MessageBoxImage.Error);
            // Modal dialog: the home screen stays blocked until the user presses OK.
            msgBox.ShowDialog();
        }
        private void RemoteTypeGet(object parameter)
        {
            // The remote-control handlers from here down only switch pages and call no loader.
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteTypeGet);
        }
        private void RemoteTypeLog(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteTypeLog);
        }
        private void RemoteTypeInterval(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteTypeInterval);
        }
        private void RemoteTypeMemPos(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteTypeMemPos);
        }
        private void RemoteDeviceList(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteDeviceList);
        }
        private void RemoteHistory(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteHistory);
        }
        private void RemoteMailAccount(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.RemoteMailAccount);
        }
        private void CalcToolInput(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.CalcToolInput);
        }
        /// <summary>
        /// After navigating, LoadAppSettings is called on the page's OptionVM, so every visit shows
        /// the currently stored application settings.
        /// </summary>
        private void Option(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.Option);
            (Sys.PageBuf.Option.DataContext as OptionVM).LoadAppSettings();
        }
        /// <summary>
        /// Only navigates to the maintenance page.
        /// </summary>
        private void Mente(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.Mente);
        }
        #endregion Private メソッド
    }
}
