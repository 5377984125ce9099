/*
 * Loads a DeviceStatus from an XML file written by the matching FileWriter. Read opens and parses
 * the whole file before touching the model. It then clears the model, and ReadProperty copies each
 * of the six root-level values that is present and parses.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.DeviceStatusIO
{
    /// <summary>
    /// DMのステータスデータをファイルから読み込むクラス
    /// </summary>
    public class FileReader
    {
        private readonly XmlDocument doc;
        private readonly XmlReadUtil util;
        private readonly DeviceStatus model;
        private readonly string fileName;

        /// <summary>
        /// DMのステータスデータをファイルから読み込むクラスの新しいインスタンスを初期化します
        /// </summary>
        /// <param name="model">読み込みデータを格納するステータスデータ</param>
        /// <param name="fileName">読み込むファイルパス</param>
        public FileReader(DeviceStatus model, string fileName)
        {
            doc = new XmlDocument();
            // Without a resolver, Load does not fetch external resources the document refers to.
            doc.XmlResolver = null;
            util = new XmlReadUtil();
            this.model = model;
            this.fileName = fileName;
        }

        /// <summary>
        /// DMのステータスデータをファイルから読み込み、Modelに格納します
        /// </summary>
        /// <returns>処理の成功の有無</returns>
        public string Read()
        {
            StreamReader sr;
            try
            {
                sr = new StreamReader(fileName, new UTF8Encoding(false));
            }
            catch
            {
                // Every open failure, not only a missing file, returns this message.
                return "指定されたファイルが見つかりませんでした。";
            }

            try
            {
                doc.Load(sr);
            }
            catch
            {
                return "ファイルの読み込みに失敗しました。";
            }
            finally
            {
                // Closed whether or not parsing succeeded.
                sr.Close();
            }

            // Reached only after a successful load, so a bad file leaves the previous status in
            // place.
            model.Clear();
            XmlElement root = doc.DocumentElement;
            ReadProperty(root);

            return "";
        }

        private void ReadProperty(XmlNode parent)
        {
            string text = util.GetText(parent, "LastUpdate");
            // Each field is independent: a missing element or text that fails to parse leaves that
            // field at its cleared value, and the rest still load.
            if (text != null)
            {
                if (DateTime.TryParse(text, out DateTime date))
                    model.LastUpdate = date;
            }

            text = util.GetText(parent, "SerialNum");
            if (text != null)
            {
                model.SerialNum = text;
            }

            text = util.GetText(parent, "Version");
            if (text != null)
            {
                model.Version = text;
            }

            text = util.GetText(parent, "Calendar");
            if (text != null)
            {
                if (DateTime.TryParse(text, out DateTime date))
                    model.Calendar = date;
            }

            text = util.GetText(parent, "BattValue");
            if (text != null)
            {
                // Parsed with the current culture, matching the double.ToString used by
                // FileWriter, so "3.6" gives 3.6.
                if (double.TryParse(text, out double value))
                    model.BattValue = value;
            }

            text = util.GetText(parent, "IsActMode");
            if (text != null)
            {
                // bool.TryParse accepts the "True" and "False" that bool.ToString writes.
                if (bool.TryParse(text, out bool value))
                    model.IsActMode = value;
            }
        }
    }
}
