/*
 * Reads the access point settings (APN, PDP type, authentication type, user and password) from the
 * DM unit into a SettingsAp model, and relays progress notices from the unit's Um channel. Read
 * connects, clears the model, fills it through ReadAp and then disconnects. ReadAp stops at the
 * first call whose dm.RetCode is not Ok. Errors travel as strings, and an empty string means
 * success.
 */
using System;

namespace DM2S.IO.SettingsApIO
{
    /// <summary>
    /// DM本体から設定を読み込むクラス
    /// </summary>
    public class DmReader : DmRwBase
    {
        /// <summary>
        /// DM本体操作クラス
        /// </summary>
        private DmCmd dm;

        /// <summary>
        /// 書き込み先モデル
        /// </summary>
        private SettingsAp model;
        
        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public DmReader(SettingsAp model)
        {
            // モデルのセット
            this.model = model;

            // DM本体操作クラスのセット
            dm = DmCmd;
            // Each instance adds its own handler to dm.Um.Progress, so progress reported there
            // reaches subscribers of this class's Progress event with the original sender, status
            // and seconds.
            dm.Um.Progress += new DmCmd.DmCmdUm.ProgressHandler(OnProgress);
        }

        /// <summary>
        /// DM本体から設定を読み込みます。
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        public string Read()
        {
            // エラーメッセージ
            string msg = "";

            // 接続
            msg = Connect();
            if (msg != "")
            {
                // A failed connection returns at once, before the model is cleared and without
                // calling Disconnect.
                return msg;
            }

            // モデルを初期化する
            model.Clear();

            // アクセスポイント読み込み
            msg = ReadAp();

            // Reached whether ReadAp succeeded or not; after a failure the model keeps the values
            // read before the failing call and cleared values for the rest.
            dm.Disconnect();

            return msg;
        }

        /// <summary>
        /// アクセスポイント設定を読み込みます。
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        private string ReadAp()
        {
            // 状態出力
            OnStatusInfo(this, "Ap");

            // APN
            model.ApName = dm.Ap.GetApName();
            // Each value is assigned to the model before dm.RetCode is checked, so a failed call
            // still leaves whatever it returned in the model; the first non-Ok code ends the
            // method with that code's message.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // PDPタイプ
            model.PDPType = dm.Ap.GetPDPType();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 認証方式
            model.AuthType = dm.Ap.GetAuthType();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // ユーザ名
            model.User = dm.Ap.GetUser();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // パスワード
            model.Pass = dm.Ap.GetPass();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }

        public event ProgressHandler Progress;

        public delegate void ProgressHandler(object sender, string status, int sec);

        private void OnProgress(object sender, string status, int sec)
        {
            // Skips the call when nobody has subscribed, because invoking a null event would
            // throw.
            if (Progress != null)
            {
                Progress(sender, status, sec);
            }
        }
    }
}
