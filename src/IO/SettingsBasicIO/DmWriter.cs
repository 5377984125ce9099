/*
 * Writes a SettingsBasic model to the DM unit in the order Teiki, Tuho, Data, Remote, Other, after
 * connecting and confirming setting mode. Before the sections, ReadProperty fetches the unit's
 * serial number and sender address into SerialNum and MailAddress, which callers can read after
 * Write. Each step runs only while the error string is empty. Every device call is checked through
 * dm.RetCode. The unit is disconnected on every path after a successful Connect.
 */
using System;

namespace DM2S.IO.SettingsBasicIO
{
    /// <summary>
    /// DM本体へ設定を書き込むクラス
    /// </summary>
    public class DmWriter : DmRwBase
    {
        /// <summary>
        /// DM本体操作クラス
        /// </summary>
        private readonly DmCmd dm;

        /// <summary>
        /// 書き込み元
        /// </summary>
        private readonly SettingsBasic model;

        /// <summary>
        /// 機番を取得します
        /// </summary>
        public string SerialNum { get; private set; }

        /// <summary>
        /// メール送信元アドレスを取得します
        /// </summary>
        public string MailAddress { get; private set; }

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public DmWriter(SettingsBasic model)
        {
            // モデルのセット
            this.model = model;

            // DM本体操作クラスのセット
            dm = DmCmd;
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
                // Returns before Disconnect when the connection itself failed.
                return msg;
            }

            // DM本体が「設定モード」かどうか確認
            msg = CheckActMode();
            // When RetCode is not Ok, the text from CheckActMode is kept unchanged. In both cases
            // msg is no longer empty, so ReadProperty and every section writer are skipped.
            if (msg != "")
            {
                // msg が空でない場合，続行不可能
                if (dm.RetCode == DmRetCode.Ok)
                {
                    // 通信が成功している場合，「設定モード」でないので，設定内容を書き込めない．
                    msg += "設定の書き込みは「設定モード」のときのみ可能です。";
                }
            }

            // 機番取得
            // 宛先書き込み時に機器名はデフォルトとなっているため，
            // この機番を基に宛先の機器名を上書き
            // インスタンス変数に保持しといて以下で使う
            if (msg == "")
            {
                // SerialNum and MailAddress are set only when this step runs; if Write stops
                // earlier, they stay null or keep the values of an earlier Write on this instance.
                msg = ReadProperty();
            }

            // 定時通報設定書き込み
            if (msg == "")
            {
                msg = WriteTeiki(model.Teiki);
            }

            // 通報設定書き込み
            if (msg == "")
            {
                msg = WriteTuho(model.Tuho);
            }

            // データ送信設定書き込み
            if (msg == "")
            {
                msg = WriteData(model.Data);
            }

            // リモート設定書き込み
            if (msg == "")
            {
                msg = WriteRemote(model.Remote);
            }

            // その他設定書き込み
            if (msg == "")
            {
                msg = WriteOther(model.Other);
            }

            // Also reached after a section fails, so sections sent before the failure stay written
            // on the unit while later ones are not sent.
            dm.Disconnect();

            return msg;
        }

        /// <summary>
        /// プロパティを読み込みます。
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        private string ReadProperty()
        {
            // 機番
            SerialNum = dm.Sys.GetSerialNum();
            // SerialNum is assigned before its RetCode is checked, so a failed call still leaves
            // the returned value in the property.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // メール送信元アドレス
            MailAddress = dm.Smtp.GetFrom();
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }

        /// <summary>
        /// 定時通報設定を書き込みます。
        /// </summary>
        /// <param name="obj">定時通報設定</param>
        /// <returns>エラーメッセージ</returns>
        private string WriteTeiki(SettingsBasicTeiki obj)
        {
            // 状態出力
            OnStatusInfo(this, "Teiki");

            // 送信先
            foreach (MailRecipient rcpt in obj.MailRecipientList)
            {
                // Each recipient is sent to the slot given by its own Index, not by its position
                // in the list.
                dm.Teiki.SetRcpt(rcpt.Index, rcpt);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }
            }

