/*
 * Writes the five access point values of a SettingsAp model to the DM unit, and relays Um progress
 * notices through its own Progress event. Write connects, requires the unit to be in setting mode,
 * and sends the values through WriteAp in a fixed order. It calls dm.Um.Init only after all of
 * them were accepted, then disconnects. Each step after the connection runs only while the error
 * string is still empty.
 */
using System;

namespace DM2S.IO.SettingsApIO
{
    /// <summary>
    /// DM本体へ設定を書き込むクラス
    /// </summary>
    public class DmWriter : DmRwBase
    {
        /// <summary>
        /// DM本体操作クラス
        /// </summary>
        private DmCmd dm;

        /// <summary>
        /// 書き込み元モデル
        /// </summary>
        private SettingsAp model;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public DmWriter(SettingsAp model)
        {
            // モデルのセット
            this.model = model;

            // DM本体操作クラスのセット
            dm = DmCmd;
            dm.Um.Progress += new DmCmd.DmCmdUm.ProgressHandler(OnProgress);
        }

        /// <summary>
        /// DM本体へ設定を書き込みます。
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        public string Write()
        {
            // エラーメッセージ
            string msg = "";

            // 接続
            msg = Connect();
            if (msg != "")
            {
                // Returns before any Disconnect call when the connection itself failed.
                return msg;
            }

            // DM本体が「設定モード」かどうか確認
            msg = CheckActMode();
            // When RetCode is not Ok, the text from CheckActMode is kept unchanged. In both cases
            // msg is no longer empty, so WriteAp and Um.Init are skipped and only Disconnect
            // follows.
            if (msg != "")
            {
                // msg が空でない場合，続行不可能
                if (dm.RetCode == DmRetCode.Ok)
                {
                    // 通信が成功している場合，「設定モード」でないので，設定内容を書き込めない．
                    msg += "設定の書き込みは「設定モード」のときのみ可能です。";
                }
            }

            // アクセスポイント書き込み
            if (msg == "")
            {
                msg = WriteAp();
            }

            if (msg == "")
            {
                // Runs only when WriteAp returned an empty string, and its own RetCode message
                // becomes the result when it is not Ok.
                dm.Um.Init();
                if (dm.RetCode != DmRetCode.Ok)
                {
                    msg = dm.RetCode.GetMsg();
                }
            }

            // Called on every path after a successful Connect, including a failed mode check, a
            // rejected value or a failed Um.Init.
            dm.Disconnect();

            return msg;
        }

        /// <summary>
        /// アクセスポイント設定を書き込みます。
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        private string WriteAp()
        {
            // 状態出力
            OnStatusInfo(this, "Ap");

            // APN
            dm.Ap.SetApName(model.ApName);
            // Values are sent one at a time, so a rejected value stops the method: earlier values
            // stay written on the unit and later ones are never sent.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // PDPタイプ
            dm.Ap.SetPDPType(model.PDPType);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 認証方式
            dm.Ap.SetAuthType(model.AuthType);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // ユーザ名
            dm.Ap.SetUser(model.User);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // パスワード
            dm.Ap.SetPass(model.Pass);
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
            if (Progress != null)
            {
                Progress(sender, status, sec);
            }
        }
    }
}
