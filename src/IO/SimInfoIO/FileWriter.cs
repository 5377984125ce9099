/*
 * Saves a SimInfo model as XML: builds a SimInfo root with five text elements in a document held
 * by the instance, then writes it to the file as UTF-8 without a byte-order mark, replacing any
 * existing content. Because the root is added to the same document each time, one instance can
 * write only once.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.SimInfoIO
{
    /// <summary>
    /// SIMカード情報のファイル書込み
    /// </summary>
    public class FileWriter
    {
        private readonly XmlDocument doc;
        private readonly XmlWriteUtil util;
        private readonly SimInfo model;
        private readonly string fileName;

        /// <summary>
        /// モデルとファイル名を指定して初期化をします
        /// </summary>
        public FileWriter(SimInfo model, string fileName)
        {
            doc = new XmlDocument();
            util = new XmlWriteUtil(doc);
            //読込み対象となるモデル
            this.model = model;
            this.fileName = fileName;
        }

        /// <summary>
        /// モデルに格納されているデータを
        /// 指定されているファイルに書き込みます
        /// </summary>
        public string Write()
        {
            //Root要素の追加
            var root = util.AddRoot("SimInfo");

            // The date is formatted with the current culture, the same culture FileReader's
            // TryParse uses when reading it back.
            util.AddValue(root, "LastUpdate", model.LastUpdate.ToString());
            util.AddValue(root, "SerialNum", model.SerialNum);
            util.AddValue(root, "MSISDN", model.MSISDN);
            util.AddValue(root, "IMSI", model.IMSI);
            util.AddValue(root, "ICCID", model.ICCID);

            StreamWriter sw;
            try
            {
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
                // The writer is closed even when Save throws, so the file is not left open.
                sw.Close();
            }

            return "";
        }
    }
}
