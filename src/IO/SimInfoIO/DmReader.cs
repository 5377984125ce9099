/*
 * Reads the SIM card numbers and the serial number from the device into a SimInfo model over one
 * connection. Read connects, clears the model and checks for settings mode; ReadSimInfo then
 * queries the serial number and the three SIM numbers. Only when all of these succeed are the
 * numbers, the serial number and the current time stored together. Progress from the command
 * object's Um part is re-raised through Progress.
 */
using System;

namespace DM2S.IO.SimInfoIO
{
    /// <summary>
    /// DM-2に対するSIMカード情報の読込み
    /// </summary>
    public class DmReader : DmRwBase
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
        private readonly SimInfo model;

        /// <summary>
        /// Set only at the end of a fully successful ReadSimInfo, and reset at the start of each
        /// Read.
        /// </summary>
        private bool modified;

        /// <summary>
        /// Holds the serial number until the SIM numbers have also been read, so the model never
        /// gets a serial number without them.
        /// </summary>
        private string serialNum;

        /// <summary>
        /// モデルを指定して初期化をします
        /// </summary>
        public DmReader(SimInfo model)
        {
            this.model = model;
            dm = DmCmd;
            dm.Um.Progress += OnProgress;
        }

        /// <summary>
        /// SIMカード情報を読込みます
        /// </summary>
        public string Read()
        {
            string message = "";
            modified = false;
            //DM-2へ接続
            message = Connect();
            if (message != "")
            {
                return message;
            }

            // The model is cleared only after the connect succeeds, so a connection failure leaves
            // the old data, while a mode or query failure leaves the model empty.
            model.Clear();

            //動作モード確認
            message = CheckActMode();
            if (message != "")
            {
                if (dm.RetCode == DmRetCode.Ok)
                {
                    message += "SIMカード情報の取得は「設定モード」のときのみ可能です。";
                }
            }
            else
            {
                //SIMカード情報を取得
                message = ReadSimInfo();
            }

            if (modified)
            {
                model.LastUpdate = DateTime.Now;
                model.SerialNum = serialNum;
            }
            //DM-2への接続を終了
            dm.Disconnect();
            return message;
        }

        /// <summary>
        /// SIMカード情報を取得
        /// </summary>
        /// <returns></returns>
        private string ReadSimInfo()
        {
            //製造番号を取得
            serialNum = dm.Sys.GetSerialNum();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            string[] sim;
            sim = dm.Um.GetCNum();
            if (dm.RetCode != DmRetCode.Ok)
            {
                // ResNg comes with an NgCode; codes 1 to 4 get specific communication-module
                // messages, and any other code falls back to the generic text.
                if (dm.RetCode == DmRetCode.ResNg)
                {
                    //通信モジュールの初期化でNG
                    switch (dm.NgCode)
                    {
                        case 1: return "通信モジュールの起動に失敗しました。";
                        case 2: return "通信モジュールの設定に失敗しました。";
                        case 3: return "SIMカードの認識に失敗しました。";
                        case 4: return "圏外のため起動できませんでした。";
                        default:
                            return dm.RetCode.GetMsg();
                    }
                }
                else
                {
                    return dm.RetCode.GetMsg();
                }
            }
            // GetCNum's array is read by position: 0 is MSISDN, 1 is IMSI and 2 is ICCID.
            model.MSISDN = sim[0];//MSISDN
            model.IMSI = sim[1];//IMSI
            model.ICCID = sim[2];//ICCID

            this.modified = true;
            return "";
        }
    }
}
