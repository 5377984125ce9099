/*
 * Saves a SettingsAp model as a UTF-8 XML file without a byte order mark. The file has SettingsAp
 * as its root and one child per value, using the element names FileReader looks up. Enum values
 * are stored by their ToString names. Write builds the whole document in memory first, then opens
 * the file and overwrites it.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.SettingsApIO
{
    /// <summary>
    /// XMLファイルへ設定を書き込むクラス
    /// </summary>
    public class FileWriter
    {
        private readonly XmlDocument doc;

        private readonly XmlWriteUtil util;

        private readonly SettingsAp model;

        private readonly string fileName;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public FileWriter(SettingsAp model, string fileName)
        {
            this.doc = new XmlDocument();

            // util is given this same doc, so every element that Write and WriteProperty add
            // through it ends up in what doc.Save writes.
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
            // ルート
            XmlElement root = util.AddRoot("SettingsAp");

            // プロパティ
            WriteProperty(root);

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
        /// プロパティをファイルに書き込みます。
        /// </summary>
        private void WriteProperty(XmlElement parent)
        {
            // APN
            util.AddValue(parent, "ApName", model.ApName);

            // PDPタイプ
            util.AddValue(parent, "PDPType", model.PDPType.ToString());

            // 認証方式
            util.AddValue(parent, "AuthType", model.AuthType.ToString());

            // ユーザ名
            util.AddValue(parent, "User", model.User);
            
            // パスワード
            util.AddValue(parent, "Pass", model.Pass);
        }
    }
}
