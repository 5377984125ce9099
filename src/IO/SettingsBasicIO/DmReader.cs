/*
 * Reads the basic settings of the DM unit into a SettingsBasic model in five sections: Teiki,
 * Tuho, Data, Remote and Other. Read connects, clears the model and runs each section reader only
 * while the error string is still empty, then disconnects. Inside a section, every device call is
 * followed by a dm.RetCode check, and the first non-Ok code ends that section with its message.
 * The list sizes the model has after Clear set how many recipients, mail contents and memory
 * maximums are read.
 */
using System;

namespace DM2S.IO.SettingsBasicIO
{
    /// <summary>
    /// DM本体から設定を読み込むクラス
    /// </summary>
    public class DmReader : DmRwBase
    {
        /// <summary>
        /// DM本体操作クラス
        /// </summary>
        private readonly DmCmd dm;

        /// <summary>
        /// 書き込み先モデル
        /// </summary>
        private readonly SettingsBasic model;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public DmReader(SettingsBasic model)
        {
            // モデルのセット
            this.model = model;

            // DM本体操作クラスのセット
            dm = DmCmd;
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
                // A failed connection returns before the model is cleared and without calling
                // Disconnect.
                return msg;
            }

            // モデルを初期化する
            model.Clear();

            // 定時通報設定読み込み
            msg = ReadTeiki(model.Teiki);

            // 通報設定読み込み
            if (msg == "")
            {
                // Once a message is set, each later section is skipped, so a failure leaves the
                // failing section partly filled and the following sections at their cleared
                // values.
                msg = ReadTuho(model.Tuho);
            }

            // データ送信設定読み込み
            if (msg == "")
            {
                msg = ReadData(model.Data);
            }

            // リモート設定読み込み
            if (msg == "")
            {
                msg = ReadRemote(model.Remote);
            }

            // その他設定読み込み
            if (msg == "")
            {
                msg = ReadOther(model.Other);
            }

            // Runs after the last attempted section, whether that section succeeded or not.
            dm.Disconnect();

            return msg;
        }

        /// <summary>
        /// 定時通報設定を読み込みます。
        /// </summary>
        /// <param name="obj">書き込み先</param>
        /// <returns>エラーメッセージ</returns>
        private string ReadTeiki(SettingsBasicTeiki obj)
        {
            // 状態出力
            OnStatusInfo(this, "Teiki");

            // 送信先
            for (int i = 0; i < obj.MailRecipientList.Count; i++)
            {
                // Slots are fetched by position from 0 to Count-1; a list holding 3 recipients
                // after Clear, for example, means indexes 0, 1 and 2 are requested from the unit.
                MailRecipient rcpt = dm.Teiki.GetRcpt(i);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }

                // インデックスはコントロールで管理しているので current_indexは利用しない
                obj.MailRecipientList.Replace(rcpt);
            }

            // 件名
            string subject = dm.Teiki.GetSubject();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 本文
            string body = dm.Teiki.GetBody();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }
            // The single Teiki subject and body are stored together as one MailContent with index
            // 0, built only after both reads succeeded.
            obj.MailContent = new MailContent(0, subject, body);

            // 送信時
            obj.TeikiHour = dm.Teiki.GetTeikiHour();
            // TeikiHour is assigned before RetCode is checked, so on failure the model holds
            // whatever the call returned; the other plain value reads in this class behave the
            // same way.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }

        /// <summary>
        /// 通報設定を読み込みます。
        /// </summary>
        /// <param name="obj">書き込み先</param>
        /// <returns>エラーメッセージ</returns>
        private string ReadTuho(SettingsBasicTuho obj)
        {
            // 状態出力
            OnStatusInfo(this, "Tuho");

            // 送信先
            for (int i = 0; i < obj.MailRecipientList.Count; i++)
            {
                MailRecipient rcpt = dm.Tuho.GetRcpt(i);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }

                // インデックスはコントロールで管理しているので current_indexは利用しない
                obj.MailRecipientList.Replace(rcpt);
            }

            // 件名と本文
            for (int i = 0; i < obj.MailContentList.Count; i++)
            {
                // Subject and body share the index i, and the entry at i is replaced only when
                // both reads succeeded.
                string subject = dm.Tuho.GetSubject(i);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }

                // If the body read fails after the subject succeeded, the method returns and entry
                // i keeps its cleared content.
                string body = dm.Tuho.GetBody(i);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }

                obj.MailContentList.Replace(new MailContent(i, subject, body));
            }

            // CIN転送時刻
            obj.CInTimeValue = dm.Tuho.GetCInTime();
            // The device value goes into CInTimeValue, while the XML file reader and writer use
            // the CInTime property.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // CIN転送間隔
            obj.CInSpan = dm.Tuho.GetCInSpan();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }

        /// <summary>
        /// データ送信設定を読み込みます。
        /// </summary>
        /// <param name="obj">書き込み先</param>
        /// <returns>エラーメッセージ</returns>
        private string ReadData(SettingsBasicData obj)
        {
            // 状態出力
            OnStatusInfo(this, "Data");

            // 送信先
            for (int i = 0; i < obj.MailRecipientList.Count; i++)
            {
                MailRecipient rcpt = dm.Data.GetRcpt(i);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }

                // インデックスはコントロールで管理しているので current_indexは利用しない
                obj.MailRecipientList.Replace(rcpt);
            }

            // 送信間隔
            obj.Interval = dm.Data.GetInterval();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 送信時刻
            obj.BaseHour = dm.Data.GetBaseHour();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // ログデータの送信の有無
            obj.IsUseLog = dm.Data.GetIsUseLog();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 各メモリの最大値
            for (int i = 0; i < obj.MemMaxList.Count; i++)
            {
                // Each memory maximum is read by position and stored as a new MemMax that carries
                // the same position as its index.
                int value = dm.Data.GetMemMax(i);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }

                obj.MemMaxList.Replace(new MemMax(i, value));
            }

            return "";
        }

        /// <summary>
        /// リモート設定を読み込みます。
        /// </summary>
        /// <param name="obj">書き込み先</param>
        /// <returns>エラーメッセージ</returns>
        private string ReadRemote(SettingsBasicRemote obj)
        {
            // 状態出力
            OnStatusInfo(this, "Remote");

            // 送信間隔
            obj.Interval = dm.Remote.GetInterval();
            // Remote has no recipient list; its three values are read in order, each followed by
            // the same RetCode check.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 送信時刻
            obj.BaseHour = dm.Remote.GetBaseHour();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // デバイス名
            obj.DeviceName = dm.Remote.GetDeviceName();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }

        /// <summary>
        /// その他設定を読み込みます。
        /// </summary>
        /// <param name="obj">読み込み先</param>
        /// <returns>エラーメッセージ</returns>
        private string ReadOther(SettingsBasicOther obj)
        {
            // 状態出力
            OnStatusInfo(this, "Other");

            // リトライ回数
            obj.RetryMax = dm.Sys.GetRetryMax();
            // The BattLimit and DelayTime readings go into BattLimitValue and DelayTimeValue, not
            // into the BattLimit and DelayTime properties that the XML files use.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 積算電池下限値
            obj.BattLimitValue = dm.Sys.GetBattLimit();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 途絶検知ディレイ時間
            obj.DelayTimeValue = dm.Sys.GetDelayTime();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // タイムオフセット設定
            obj.OffsetTime = dm.Sys.GetOffsetTime();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }
    }
}
