/*
 * Reads per-channel information from the connected device and stores one text description per
 * channel in a DeviceChList. Read connects, clears the model, then ReadDeviceChList fetches the
 * serial number and walks each channel index. RS485 channels go to CreateRs485Info and all others
 * to CreateCInInfo, and each helper builds a text block and replaces the model entry for its
 * index. All device calls go through one DmCmd whose RetCode is checked after every call, and the
 * first failure ends the walk with that code's message. The device is disconnected after the walk,
 * whether it ended normally or early.
 */
using System;
using System.Text;
using System.Threading;

namespace DM2S.IO.DeviceChListIO
{
    /// <summary>
    /// DMからチャンネル情報を読み込むクラス
    /// </summary>
    public class DmReader : DmRwBase
    {
        private readonly DmCmd dm;
        private readonly DeviceChList model;
        /// <summary>
        /// Set by ReadDeviceChList and copied into the model by Read only when at least one channel
        /// was stored.
        /// </summary>
        private string serialNum;
        /// <summary>
        /// Reset at the start of each Read and set after each channel is stored, so LastUpdate and
        /// SerialNum change even when a later channel fails.
        /// </summary>
        private bool modified;

        /// <summary>
        /// DMからチャンネル情報を読み込むクラスの新しいインスタンスを初期化します
        /// </summary>
        /// <param name="model">読み込んだチャンネル情報の格納先</param>
        public DmReader(DeviceChList model)
        {
            this.model = model;
            dm = DmCmd;
        }

        /// <summary>
        /// DMのチャンネル情報を読み込みます
        /// </summary>
        /// <returns>処理の成功の有無</returns>
        public string Read()
        {
            string msg = "";
            modified = false;

            // Connect returns an empty string on success; on failure Read returns before Clear,
            // leaving the model untouched and skipping Disconnect.
            msg = Connect();
            if (msg != "")
                return msg;

            model.Clear();
            msg = ReadDeviceChList();

            if (modified)
            {
                model.LastUpdate = DateTime.Now;
                model.SerialNum = serialNum;
            }

            dm.Disconnect();
            return msg;
        }

        // チャンネル情報データ読み込み
        private string ReadDeviceChList()
        {
            // シリアル番号取得
            serialNum = dm.Sys.GetSerialNum();
            // Device calls report success through dm.RetCode rather than their return value, so it
            // is checked after each call; the first non-Ok code ends the read, and channels
            // already stored stay in the model.
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();

            // The bound is model.Count as it stands after Clear, so that count decides how many
            // channel indexes are queried.
            for (int index = 0; index < model.Count; index++)
            {
                OnStatusInfo(this, "ch" + index.ToString());
                DmChState chState = dm.Sys.GetCh(index);
                if (dm.RetCode != DmRetCode.Ok)
                    return dm.RetCode.GetMsg();

                string msg;
                // RS485 channels need a terminal session to build their text; every other type is
                // described from the contact state already in chState.
                if (chState.ChType == ChType.Rs485)
                {
                    msg = CreateRs485Info(index);
                    if (msg != "")
                        return msg;
                }
                else
                {
                    msg = CreateCInInfo(index, chState);
                    if (msg != "")
                        return msg;
                }
                modified = true;
                // Waits 500 ms after each stored channel, so querying eight channels takes at
                // least four seconds.
                Thread.Sleep(500);
            }
            return "";
        }

