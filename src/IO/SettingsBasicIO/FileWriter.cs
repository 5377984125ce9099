/*
 * Saves a SettingsBasic model as a UTF-8 XML file without a byte order mark, in the format the
 * SettingsBasic FileReader loads. Write builds the SettingsBasic root with Teiki, Tuho, Data,
 * Remote and Other child elements in that order and fills each one through its section writer.
 * Only then does it open and overwrite the file. Recipients, Tuho contents, memory maximums and
 * channel links are written as indexed elements that carry each entry's own Index. Numbers,
 * booleans and enums are written with ToString.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace DM2S.IO.SettingsBasicIO
{
    /// <summary>
    /// テキストファイルへ設定を書き込むクラス
    /// </summary>
    public class TextWriter
    {
        public TextWriter()
        {
        }
    }

    /// <summary>
    /// XMLファイルへ設定を書き込むクラス
    /// </summary>
    public class FileWriter
    {
        private readonly XmlDocument doc;

        private readonly XmlWriteUtil util;

        private readonly SettingsBasic model;

        private readonly string fileName;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public FileWriter(SettingsBasic model, string fileName)
        {
            this.doc = new XmlDocument();

            // util is given this doc, so every element it adds ends up in what Save writes.
            this.util = new XmlWriteUtil(doc);

            this.model = model;

            this.fileName = fileName;
        }

        /// <summary>
        /// ファイルに設定を書き込みます。
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        public string Write()
        {
            // 基本設定のルート
            XmlElement root_element = util.AddRoot("SettingsBasic");

            // 定時通報
            XmlElement element = util.AddElement(root_element, "Teiki");
            // Each section element is created under the root before its writer adds children to
            // it.
            WriteTeiki(element, model.Teiki);

            // 通報
            element = util.AddElement(root_element, "Tuho");
            WriteTuho(element, model.Tuho);

            // データ送信
            element = util.AddElement(root_element, "Data");
            WriteData(element, model.Data);

            // リモート
            element = util.AddElement(root_element, "Remote");
            WriteRemote(element, model.Remote);

            // その他
            element = util.AddElement(root_element, "Other");
            WriteOther(element, model.Other);

            // ファイル書き込み
            StreamWriter sw;
            try
            {
                // The false argument replaces any existing file rather than appending to it.
                sw = new StreamWriter(fileName, false, new UTF8Encoding(false));
            }
            catch
            {
                return "ファイルオープンに失敗しました。";
            }

            try
            {
                // Save writes the document built above; nothing reaches the file before this call.
                doc.Save(sw);
            }
            catch
            {
                // The finally block still closes the writer before this message is returned.
                return "ファイルの書き込みに失敗しました。";
            }
            finally
            {
                sw.Close();
            }

            return "";
        }

        /// <summary>
        /// 定時通報設定をファイルに書き込みます。
        /// </summary>
        private void WriteTeiki(XmlElement parent, SettingsBasicTeiki obj)
        {
            XmlElement element;

            // 送信先
            foreach (MailRecipient rcpt in obj.MailRecipientList)
            {
                // The element is tagged with rcpt.Index, the same kind of index FileReader passes
                // to util.GetNode when it reads recipients back.
                element = util.AddElement(parent, "MailRecipient", rcpt.Index);
                WriteMailRecipient(element, rcpt);
            }

            // 件名と本文
            element = util.AddElement(parent, "MailContent");
            // Teiki's single MailContent is written without an index, matching the unindexed
            // lookup in FileReader.
            WriteMailContent(element, obj.MailContent);

            // 定時送信時
            util.AddValue(parent, "TeikiHour", obj.TeikiHour.ToString());
        }

        /// <summary>
        /// 通報設定をファイルに書き込みます。
        /// </summary>
        private void WriteTuho(XmlElement parent, SettingsBasicTuho obj)
        {
            XmlElement element;

            // 送信先
            foreach (MailRecipient rcpt in obj.MailRecipientList)
            {
                element = util.AddElement(parent, "MailRecipient", rcpt.Index);
                // Every recipient in the list is written whatever its content, so the file keeps
                // one element per slot.
                WriteMailRecipient(element, rcpt);
            }

            // 件名と本文
            foreach (MailContent mail_content in obj.MailContentList)
            {
                // Tuho contents are tagged with their Index, whereas DmWriter addresses them by
                // list position.
                element = util.AddElement(parent, "MailContent", mail_content.Index);
                WriteMailContent(element, mail_content);
            }

            // CIN転送時間
            util.AddValue(parent, "CInTime", obj.CInTime.ToString());

            // CIN転送間隔
            util.AddValue(parent, "CInSpan", obj.CInSpan.ToString());
        }

        /// <summary>
        /// データ送信設定をファイルに書き込みます。
        /// </summary>
        private void WriteData(XmlElement parent, SettingsBasicData obj)
        {
            XmlElement element;

            // 送信先
            foreach (MailRecipient rcpt in obj.MailRecipientList)
            {
                element = util.AddElement(parent, "MailRecipient", rcpt.Index);
                // Data recipients follow the same indexed layout as Teiki and Tuho.
                WriteMailRecipient(element, rcpt);
            }

            // 送信間隔
            util.AddValue(parent, "Interval", obj.Interval.ToString());

            // 送信時刻
            util.AddValue(parent, "BaseHour", obj.BaseHour.ToString());

            // ログデータ送信の有無
            util.AddValue(parent, "IsUseLog", obj.IsUseLog.ToString());

            // メモリ毎の閾値
            foreach (MemMax mem_max in obj.MemMaxList)
            {
                // Each memory maximum becomes an indexed MemMax value; for example, Index 2 and
                // Value 50 produce a MemMax entry for index 2 with the text 50.
                util.AddValue(parent, "MemMax", mem_max.Index, mem_max.Value.ToString());
            }
        }

        /// <summary>
        /// リモート設定をファイルに書き込みます。
        /// </summary>
        private void WriteRemote(XmlElement parent, SettingsBasicRemote obj)
        {
            // 送信間隔
            util.AddValue(parent, "Interval", obj.Interval.ToString());

            // 送信時刻
            util.AddValue(parent, "BaseHour", obj.BaseHour.ToString());

            // デバイス名
            util.AddValue(parent, "DeviceName", obj.DeviceName);
        }

        /// <summary>
        /// その他設定をファイルに書き込みます。
        /// </summary>
        private void WriteOther(XmlElement parent, SettingsBasicOther obj)
        {
            // リトライ回数
            util.AddValue(parent, "RetryMax", obj.RetryMax.ToString());

            // 積算電池下限値
            util.AddValue(parent, "BattLimit", obj.BattLimit.ToString());

            // 途絶検知ディレイ時間
            util.AddValue(parent, "DelayTime", obj.DelayTime.ToString());

            // タイムオフセット設定
            util.AddValue(parent, "OffsetTime", obj.OffsetTime.ToString());
        }

        /// <summary>
        /// 送信先をファイルに書き込みます。
        /// </summary>
        private void WriteMailRecipient(XmlElement parent, MailRecipient rcpt)
        {
            // メールアドレス
            util.AddValue(parent, "MailAddress", rcpt.MailAddress);

            // メール送信タイプ
            util.AddValue(parent, "AddressType", rcpt.AddressType.ToString());

            // 備考
            util.AddValue(parent, "Note", rcpt.Note);

            // チャンネルリンク
            foreach (ChLink link_cn in rcpt.ChLinkList)
            {
                // ChLink flags are written as True or False through bool.ToString, and FileReader
                // parses them back with bool.TryParse.
                util.AddValue(parent, "ChLink", link_cn.Index, link_cn.IsLink.ToString());
            }
        }

        /// <summary>
        /// 件名と本文をファイルに書き込みます。
        /// </summary>
        private void WriteMailContent(XmlElement parent, MailContent mailContent)
        {
            // Subject and Body are written as given; FileReader returns null for a content element
            // that lacks either of them.
            util.AddValue(parent, "Subject", mailContent.Subject);
            util.AddValue(parent, "Body", mailContent.Body);
        }
    }
}
