/*
 * Reads the device's status into a DeviceStatus model. Read connects, clears the model, runs
 * ReadStatus and disconnects, stamping LastUpdate only when something was read. ReadStatus queries
 * the serial number, version, calendar, battery voltage and operating mode in that order. It stops
 * at the first call whose RetCode is not Ok.
 */
using System;

namespace DM2S.IO.DeviceStatusIO
{
    /// <summary>
    /// DMからステータスデータを読み込むクラス
    /// </summary>
    public class DmReader : DmRwBase
    {
        private readonly DmCmd dm;
        private readonly DeviceStatus model;
        private bool modified;

        /// <summary>
        /// DMからステータスデータを読み込むクラスの新しいインスタンスを初期化します
        /// </summary>
        /// <param name="model">読み込んだステータスデータの格納先</param>
        public DmReader(DeviceStatus model)
        {
            this.model = model;
            dm = DmCmd;
        }

        /// <summary>
        /// DMのステータスデータを読み込みます
        /// </summary>
        /// <returns>処理の成功の有無</returns>
        public string Read()
        {
            string msg = "";
            modified = false;

            msg = Connect();
            // On connection failure the model is left untouched and no Disconnect is sent.
            if (msg != "")
                return msg;

            model.Clear();
            msg = ReadStatus();

            if (modified)
            {
                model.LastUpdate = DateTime.Now;
            }

            dm.Disconnect();
            return msg;
        }

        // ステータスデータ読み込み
        private string ReadStatus()
        {
            OnStatusInfo(this, "Status");

            // シリアル番号取得
            model.SerialNum = dm.Sys.GetSerialNum();
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();
            // Set once the serial number is read, so LastUpdate is stamped even if a later query
            // fails and leaves the remaining fields cleared.
            modified = true;

            // バージョン取得
            model.Version = dm.Sys.GetVersion();
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();

            // カレンダー取得
            model.Calendar = dm.Sys.GetCalendar();
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();

            // 電池電圧取得
            model.BattValue = dm.Sys.GetBattValue() / 10.0;
            // The raw battery reading is divided by 10.0 above, so a reading of 36 is stored as
            // 3.6.
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();

            // 動作モード取得
            model.IsActMode = dm.Sys.GetIsActMode();
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();

            return "";
        }
    }
}
