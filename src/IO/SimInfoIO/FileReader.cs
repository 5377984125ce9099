/*
 * Loads SIM card details from an XML file into a SimInfo model. Read opens and parses the whole
 * file first and clears the model only after parsing succeeds, so an unreadable or malformed file
 * leaves the model as it was. ReadProperty then copies each child element of the root that is
 * present.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.SimInfoIO
{
    /// <summary>
    /// SIMカード情報のファイル読込み
    /// </summary>
    public class FileReader
    {
        private readonly XmlDocument doc;
        private readonly XmlReadUtil util;
        private readonly SimInfo model;
        private readonly string fileName;

        /// <summary>
        /// モデルとファイル名を指定して初期化をします
        /// </summary>
        public FileReader(SimInfo model,string fileName)
        {
            doc = new XmlDocument();
            util = new XmlReadUtil();
            //書込み対象となるモデル
            this.model = model;
            this.fileName = fileName;
        }

        /// <summary>
        /// 指定されているファイルを読み込み、
        /// モデルに格納します
        /// </summary>
        public string Read()
        {
            StreamReader sr;
            try
            {
                // Any failure to open the file, such as a missing file or denied access, gets this
                // same message.
                sr = new StreamReader(fileName, new UTF8Encoding(false));
            }
            catch
            {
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
                // The reader is closed on both the success path and the parse-failure path.
                sr.Close();
            }

            // Clearing here means that elements absent from the file leave the model's cleared
            // values, not earlier ones.
            model.Clear();

            //Root要素を取得
            var root = doc.DocumentElement;

            ReadProperty(root);

            return "";
        }

        private void ReadProperty(XmlNode parent)
        {
            string value;
            value = util.GetText(parent, "LastUpdate");
            if (value != null)
            {
                // Parsing uses the current culture, so a LastUpdate written under one culture may
                // fail to parse under another; LastUpdate then keeps its cleared value.
                if (System.DateTime.TryParse(value, out System.DateTime dt))
                {
                    model.LastUpdate = dt;
                }
            }

            value = util.GetText(parent, "SerialNum");
            if (value != null)
            {
                model.SerialNum = value;
            }

            value = util.GetText(parent, "MSISDN");
            if (value != null)
            {
                model.MSISDN = value;
            }

            value = util.GetText(parent, "IMSI");
            if (value != null)
            {
                model.IMSI = value;
            }

            value = util.GetText(parent, "ICCID");
            if (value != null)
            {
                model.ICCID = value;
            }
        }
    }
}
