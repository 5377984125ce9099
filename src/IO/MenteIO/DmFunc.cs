/*
 * Runs single maintenance commands on the device, each in its own connection: clearing the log
 * area, reading or writing the serial number, re-measuring the battery voltage point and
 * initialising EEPROM. The serial number passes through the MenteVM given to the constructor;
 * reads store into it and writes take from it. Every method follows the same order of connect, one
 * command, return-code check and disconnect, and returns an empty string on success or message
 * text otherwise. None of them checks the operating mode first.
 */
namespace DM2S.IO.MenteIO
{
    /// <summary>
    /// DM-2に対するファンクメソッド
    /// ※メンテナンス専用
    /// </summary>
    public class DmFunc : DmRwBase
    {
        private readonly DmCmd dm;
        private readonly MenteVM model;
        
        /// <summary>
        /// 初期化を行います
        /// </summary>
        public DmFunc(MenteVM model)
        {
            this.model = model;
            dm = DmCmd;
        }

        /// <summary>
        /// ログデータを削除（ログ領域の初期化）をします
        /// </summary>
        /// <returns></returns>
        public string ClearLog()
        {
            string message = "";
            //DM-2へ接続
            message = Connect();
            if (message != "")
            {
                // When the connection fails, the method returns before Disconnect is called.
                return message;
            }

            dm.Log.Clear();
            // Disconnect runs whether or not the command succeeded, so the port is released before
            // the message is returned.
            if(dm.RetCode != DmRetCode.Ok)
            {
                message = dm.RetCode.GetMsg();
            }

            dm.Disconnect();
            return message;
        }

        /// <summary>
        /// 製造番号を読込みます
        /// </summary>
        /// <returns></returns>
        public string ReadSerialNum()
        {
            string message = "";
            //DM-2へ接続
            message = Connect();
            if (message != "")
            {
                return message;
            }

            //製造番号を読込み
            model.SerialNum = dm.Sys.GetSerialNum();
            // SerialNum is assigned before the return code is checked, so after a failed read the
            // model holds whatever GetSerialNum returned.
            if (dm.RetCode != DmRetCode.Ok)
            {
                message = dm.RetCode.GetMsg();
            }

            dm.Disconnect();
            return message;
        }

        /// <summary>
        /// 製造番号を書込みます
        /// </summary>
        /// <returns></returns>
        public string WriteSerialNum()
        {
            string message = "";
            //DM-2へ接続
            message = Connect();
            if (message != "")
            {
                return message;
            }

            //製造番号を書込み
            dm.Sys.SetSerialNum(model.SerialNum);
            if (dm.RetCode != DmRetCode.Ok)
            {
                message = dm.RetCode.GetMsg();
            }

            dm.Disconnect();
            return message;
        }

        /// <summary>
        /// 内部電圧測定ポイントの測定値を再測定して更新します
        /// </summary>
        /// <returns></returns>
        public string CalibrateBatt()
        {
            string message = "";
            //DM-2へ接続
            message = Connect();
            if (message != "")
            {
                return message;
            }

            //電池電圧の再測定
            dm.Sys.CalibrateBattValue();
            if (dm.RetCode != DmRetCode.Ok)
            {
                message = dm.RetCode.GetMsg();
            }

            dm.Disconnect();
            return message;
        }

        /// <summary>
        /// DM-2の内部プログラムを初期化します
        /// </summary>
        /// <returns></returns>
        public string InitEeprom()
        {
            string message = "";
            //DM-2へ接続
            message = Connect();
            if (message != "")
            {
                return message;
            }

            // This command is sent without any confirmation or mode check; callers that need one
            // must ask before calling.
            dm.Sys.InitEeprom();
            if (dm.RetCode != DmRetCode.Ok)
            {
                message = dm.RetCode.GetMsg();
            }

            dm.Disconnect();
            return message;
        }
    }
}
