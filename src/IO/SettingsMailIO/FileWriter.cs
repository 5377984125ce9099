/*
 * Saves a SettingsMail model as a UTF-8 XML file without a byte order mark, in the layout
 * FileReader reads: a SettingsMail root with SettingsMailSmtp and SettingsMailPop children holding
 * one element per field. Write builds the whole tree in memory through XmlWriteUtil before opening
 * the file, then saves and closes it. An empty return means success.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.SettingsMailIO {
    public class FileWriter {
        private readonly XmlDocument doc;

        private readonly XmlWriteUtil util;

        private readonly SettingsMail model;

        private readonly String fileName;

        //--コンストラクタ-----
        public FileWriter(SettingsMail model, String fileName) {
            this.doc = new XmlDocument();
            this.util = new XmlWriteUtil(doc);
            this.model = model;
            this.fileName = fileName;
        }
        //--書き込む------------------------------
        public String Write() {
            XmlElement root = util.AddRoot("SettingsMail");
            WriteSmtp(util.AddElement(root, "SettingsMailSmtp"), model.Smtp);
            WritePop(util.AddElement(root, "SettingsMailPop"), model.Pop);
            StreamWriter sw;
            try {
                // The false argument overwrites any existing file instead of appending to it.
                sw = new StreamWriter(fileName, false, new UTF8Encoding(false));
            } catch {
                return "ファイルオープンに失敗しました。";
            } try {
                doc.Save(sw);
            } catch {
                return "ファイルの書き込みに失敗しました。";
            } finally {
                // Closing in finally releases the file even when Save throws.
                sw.Close();
            }
            return "";
        }

        //--Smtp------------------------------
        private void WriteSmtp(XmlElement parent, SettingsMailSmtp smtp) {
            util.AddValue(parent, "MailAddress", smtp.MailAddress);
            util.AddValue(parent, "ServerName", smtp.ServerName);
            util.AddValue(parent, "Port", smtp.Port.ToString());
            // bool.ToString gives "True" or "False", which bool.TryParse in FileReader accepts, so
            // the flags round-trip through the file.
            util.AddValue(parent, "IsUseAuth", smtp.IsUseAuth.ToString());
            util.AddValue(parent, "IsUsePopUser", smtp.IsUsePopUser.ToString());
            util.AddValue(parent, "User", smtp.User);
            util.AddValue(parent, "Pass", smtp.Pass);
        }

        //--Pop------------------------------
        private void WritePop(XmlElement parent, SettingsMailPop pop) {
            util.AddValue(parent, "ServerName", pop.ServerName);
            util.AddValue(parent, "Port", pop.Port.ToString());
            util.AddValue(parent, "User", pop.User);
            util.AddValue(parent, "Pass", pop.Pass);
        }
    }
}
