/*
 * Backs the memory-position page. ReadFromDM2 runs the reader against DeviceChList on a worker
 * task. Only after a successful read can EditMemPos open the dialog, copy its results into the
 * list and write the whole list back. The busy state lives in the shared Sys.IsRunning flag, and
 * IsEnabled and CanEditMemPos follow it. StatusText reports per-channel progress as the reader and
 * writer raise StatusInfo. Failures come back as a non-empty message and are shown in a dialog;
 * the busy flag is cleared either way.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Runtime.CompilerServices;
using DM2S.IO.SettingsMemPosIO;

namespace DM2S
{
    public class SettingsMemPosVM : BindableBase
    {
        #region メンバ                                                 //-------

        /// <summary>
        /// This is set by a successful ReadFromDM2 and cleared when a read starts.
        /// </summary>
        private bool isReaded = false;
        private string statusText;

        #endregion

        #region プロパティ                                             //-------

        /// <summary>
        /// One list instance lasts for the view model's lifetime and is handed to the dialog, the
        /// reader and the writer.
        /// </summary>
        public DeviceChList DeviceChList { get; } = new DeviceChList();     //CONST

        #endregion


        #region コンストラクタ　SC
        public SettingsMemPosVM()
        {
            // Registers a lock object so WPF bindings accept changes to DeviceChList made off the
            // UI thread. The list is handed to a reader and a writer that run under Task.Run.
            BindingOperations.EnableCollectionSynchronization(DeviceChList, new object());

            this.BackToPrevCommand = CreateCommand(this.BackToPrev);
            this.EditMemPosCommand = CreateCommand(this.EditMemPos);
        }

        #endregion


        #region プロパティ                                         //-------------

        /// <summary>
        /// CanEditMemPos
        /// </summary>
        public bool CanEditMemPos
        {
            // True only after a successful read and while no device access runs. Both setters it
            // depends on raise its change notification.
            get { return this.IsEnabled && this.IsReaded; }
        }

        /// <summary>
        /// IsReaded
        /// </summary>
        public bool IsReaded
        {
            get { return this.isReaded; }
            set
            {
                if (this.isReaded == value) return;
                this.isReaded = value;
                this.OnPropertyChanged();
                this.OnPropertyChanged(nameof(CanEditMemPos));
            }
        }


        /// <summary>
        /// IsRunning
        /// </summary>
        public bool IsRunning
        {
            // The value is kept in Sys.IsRunning, shared with other code. Changes made there
            // directly raise no notifications from this view model.
            get { return Sys.IsRunning; }
            set
            {
                if (Sys.IsRunning == value) return;
                Sys.IsRunning = value;
                this.OnPropertyChanged();
                this.OnPropertyChanged(nameof(IsEnabled));
                this.OnPropertyChanged(nameof(CanEditMemPos));
            }
        }

        /// <summary>
        /// IsEnabled
        /// </summary>
        public bool IsEnabled
        {
            get { return !this.IsRunning; }
        }

        /// <summary>
        /// StatusText
        /// </summary>
        public string StatusText
        {
            get { return this.statusText; }
            set
            {
                if (this.statusText == value) return;
                this.statusText = value;
                this.OnPropertyChanged();
            }
        }

        #endregion


        #region --> BackToPrevCmd                                      //-------------

        public ICommand BackToPrevCommand { get; private set; }

        private void BackToPrev(object parameter)
        {
            Sys.PageManager.BackToPrev();
        }

        #endregion

        #region --> EditMemPosCmd

        public ICommand EditMemPosCommand { get; private set; }

        private async void EditMemPos(object parameter)
        {
            //ダイアログを表示
            var vm = new EditMemPosVM(this.DeviceChList);
            var w = new EditMemPosV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };
            var answer = w.ShowDialog();
            // Any result other than OK (false, or null when the dialog is closed) leaves the list
            // untouched and writes nothing.
            if (answer != true) return;

            //変更を反映
            foreach (var item in vm.DeviceChListVM)
            {
                // Each edited row is rebuilt as a new DeviceCh and passed to Replace, so the
                // dialog never edits the live list.
                this.DeviceChList.Replace(new DeviceCh(item.Index, item.ChType, item.MemPosA, item.MemPosB));
            }

            //書き込み開始
            this.IsRunning = true;
            this.StatusText = "DM-2へアクセスしています・・・";

            //書き込みスレッド開始
            var dmWriter = new DmWriter(this.DeviceChList);
            dmWriter.StatusInfo += DmWriter_StatusInfo;
            // Write runs on a pool thread so the UI stays responsive. An empty string means
            // success; anything else is error text.
            var errMsg = await Task.Run(() => dmWriter.Write());

            if (errMsg != "")
            {
                //失敗したら通知
                errMsg = "設定の書き込みに失敗しました。\r\n" + errMsg;
                var dlg = new MsgBoxEx(Sys.MainWindow, errMsg, MessageBoxButton.OK, MessageBoxImage.Hand);
                dlg.ShowDialog();
            }

            //書き込み終了
            this.IsRunning = false;
        }

        /// <summary>
        /// Maps the writer's zero-based names to one-based display numbers, e.g. "ch2" shows as
        /// channel 3. Any other name leaves StatusText unchanged.
        /// </summary>
        private void DmWriter_StatusInfo(object sender, string name)
        {
            int ch = 0;
            switch (name)
            {
                case "ch0": ch = 1; break;
                case "ch1": ch = 2; break;
                case "ch2": ch = 3; break;
                case "ch3": ch = 4; break;
                default: return;
            }
            this.StatusText = string.Format("「ch{0}」の設定を書き込んでいます・・・", ch);
        }

        #endregion


        #region パブリック                                             //-------

        /// <summary>
        /// IsReaded becomes true only when Read returns an empty string, so a failed read keeps
        /// editing disabled. IsRunning is cleared in both cases.
        /// </summary>
        public async void ReadFromDM2()
        {
            //読み取り開始
            this.IsReaded = false;
            this.IsRunning = true;
            this.StatusText = "DM-2へアクセスしています・・・";

            //読み取りスレッド開始
            var dmReader = new DmReader(this.DeviceChList);
            dmReader.StatusInfo += DmReader_StatusInfo;
            var errMsg = await Task.Run(() => dmReader.Read());

            if (errMsg != "")
            {
                //失敗したら通知
                errMsg = "設定の取得に失敗しました。\r\n" + errMsg;
                var dlg = new MsgBoxEx(Sys.MainWindow, errMsg, MessageBoxButton.OK, MessageBoxImage.Hand);
                dlg.ShowDialog();
            }
            else if (errMsg == "")
            {
                this.IsReaded = true;
            }

            //読み取り終了
            this.IsRunning = false;
        }

        /// <summary>
        /// Same mapping as the writer's handler, with reading wording, e.g. "ch0" shows as channel
        /// 1.
        /// </summary>
        private void DmReader_StatusInfo(object sender, string name)
        {
            int ch = 0;
            switch (name)
            {
                case "ch0": ch = 1; break;
                case "ch1": ch = 2; break;
                case "ch2": ch = 3; break;
                case "ch3": ch = 4; break;
                default: return;
            }
            this.StatusText = string.Format("「ch{0}」の設定を読み込んでいます・・・", ch);
        }

        #endregion
    }
}
