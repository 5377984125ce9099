/*
 * Loads basic settings from a UTF-8 XML file with root SettingsBasic into a SettingsBasic model.
 * Read resets the model with Init and passes each Teiki, Tuho, Data, Remote and Other element that
 * exists to its own reader, skipping absent ones. The readers copy only values that are present
 * and parse, and leave the Init defaults otherwise. The shared helpers ReadMailRecipient and
 * ReadMailContent either build whole entries or return null. Only opening, parsing and a wrong
 * root produce messages; bad or missing values inside the file never do.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace DM2S.IO.SettingsBasicIO
{
    public class FileReader
    {
        private readonly XmlDocument doc;

        private readonly XmlReadUtil util;

        private readonly SettingsBasic model;

        private readonly string fileName;

        public FileReader(SettingsBasic model, string fileName)
        {
            this.doc = new XmlDocument();
            // Without a resolver, loading does not fetch external DTDs or entities.
            this.doc.XmlResolver = null;

            this.util = new XmlReadUtil();

            this.model = model;

            this.fileName = fileName;
        }

        public string Read()
        {
            // ファイルを開く
            StreamReader sr;
            try
            {
                sr = new StreamReader(fileName, new UTF8Encoding(false));
            }
            catch
            {
                // Every exception from opening maps to this message, whatever its cause.
                return "指定されたファイルが見つかりませんでした。";
            }

            // XML読み込み
            try
            {
                doc.Load(sr);
            }
            catch
            {
                // The finally block closes the reader on this path too.
                return "ファイルの読み込みに失敗しました。";
            }
            finally
            {
                sr.Close();
            }

            // モデルを初期化する
            model.Init();

            // 基本設定のルート
            XmlNode root = doc.SelectSingleNode("SettingsBasic");
            // Init has already run, so a file with another root leaves the model at its defaults.
            if (root == null)
            {
                return "指定したファイルはDM-2基本設定ファイルではありません。";
            }

            // 定時通報設定読み込み
            XmlNode node = util.GetNode(root, "Teiki");
            // A missing section element is not an error; that section keeps its Init values.
            if (node != null)
            {
                ReadTeiki(node, model.Teiki);
            }

            // 通報設定読み込み
            node = util.GetNode(root, "Tuho");
            if (node != null)
            {
                ReadTuho(node, model.Tuho);
            }

            // データ送信設定読み込み
            node = util.GetNode(root, "Data");
            if (node != null)
            {
                ReadData(node, model.Data);
            }

            // リモート設定読み込み
            node = util.GetNode(root, "Remote");
            if (node != null)
            {
                ReadRemote(node, model.Remote);
            }

            // その他設定読み込み
            node = util.GetNode(root, "Other");
            if (node != null)
            {
                ReadOther(node, model.Other);
            }
            
            return "";
        }

        /// <summary>
        /// 定時通報設定を読み込みます。
        /// </summary>
        private void ReadTeiki(XmlNode parent, SettingsBasicTeiki obj)
        {
            XmlNode node;
            string value;

            // 送信先
            for (int i = 0; i < obj.MailRecipientList.Count; i++)
            {
                // Recipients are looked up by positions 0 to Count-1 of the model's list, and a
                // slot is replaced only when ReadMailRecipient returns a complete entry.
                node = util.GetNode(parent, "MailRecipient", i);
                if (node != null)
                {
                    MailRecipient rcpt = ReadMailRecipient(node, i);
                    if (rcpt != null)
                    {
                        obj.MailRecipientList.Replace(rcpt);
                    }
                }
            }

            // 件名と本文
            node = util.GetNode(parent, "MailContent");
            if (node != null)
            {
                // The single Teiki MailContent element is read without an index and always gets
                // index 0.
                MailContent mail_content = ReadMailContent(node, 0);
                if (mail_content != null)
                {
                    obj.MailContent = mail_content;
                }
            }

            // 定時送信時
            value = util.GetText(parent, "TeikiHour");
            int value_teiki_hour;
            // TryParse keeps bad text out: "7" sets TeikiHour to 7, while "7h" leaves the default.
            if (value != null && int.TryParse(value, out value_teiki_hour))
            {
                obj.TeikiHour = value_teiki_hour;
            }
        }

        /// <summary>
        /// 通報設定を読み込みます。
        /// </summary>
        private void ReadTuho(XmlNode parent, SettingsBasicTuho obj)
        {
            string value;

            // 送信先
            for (int i = 0; i < obj.MailRecipientList.Count; i++)
            {
                // Tuho runs the same recipient loop as Teiki, then a second loop for its indexed
                // MailContent elements.
                XmlNode node = util.GetNode(parent, "MailRecipient", i);
                if (node != null)
                {
                    MailRecipient rcpt = ReadMailRecipient(node, i);
                    if (rcpt != null)
                    {
                        obj.MailRecipientList.Replace(rcpt);
                    }
                }
            }

            // 件名と本文
            for (int i = 0; i < obj.MailContentList.Count; i++)
            {
                XmlNode node = util.GetNode(parent, "MailContent", i);
                if (node != null)
                {
                    // Unlike Teiki, each Tuho content keeps its position i as its index.
                    MailContent mail_content = ReadMailContent(node, i);
                    if (mail_content != null)
                    {
                        obj.MailContentList.Replace(mail_content);
                    }
                }
            }

            // CIN転送時刻
            value = util.GetText(parent, "CInTime");
            double value_cin_time;
            // CInTime is parsed with double.TryParse under the current culture, the same culture
            // FileWriter uses when it writes the value with ToString.
            if (value != null && double.TryParse(value, out value_cin_time))
            {
                obj.CInTime = value_cin_time;
            }

            // CIN転送間隔
            value = util.GetText(parent, "CInSpan");
            int value_cin_span;
            if (value != null && int.TryParse(value, out value_cin_span))
            {
                obj.CInSpan = value_cin_span;
            }
        }

        /// <summary>
        /// データ送信設定を読み込みます。
        /// </summary>
        private void ReadData(XmlNode parent, SettingsBasicData obj)
        {
            string value;

            // 送信先
            for (int i = 0; i < obj.MailRecipientList.Count; i++)
            {
                XmlNode node = util.GetNode(parent, "MailRecipient", i);
                if (node != null)
                {
                    MailRecipient rcpt = ReadMailRecipient(node, i);
                    if (rcpt != null)
                    {
                        obj.MailRecipientList.Replace(rcpt);
                    }
                }
            }

            // 送信間隔
            value = util.GetText(parent, "Interval");
            // Only names DataIntervalExt recognises are converted; any other text keeps the
            // default interval.
            if (value != null && DataIntervalExt.IsDefined(value))
            {
                obj.Interval = DataIntervalExt.GetEnum(value);
            }

            // 送信時刻
            value = util.GetText(parent, "BaseHour");
            int value_base_hour;
            if (value != null && int.TryParse(value, out value_base_hour))
            {
                obj.BaseHour = value_base_hour;
            }

            // ログデータの送信の有無
            value = util.GetText(parent, "IsUseLog");
            bool value_is_use_log;
            // bool.TryParse accepts True or False in any letter case, which covers the True/False
            // text FileWriter produces.
            if (value != null && bool.TryParse(value, out value_is_use_log))
            {
                obj.IsUseLog = value_is_use_log;
            }

            // 各メモリの最大値
            for (int i = 0; i < obj.MemMaxList.Count; i++)
            {
                // MemMax values are read by position; an entry that is missing or does not parse
                // at i keeps its default, and later entries are still read.
                value = util.GetText(parent, "MemMax", i);
                int value_mem_max;
                if (value != null && int.TryParse(value, out value_mem_max))
                {
                    obj.MemMaxList.Replace(new MemMax(i, value_mem_max));
                }
            }
        }

        /// <summary>
        /// リモート設定を読み込みます。
        /// </summary>
        private void ReadRemote(XmlNode parent, SettingsBasicRemote obj)
        {
            string value;

            // 送信間隔
            value = util.GetText(parent, "Interval");
            // This is the same enum check as in Data, but against RemoteIntervalExt.
            if (value != null && RemoteIntervalExt.IsDefined(value))
            {
                obj.Interval = RemoteIntervalExt.GetEnum(value);
            }

            // 送信時刻
            value = util.GetText(parent, "BaseHour");
            int value_base_hour;
            if (value != null && int.TryParse(value, out value_base_hour))
            {
                obj.BaseHour = value_base_hour;
            }

            // デバイス名
            value = util.GetText(parent, "DeviceName");
            // DeviceName is copied as text, with no check beyond presence.
            if (value != null)
            {
                obj.DeviceName = value;
            }
        }

        /// <summary>
        /// その他設定を読み込みます。
        /// </summary>
        private void ReadOther(XmlNode parent, SettingsBasicOther obj)
        {
            string value;

            // リトライ
            value = util.GetText(parent, "RetryMax");
            int value_retry_max;
            // RetryMax, DelayTime and OffsetTime follow the same int.TryParse rule, so non-numeric
            // text leaves the Init value.
            if (value != null && int.TryParse(value, out value_retry_max))
            {
                obj.RetryMax = value_retry_max;
            }

            // 積算電池下限値
            value = util.GetText(parent, "BattLimit");
            double value_battlimit;
            // This sets BattLimit and, below, DelayTime, not the BattLimitValue and DelayTimeValue
            // properties that DmWriter sends.
            if (value != null && double.TryParse(value, out value_battlimit))
            {
                obj.BattLimit = value_battlimit;
            }

            // 途絶検知ディレイ時間
            value = util.GetText(parent, "DelayTime");
            int value_delay_time;
            if (value != null && int.TryParse(value, out value_delay_time))
            {
                obj.DelayTime = value_delay_time;
            }

            // タイムオフセット設定
            value = util.GetText(parent, "OffsetTime");
            int value_offset_time;
            if (value != null && int.TryParse(value, out value_offset_time))
            {
                obj.OffsetTime = value_offset_time;
            }
        }

        /// <summary>
        /// 送信先を読み込みます。
        /// </summary>
        private MailRecipient ReadMailRecipient(XmlNode parent, int index)
        {
            string value;

            // メールアドレス
            value = util.GetText(parent, "MailAddress");
            // An entry needs MailAddress, a valid AddressType and Note; if any of the three is
            // missing, the method returns null and the caller keeps the slot's previous recipient.
            if (value != null)
            {
                string mail_address = value;

                // メール送信タイプ
                value = util.GetText(parent, "AddressType");
                if (value != null && AddressTypeExt.IsDefined(value))
                {
                    AddressType address_type = AddressTypeExt.GetEnum(value);

                    // 備考
                    value = util.GetText(parent, "Note");
                    if (value != null)
                    {
                        string note = value;

                        // チャンネルリンク
                        ChLinkList link_cn = new ChLinkList();
                        // The new ChLinkList's own Count decides how many ChLink values are looked
                        // up; missing or unparsable ones keep that list's defaults.
                        for (int i = 0; i < link_cn.Count; i++)
                        {
                            value = util.GetText(parent, "ChLink", i);
                            bool value_chlink;
                            if (value != null && bool.TryParse(value, out value_chlink))
                            {
                                link_cn.Replace(new ChLink(i, value_chlink));
                            }
                        }

                        // The recipient takes the index of its position in the section, not a
                        // value from the file.
                        return new MailRecipient(index, mail_address, address_type, note, link_cn);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 件名と本文を読み込みます。
        /// </summary>
        private MailContent ReadMailContent(XmlNode parent, int index)
        {
            string value;

            // 件名
            value = util.GetText(parent, "Subject");
            // Both Subject and Body must be present; otherwise null is returned and the caller
            // keeps its current content.
            if (value != null)
            {
                string subject = value;

                // 本文
                value = util.GetText(parent, "Body");
                if (value != null)
                {
                    string body = value;
                    return new MailContent(index, subject, body);
                }
            }

            return null;
        }
    }
}
