/*
 * Loads a channel list from an XML file written by the matching FileWriter into a DeviceChList.
 * Read opens and parses the whole file first and clears the model only after parsing succeeds.
 * ReadProperty then takes LastUpdate and SerialNum from the root, and ReadDeviceCh fills each
 * channel index from its DeviceCh element.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.DeviceChListIO
{
    /// <summary>
    /// チャンネル情報をファイルから読み込むクラス
    /// </summary>
    public class FileReader
    {
        private readonly XmlDocument doc;
        private readonly XmlReadUtil util;
        private readonly DeviceChList model;
        private readonly string fileName;

        /// <summary>
        /// チャンネル情報をファイルから読み込むクラスの新しいインスタンスを初期化します
        /// </summary>
        /// <param name="model">読み込みデータを格納するデータ</param>
        /// <param name="fileName">読み込むファイルパス</param>
        public FileReader(DeviceChList model, string fileName)
        {
            doc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // during Load.
            doc.XmlResolver = null;
            util = new XmlReadUtil();
            this.model = model;
            this.fileName = fileName;
        }

        /// <summary>
        /// チャンネル情報をファイルから読み込みます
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
                // Any failure to open, not only a missing file, is reported with this message.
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
                // The reader is closed whether or not Load succeeded.
                sr.Close();
            }

            // Clearing only after a successful load leaves the model as it was when the file
            // cannot be opened or parsed.
            model.Clear();
            XmlElement root = doc.DocumentElement;
            ReadProperty(root);

            for (int index = 0; index < model.Count; index++)
            {
                XmlNode chNode = util.GetNode(root, "DeviceCh", index);
                // A missing DeviceCh element leaves that index in its cleared state.
                if (chNode != null)
                    ReadDeviceCh(chNode, index);
            }
            return "";
        }

        private void ReadProperty(XmlNode parent)
        {
            string text = util.GetText(parent, "LastUpdate");
            if (text != null)
            {
                // Text that does not parse as a date in the current culture is ignored.
                if (DateTime.TryParse(text, out DateTime date))
                    model.LastUpdate = date;
            }

            text = util.GetText(parent, "SerialNum");
            if (text != null)
                model.SerialNum = text;
        }

        private void ReadDeviceCh(XmlNode parent, int index)
        {
            string text = util.GetText(parent, "ChType");
            // An entry is stored only when ChType names a defined type and Detail is present;
            // otherwise the index stays cleared.
            if (text == null)
                return;
            if (!ChTypeExt.IsDefined(text))
                return;
            ChType chType = ChTypeExt.GetEnum(text);

            text = util.GetText(parent, "Detail");
            if (text == null)
                return;

            model.Replace(new DeviceCh(index, chType, text));
        }
    }
}