        // RS485のテレメータ状態情報文字列を生成
        private string CreateRs485Info(int index)
        {
            var buf = new StringBuilder();
            var statusInfo = new TmStatusInfo();

            buf.Append("接続端末：");

            // Tm.Logout は TmRetCode を Ok に戻すので、ログアウト前の結果を保持して判定する
            TmRetCode tmRetCode = TmRetCode.Ok;
            // Wrapping the session in a lambda lets any failed step return early while the code
            // after it still records tmRetCode and logs out.
            Action proc = () =>
            {
                bool loggedIn = false;
                // Each step below runs only when both the device-level RetCode and the terminal's
                // TmRetCode are Ok, so when no device-level error occurs tmRetCode holds the
                // result of the last step attempted.
                dm.Tm.Login(index);
                if (dm.RetCode != DmRetCode.Ok)
                    return;
                if (dm.Tm.TmRetCode == TmRetCode.Ok)
                {
                    loggedIn = true;
                    // 状態情報(TmBlock.A)
                    dm.Tm.CmdP(TmBlock.A, statusInfo);
                    if (dm.RetCode != DmRetCode.Ok)
                        return;
                    if (dm.Tm.TmRetCode == TmRetCode.Ok)
                    {
                        dm.Tm.CmdTH(TmBlock.A, statusInfo);
                        if (dm.RetCode != DmRetCode.Ok)
                            return;
                        if (dm.Tm.TmRetCode == TmRetCode.Ok)
                        {
                            // Block B is read only for Multi terminals; the same TmType check
                            // later decides whether block B's interval is printed.
                            if (statusInfo.TmType == TmMultiMode.Multi)
                            {
                                // 状態情報(TmBlock.B)
                                dm.Tm.CmdP(TmBlock.B, statusInfo);
                                if (dm.RetCode != DmRetCode.Ok)
                                    return;
                                if (dm.Tm.TmRetCode == TmRetCode.Ok)
                                {
                                    dm.Tm.CmdTH(TmBlock.B, statusInfo);
                                    if (dm.RetCode != DmRetCode.Ok)
                                        return;
                                }
                            }
                        }
                    }
                }
                tmRetCode = dm.Tm.TmRetCode;
                // Logout is sent only after a successful login.
                if (loggedIn)
                    dm.Tm.Logout();
            };
            proc();
            // A device-level failure takes precedence over the terminal result and ends the whole
            // channel walk.
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();

            if (tmRetCode != TmRetCode.Ok)
            {
                // Only Error and Discon add text; any other non-Ok code leaves just the label.
                switch (tmRetCode)
                {
                    case TmRetCode.Error:
                        buf.Append("通信エラー");
                        break;
                    case TmRetCode.Discon:
                        buf.Append("断線エラー");
                        break;
                }
            }
            else
            {
                // For example, serial 1234 with a 3.6 V battery in auto mode gives "S/N = 1234,
                // 03.6V, Auto, " followed by the interval texts and the start mode.
                buf.AppendLine("データロガー");
                buf.AppendFormat("S/N = {0}, ", statusInfo.SerialNum);
                buf.AppendFormat("{0:00.0}V, ", statusInfo.BattValue);
                if (statusInfo.IsAutoMode)
                    buf.Append("Auto");
                else
                    buf.Append("Normal");
                buf.Append(", ");
                buf.Append(statusInfo.BlockA.Interval.GetText() + " ");
                if (statusInfo.TmType == TmMultiMode.Multi)
                {
                    buf.Append(statusInfo.BlockB.Interval.GetText() + " ");
                }
                buf.Append(statusInfo.StartMode.GetText());
                if (statusInfo.StartMode == TmStartMode.Sitei)
                {
                    // The start hour is appended only for the Sitei start mode, padded to two
                    // digits, so 7 gives "07".
                    buf.AppendFormat("{0:00}", statusInfo.StartHour);
                }
            }
            buf.AppendLine();

            // Replaces the entry for this index rather than adding a new one.
            model.Replace(new DeviceCh(index, ChType.Rs485, buf.ToString()));
            return "";
        }

        // CIN/OUTの接点状態文字列を生成
        private string CreateCInInfo(int index, DmChState chState)
        {
            var buf = new StringBuilder();
            buf.Append("接点状態：");
            // A CInState of 0 is shown as 「接」 and any other value as 「断」; this helper always
            // returns success.
            if (chState.CInState == 0)
                buf.Append("「接」");
            else
                buf.Append("「断」");
            buf.AppendLine();

            model.Replace(new DeviceCh(index, chState.ChType, buf.ToString()));
            return "";
        }
    }
}