            // 件名
            dm.Teiki.SetSubject(obj.MailContent.Subject);
            // Subject and body are sent as two separate calls, so a failed body leaves the new
            // subject already on the unit.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 本文
            dm.Teiki.SetBody(obj.MailContent.Body);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 定時送信時
            dm.Teiki.SetTeikiHour(obj.TeikiHour);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // The empty string lets Write go on to the Tuho section.
            return "";
        }

        /// <summary>
        /// 通報設定を書き込みます。
        /// </summary>
        /// <param name="obj">通報設定</param>
        /// <returns>エラーメッセージ</returns>
        private string WriteTuho(SettingsBasicTuho obj)
        {
            // 状態出力
            OnStatusInfo(this, "Tuho");

            // 送信先
            foreach (MailRecipient rcpt in obj.MailRecipientList)
            {
                // Tuho and Data recipients use the same Index-based addressing as Teiki.
                dm.Tuho.SetRcpt(rcpt.Index, rcpt);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }
            }

            // 件名と本文
            for (int i = 0; i < obj.MailContentList.Count; i++)
            {
                // Contents are taken by list position, so the order of MailContentList decides
                // which device slot receives each subject and body.
                MailContent mail_content = obj.MailContentList[i];

                // Subjects and bodies are addressed by the loop position i here, while the file
                // writer tags each one with MailContent.Index.
                dm.Tuho.SetSubject(i, mail_content.Subject);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }

                dm.Tuho.SetBody(i, mail_content.Body);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }
            }

            // CIN転送時刻
            dm.Tuho.SetCInTime(obj.CInTimeValue);
            // CInTimeValue is sent, the same property DmReader fills from the device.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // CIN転送間隔
            dm.Tuho.SetCInSpan(obj.CInSpan);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }

        /// <summary>
        /// データ送信設定を書き込みます。
        /// </summary>
        /// <param name="obj">データ送信設定</param>
        /// <returns>エラーメッセージ</returns>
        private string WriteData(SettingsBasicData obj)
        {
            // 状態出力
            OnStatusInfo(this, "Data");

            // 送信先
            foreach (MailRecipient rcpt in obj.MailRecipientList)
            {
                dm.Data.SetRcpt(rcpt.Index, rcpt);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }
            }

            // 送信間隔
            dm.Data.SetInterval(obj.Interval);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 送信時刻
            dm.Data.SetBaseHour(obj.BaseHour);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // ログデータの送信の有無
            dm.Data.SetIsUseLog(obj.IsUseLog);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 各メモリの最大値
            foreach (MemMax mem_max in obj.MemMaxList)
            {
                // Memory maximums are sent to the slot named by each entry's own Index, like
                // recipients.
                dm.Data.SetMemMax(mem_max.Index, mem_max.Value);
                if (dm.RetCode != DmRetCode.Ok)
                {
                    return dm.RetCode.GetMsg();
                }
            }
            
            return "";
        }

        /// <summary>
        /// リモート設定を書き込みます。
        /// </summary>
        /// <param name="obj">リモート設定</param>
        /// <returns>エラーメッセージ</returns>
        private string WriteRemote(SettingsBasicRemote obj)
        {
            // 状態出力
            OnStatusInfo(this, "Remote");

            // 送信間隔
            dm.Remote.SetInterval(obj.Interval);
            // Remote values go out in the same order DmReader reads them: Interval, BaseHour,
            // DeviceName.
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 送信時刻
            dm.Remote.SetBaseHour(obj.BaseHour);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // デバイス名
            dm.Remote.SetDeviceName(obj.DeviceName);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }

        /// <summary>
        /// その他設定を書き込みます。
        /// </summary>
        /// <param name="obj">その他設定</param>
        /// <returns>エラーメッセージ</returns>
        private string WriteOther(SettingsBasicOther obj)
        {
            // 状態出力
            OnStatusInfo(this, "Other");
            
            // The Sys setters follow the order of DmReader.ReadOther: RetryMax, BattLimitValue,
            // DelayTimeValue, OffsetTime.
            dm.Sys.SetRetryMax(obj.RetryMax);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 積算電池下限値
            dm.Sys.SetBattLimit(obj.BattLimitValue);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // 途絶検知ディレイ時間
            dm.Sys.SetDelayTime(obj.DelayTimeValue);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            // タイムオフセット設定
            dm.Sys.SetOffsetTime(obj.OffsetTime);
            if (dm.RetCode != DmRetCode.Ok)
            {
                return dm.RetCode.GetMsg();
            }

            return "";
        }
    }
}
