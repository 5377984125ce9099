/*
 * Serializes a DeviceChList to an XML file that FileReader reads back. Write first builds the
 * whole document in memory: a DeviceChList root holding LastUpdate, SerialNum and one DeviceCh
 * element per item, each with ChType and Detail. Only then does it open the file and save it as
 * UTF-8 without a byte order mark. Failures come back as message strings, and an empty string
 * means success.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.DeviceChListIO
{
    /// <summary>
    /// チャンネル情報をファイルに書き出すクラス
    /// </summary>
    public class FileWriter
    {
        private readonly XmlDocument doc;
        private readonly XmlWriteUtil util;
        private readonly DeviceChList model;
        private readonly string fileName;

        /// <summary>
        /// チャンネル情報をファイルに書き出すクラスの新しいインスタンスを初期化します
        /// </summary>
        /// <param name="model">出力するデータ</param>
        /// <param name="fileName">出力するファイルパス</param>
        public FileWriter(DeviceChList model, string fileName)
        {
            doc = new XmlDocument();
            util = new XmlWriteUtil(doc);
            this.model = model;
            this.fileName = fileName;
        }

        /// <summary>
        /// チャンネル情報をファイルに書き出します
        /// </summary>
        /// <returns>処理の成功の有無</returns>
        public string Write()
        {
            XmlElement root = util.AddRoot("DeviceChList");
            WriteProperty(root);
            foreach (DeviceCh item in model)
            {
                // The item's Index is passed with each element so FileReader can look it up by the
                // same index.
                XmlElement elm = util.AddElement(root, "DeviceCh", item.Index);
                WriteDeviceCh(elm, item);
            }

            StreamWriter sw;
            try
            {
                // The false argument overwrites any existing file instead of appending.
                sw = new StreamWriter(fileName, false, new UTF8Encoding(false));
            }
            catch
            {
                return "ファイルオープンに失敗しました。";
            }

            try
            {
                doc.Save(sw);
            }
            catch
            {
                return "ファイルの書き込みに失敗しました。";
            }
            finally
            {
                sw.Close();
            }
            return "";
        }

        private void WriteProperty(XmlElement parent)
        {
            // The date is written in the current culture's format, which FileReader parses back
            // with DateTime.TryParse.
            util.AddValue(parent, "LastUpdate", model.LastUpdate.ToString());
            util.AddValue(parent, "SerialNum", model.SerialNum);
        }

        private void WriteDeviceCh(XmlElement parent, DeviceCh item)
        {
            // ChType is stored by its enum name, which FileReader checks with ChTypeExt.IsDefined.
            util.AddValue(parent, "ChType", item.ChType.ToString());
            util.AddValue(parent, "Detail", item.Detail);
        }
    }
}
