/*
 * Base for device operations: each instance owns one command object, connects using the saved port
 * name, checks the device's operating mode, and passes progress text to StatusInfo subscribers.
 * Subclasses call Connect first, then CheckActMode where needed, and treat an empty string as
 * success.
 */
namespace DM2S.IO
{
    /// <summary>
    /// DM-2読込み書込みベースクラス
    /// </summary>
    public class DmRwBase
    {
        /// <summary>
        /// ステータス情報イベントハンドラ
        /// </summary>
        public delegate void StatusInfoHandler(object sender, string name);
        /// <summary>
        /// ステータス情報イベント
        /// </summary>
        public event StatusInfoHandler StatusInfo;
        /// <summary>
        /// ステータス情報イベント
        /// </summary>
        protected void OnStatusInfo(object sender, string name)
        {
            StatusInfo?.Invoke(sender, name);
        }

        private readonly DmCmd dm = new DmCmd();

        /// <summary>
        /// 動作コマンド
        /// </summary>
        protected DmCmd DmCmd
        {
            get { return dm; }
        }

        /// <summary>
        /// DM-2への接続を行います
        /// </summary>
        protected string Connect()
        {
            dm.Connect(Sys.AppSettingsOption.PortName);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // After a successful connect, the port name the command object reports is saved back,
            // so the next Connect starts from it.
            Sys.AppSettingsOption.PortName = dm.PortName;
            return "";
        }

        /// <summary>
        /// 動作モードの確認をします
        /// </summary>
        protected string CheckActMode()
        {
            var actMode = dm.Sys.GetIsActMode();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }
            // A non-empty result comes either from a failed query or from the operating-mode
            // message; callers tell them apart by testing whether RetCode is still DmRetCode.Ok.
            if (actMode == true)
            {
                return "DM-2の動作モードが「稼働モード」に設定されています。";
            }
            return "";
        }
    }
}
