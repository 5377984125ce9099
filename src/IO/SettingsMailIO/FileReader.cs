/*
 * Reads a SettingsMail model back from a UTF-8 XML file with a SettingsMail root holding
 * SettingsMailSmtp and SettingsMailPop sections. Read loads the whole document, clears the model,
 * and lets ReadSmtp and ReadPop copy each child value that is present and parses. An empty string
 * means success; otherwise a Japanese message describing the failure is returned.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.SettingsMailIO {
    public class FileReader {
        private readonly XmlDocument doc;

        private readonly XmlReadUtil util;

        private readonly SettingsMail model;

        private readonly String fileName;

        //--コンストラクタ-----
        public FileReader(SettingsMail model, String fileName) {
            this.doc = new XmlDocument();
            this.util = new XmlReadUtil();
            this.model = model;
            this.fileName = fileName;
        }

        //--読み込む------------------------------
        public String Read() {
            StreamReader sr;
            try {
                // Any exception while opening is reported with the file-not-found message, not
                // only a missing file.
                sr = new StreamReader(fileName, new UTF8Encoding(false));
            } catch {
                return "指定されたファイルが見つかりませんでした。";
            }
            try {
                doc.Load(sr);
            } catch {
                return "ファイルの読み込みに失敗しました。";
            } finally {
                // The reader is closed on both the success path and the parse-failure path. A load
                // failure returns before Clear, so the model is left unchanged.
                sr.Close();
            }
            model.Clear();
            XmlNode root = doc.SelectSingleNode("SettingsMail");
            // The model is already cleared at this point, so a well-formed XML file with another
            // root leaves an empty model and returns a message saying the file is not a DM-2 mail
            // account settings file.
            if (root == null) return "指定したファイルはDM-2メールアカウント設定ファイルではありません。";
            XmlNode node = util.GetNode(root, "SettingsMailSmtp");
            if (node != null) ReadSmtp(node, model.Smtp);
            node = util.GetNode(root, "SettingsMailPop");
            if (node != null) ReadPop(node, model.Pop);
            return "";
        }

        //--Smtp------------------------------
        private void ReadSmtp(XmlNode parent, SettingsMailSmtp smtp) {
            String val = util.GetText(parent, "MailAddress");
            if (val != null) smtp.MailAddress = val;
            val = util.GetText(parent, "ServerName");
            if (val != null) smtp.ServerName = val;
            val = util.GetText(parent, "Port");
            int iData;
            // A missing or non-numeric Port such as "abc" fails TryParse and keeps the cleared
            // value instead of throwing.
            if (val != null && int.TryParse(val, out iData)) smtp.Port = iData;
            val = util.GetText(parent, "IsUseAuth");
            bool bData;
            if (val != null && bool.TryParse(val, out bData)) smtp.IsUseAuth = bData;
            val = util.GetText(parent, "IsUsePopUser");
            if (val != null && bool.TryParse(val, out bData)) smtp.IsUsePopUser = bData;
            val = util.GetText(parent, "User");
            if (val != null) smtp.User = val;
            val = util.GetText(parent, "Pass");
            if (val != null) smtp.Pass = val;
        }

        //--Pop------------------------------
        private void ReadPop(XmlNode parent, SettingsMailPop pop) {
            String val = util.GetText(parent, "ServerName");
            if (val != null) pop.ServerName = val;
            val = util.GetText(parent, "Port");
            int iData;
            if (val != null && int.TryParse(val, out iData)) pop.Port = iData;
            val = util.GetText(parent, "User");
            if (val != null) pop.User = val;
            val = util.GetText(parent, "Pass");
            if (val != null) pop.Pass = val;
        }
    }
}
