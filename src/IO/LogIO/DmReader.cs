/*
 * Downloads the device's log into a LogList. Read connects, clears the model, runs ReadLog and
 * disconnects. ReadLog gets the serial number and entry count, starts the transfer, then reads
 * lines until the device signals the end, parsing each with LogCodeReader and adding the results.
 * LogReaded reports progress to listeners during the transfer.
 */
using System;

namespace DM2S.IO.LogIO
{
    /// <summary>
    /// DMからログデータを読み込むクラス
    /// </summary>
    public class DmReader : DmRwBase
    {
        private readonly DmCmd dm;
        private readonly LogList model;
        private string serialNum;

        /// <summary>
        /// ログデータが変更された時に発生する LogReaded イベントのデリゲートメソッドです
        /// </summary>
        /// <param name="pos">何件目処理しているか</param>
        /// <param name="len">全部で何件あるか</param>
        public delegate void LogReadedHandler(object sender, int pos, int len);
        /// <summary>
        /// ログデータが変更された時に発生するイベントです
        /// </summary>
        public event LogReadedHandler LogReaded;

        /// <summary>
        /// DMからログを読み込むクラスの新しいインスタンスを初期化します
        /// </summary>
        /// <param name="model">出力するログリスト</param>
        public DmReader(LogList model)
        {
            this.model = model;
            dm = DmCmd;
        }

        /// <summary>
        /// ログを読み込みModelに保存します
        /// </summary>
        public string Read()
        {
            string msg = "";

            // If connecting fails, the model is not cleared and no Disconnect is sent.
            msg = Connect();
            if (msg != "")
                return msg;

            model.Clear();
            msg = ReadLog();

            // LastUpdate and SerialNum are set whenever at least one entry was added, even if the
            // transfer stopped early on an error.
            if (model.Count > 0)
            {
                model.LastUpdate = DateTime.Now;
                model.SerialNum = serialNum;
            }

            dm.Disconnect();
            return msg;
        }

        // ログをDMから読み込む
        private string ReadLog()
        {
            // シリアル番号取得
            serialNum = dm.Sys.GetSerialNum();
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();

            // ログ件数取得
            int len = dm.Log.GetCount();
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();
            // With an empty log the result is "0", not the empty string used for success, and
            // nothing is read.
            if (len == 0)
                return "0";

            // ログ読み込み開始
            OnLogReaded(this, 0, len);
            dm.Log.ReadStart();
            if (dm.RetCode != DmRetCode.Ok)
                return dm.RetCode.GetMsg();
            var reader = new LogCodeReader();
            int pos = 0;
            bool end = false;
            while (true)
            {
                // 1行読み込む
                string text = dm.Log.ReadLine(out end);
                if (dm.RetCode != DmRetCode.Ok)
                    return dm.RetCode.GetMsg();
                // The line returned together with the end flag is not parsed.
                if (end)
                    break;

                // 10件毎にイベント発行
                var log = reader.ReadLine(text);
                // Lines the parser rejects are dropped and not counted, so pos counts stored
                // entries only. Progress is raised at 10, 20, 30 and so on, so a final count that
                // is not a multiple of 10 is never reported.
                if (log != null)
                {
                    model.Add(log);
                    pos++;
                    if (pos % 10 == 0)
                        OnLogReaded(this, pos, len);
                }
            }

            return "";
        }

        // LogReadedイベントを発行する
        private void OnLogReaded(object sender, int pos, int len)
        {
            // Listeners are optional; with none attached the event is skipped.
            if (LogReaded != null)
            {
                LogReaded(sender, pos, len);
            }
        }
    }
}
