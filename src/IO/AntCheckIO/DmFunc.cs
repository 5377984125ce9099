/*
 * Starts and stops the device's antenna check, each in its own short connection: connect, send one
 * command, turn the return code into message text, then disconnect. Progress raised by the command
 * object's Um part is forwarded to this class's Progress event with a status string and a seconds
 * value.
 */
namespace DM2S.IO.AntCheckIO
{
    /// <summary>
    /// DM-2に対するファンクメソッド
    /// ※アンテナチェック専用
    /// </summary>
    public class DmFunc : DmRwBase
    {
        /// <summary>
        /// 進捗情報イベントハンドラ
        /// </summary>
        public delegate void ProgressHandler(object sender, string status, int sec);
        /// <summary>
        /// 進捗情報イベント
        /// </summary>
        public event ProgressHandler Progress;
        /// <summary>
        /// 進捗情報イベント
        /// </summary>
        private void OnProgress(object sender, string status, int sec)
        {
            Progress?.Invoke(sender, status, sec);
        }

        private readonly DmCmd dm;

        /// <summary>
        /// 初期化を行います
        /// </summary>
        public DmFunc()
        {
            dm = DmCmd;
            // The subscription is made once, in the constructor, so progress raised while this
            // instance's command object works is always forwarded.
            dm.Um.Progress += OnProgress;
        }

        /// <summary>
        /// アンテナチェックを開始
        /// </summary>
        public string StartAntCheck()
        {
            string message = "";
            //DM-2へ接続
            message = Connect();
            // A failed connect returns before Disconnect is called.
            if (message != "")
            {
                return message;
            }

            //動作モード確認
            message = CheckActMode();
            if (message != "")
            {
                // The note is appended only when the mode query itself succeeded, meaning the
                // device is in operating mode; a failed query keeps just its error text.
                if (dm.RetCode == DmRetCode.Ok)
                {
                    message += "アンテナチェックは「設定モード」のときのみ可能です。";
                }
            }
            else
            {
                dm.Um.StartAntCheck();
                if (dm.RetCode != DmRetCode.Ok)
                {
                    message = dm.RetCode.GetMsg();
                }
            }
            dm.Disconnect();
            return message;
        }

        /// <summary>
        /// アンテナチェックを停止
        /// </summary>
        public string StopAntCheck()
        {
            string message = "";
            //DM-2へ接続
            message = Connect();
            if (message != "")
            {
                return message;
            }

            // Stopping skips the mode check, so the command is sent whatever mode the device is
            // in.
            dm.Um.StopAntCheck();
            if (dm.RetCode != DmRetCode.Ok)
            {
                message = dm.RetCode.GetMsg();
            }

            dm.Disconnect();
            return message;
        }
    }
}
