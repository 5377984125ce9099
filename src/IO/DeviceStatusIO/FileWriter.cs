/*
 * Writes a DeviceStatus to an XML file whose DeviceStatus root holds LastUpdate, SerialNum,
 * Version, Calendar, BattValue and IsActMode, the elements FileReader reads back. The document is
 * built in memory before the file is opened, then saved as UTF-8 without a byte order mark.
 * Failures are returned as message strings, and an empty string means success.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.DeviceStatusIO
{
    /// <summary>
    /// DMのステータスデータをファイルに書き出すクラス
    /// </summary>
    public class FileWriter
    {
        private readonly XmlDocument doc;
        private readonly XmlWriteUtil util;
        private readonly DeviceStatus model;
        private readonly string fileName;

        /// <summary>
        /// DMのステータスデータをファイルに書き出すクラスの新しいインスタンスを初期化します
        /// </summary>
        /// <param name="model">出力するステータスデータ</param>
        /// <param name="fileName">出力するファイルパス</param>
        public FileWriter(DeviceStatus model, string fileName)
        {
            doc = new XmlDocument();
            util = new XmlWriteUtil(doc);
            this.model = model;
            this.fileName = fileName;
        }

        /// <summary>
        /// DMのステータスデータをファイルに書き出します
        /// </summary>
        /// <returns>処理の成功の有無</returns>
        public string Write()
        {
            XmlElement root = util.AddRoot("DeviceStatus");
            WriteProperty(root);

            StreamWriter sw;
            try
            {
                // Passing false replaces any existing file rather than appending to it.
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
            // Dates and the battery value use ToString with the current culture, which the
            // reader's TryParse calls expect.
            util.AddValue(parent, "LastUpdate", model.LastUpdate.ToString());
            util.AddValue(parent, "SerialNum", model.SerialNum);
            util.AddValue(parent, "Version", model.Version);
            util.AddValue(parent, "Calendar", model.Calendar.ToString());
            util.AddValue(parent, "BattValue", model.BattValue.ToString());
            util.AddValue(parent, "IsActMode", model.IsActMode.ToString());
        }
    }
}
