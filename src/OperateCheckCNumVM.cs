/*
 * Reads the unit's SIM card information on a background task, shows step and elapsed-seconds
 * progress, and reports failures in an error dialog so the user can run the read again. The running
 * flag lives in the shared Sys.IsRunning. IsEnabled is its inverse and is announced together with it.
 */
using DM2S.IO.SimInfoIO;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    public class OperateCheckCNumVM : BindableBase
    {
        /***************
         * プロパティ
         ***************/
        public SimInfo SimInfo
        { get { return Sys.SimInfo; } }


        public bool IsRunning
        {
            get { return Sys.IsRunning; }
            set 
            {
                // Returning on an unchanged value avoids raising notifications for both properties
                // when nothing changed.
                if (Sys.IsRunning == value)
                    return;
                Sys.IsRunning = value;

                OnPropertyChanged("IsRunning");
                // IsEnabled has no setter, so bound controls learn of its change only through this
                // call.
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsEnabled
        { get { return !IsRunning; } }

        string statusText;
        public string StatusText
        {
            get { return statusText; }
            set
            {
                if (statusText == value)
                    return;
                statusText = value;
                OnPropertyChanged("StatusText");
            }
        }


        /**********
         * コマンド
         **********/
        //"前に戻る"コマンド
        public ICommand BackToPrevCommand
        { get; private set; }    //コマンドは外部から参照されるが、逆はない（外部からセットされることはない）ので、setは公開しない

        void BackToPrev(object parameter)
        {
            Sys.PageManager.BackToPrev();
        }

        //"DM-2から取得"コマンド
        public ICommand ReadFromDM2Command
        { get; private set; }

        /// <summary>
        /// Controls bound to IsEnabled stay disabled from here until the read finishes, with or
        /// without an error.
        /// </summary>
        async void ReadFromDM2(object parameter)
        {
            IsRunning = true;
            StatusText = "DM-2 へアクセスしています・・・";

            // DM2内蔵通信モジュールへのアクセスは条件は分からないが時々失敗するようなので、繰り返し可能にしている
            DmReader rw = new DmReader(SimInfo);
            rw.Progress += DmRw_Progress;
            // Read runs on a thread-pool thread to keep the window responsive. An empty string
            // means success, and any other text is the error detail.
            string err = await Task.Run(() => { return rw.Read(); });
            if (err != "")
            {
                err = "設定の取得に失敗しました。\r\n" + err;
                MsgBoxEx mb = new MsgBoxEx(Sys.MainWindow, err, MessageBoxButton.OK, MessageBoxImage.Error);
                mb.ShowDialog();
                // This reset lets the user start the read again after closing the dialog.
                IsRunning = false;
                return;
            }

            //終了
            IsRunning = false;
        }

        private void DmRw_Progress(object sender, string status, int sec)
        {
            StringBuilder sb = new StringBuilder();

            // For example, "CMD" with sec 12 gives the access message plus the 12-second suffix.
            // An unknown code gives only the seconds part.
            if (status == "POWON")
                sb.Append("内蔵通信モジュールを起動しています・・・");
            else if (status == "CMD")
                sb.Append("内蔵通信モジュールにアクセスしています・・・");
            else if (status == "POWOFF")
                sb.Append("内蔵通信モジュールを終了しています・・・");

            sb.Append(String.Format("（経過秒数 {0} 秒）", sec));

            StatusText = sb.ToString();
        }


        /************
         * コンストラクタ
         ************/
        public OperateCheckCNumVM()
        {
            //コマンド初期化
            BackToPrevCommand = CreateCommand(BackToPrev);
            ReadFromDM2Command = CreateCommand(ReadFromDM2);
        }
    }
}
