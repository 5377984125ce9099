/*
 * Reads each device channel's type and, for RS-485 channels, its two memory positions, replacing
 * the matching entries in a DeviceChList. Read connects, requires settings mode and disconnects
 * afterwards. ReadMemPos does the per-channel queries and raises StatusInfo with the channel name
 * before each one.
 */
using System.Threading;

namespace DM2S.IO.SettingsMemPosIO
{
    /// <summary>
    /// DM-2に対するデータ取得位置の読込み
    /// </summary>
    public class DmReader : DmRwBase
    {
        private readonly DmCmd dm;
        private readonly DeviceChList model;

        /// <summary>
        /// モデルを指定して初期化をします
        /// </summary>
        public DmReader(DeviceChList model)
        {
            this.model = model;
            dm = DmCmd;
        }

        /// <summary>
        /// データ取得位置の情報を読込みます
        /// </summary>
        public string Read()
        {
            string message = "";
            //DM-2へ接続
            message = Connect();
            if (message != "")
            {
                return message;
            }

            //動作モード確認
            message = CheckActMode();
            if (message != "")
            {
                if (dm.RetCode == DmRetCode.Ok)
                {
                    message += "データ取得位置の編集は「設定モード」のときのみ可能です。";
                }
            }
            else
            {
                message = ReadMemPos();
            }

            //DM-2への接続を終了
            dm.Disconnect();
            return message;
        }

        /// <summary>
        /// Memory取得位置を読込み
        /// </summary>
        /// <returns></returns>
        private string ReadMemPos()
        {
            // The model's Count sets how many channels are queried, from 0 to Count−1; the device
            // is not asked how many channels it has.
            for (int i = 0; i < model.Count; i++)
            {
                OnStatusInfo(this, "ch" + i);
                var chState = dm.Sys.GetCh(i);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    // Any failed query returns at once, so channels before it are already replaced
                    // and later ones keep their previous entries.
                    return dm.RetCode.GetMsg();
                }

                if (chState.ChType == ChType.Rs485)
                {
                    int posA = dm.Data.GetMemPos(i, "A");
                    if (dm.RetCode != DmRetCode.Ok)
                    {
                        return dm.RetCode.GetMsg();
                    }

                    int posB = dm.Data.GetMemPos(i, "B");
                    if (dm.RetCode != DmRetCode.Ok)
                    {
                        return dm.RetCode.GetMsg();
                    }
                    model.Replace(new DeviceCh(i, ChType.Rs485, posA, posB));
                }
                else if (chState.ChType == ChType.CInA)
                {
                    // CInA and CInB channels are stored with both positions set to 0; a channel of
                    // any other type leaves its entry unchanged.
                    model.Replace(new DeviceCh(i, ChType.CInA, 0, 0));
                }
                else if (chState.ChType == ChType.CInB)
                {
                    model.Replace(new DeviceCh(i, ChType.CInB, 0, 0));
                }
                // The 500 ms pause follows every channel, including the last, and blocks the
                // calling thread; four channels take at least 2 s.
                Thread.Sleep(500);
            }
            return "";
        }
    }
}
