/*
 * Loads access point settings from a UTF-8 XML file whose root element is SettingsAp into a
 * SettingsAp model. Read opens and parses the file, clears the model and checks the root. It then
 * copies each child element that is present and valid. Errors come back as message strings, and an
 * empty string means success.
 */
using System.Text;
using System.IO;
using System.Xml;

namespace DM2S.IO.SettingsApIO
{
    public class FileReader
    {
        private readonly XmlDocument doc;

        private readonly XmlReadUtil util;

        private readonly SettingsAp model;

        private readonly string fileName;

        public FileReader(SettingsAp model, string fileName)
        {
            this.doc = new XmlDocument();
            // With no resolver, loading the document does not fetch external DTDs or entities.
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
                // Any exception while opening, not only a missing file, yields this message.
                return "指定されたファイルが見つかりませんでした。";
            }

            // XML読み込み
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
                sr.Close();
            }

            // モデルを初期化する
            model.Clear();

            // ルート
            XmlNode root = doc.SelectSingleNode("SettingsAp");
            if (root == null)
            {
                // The model was already cleared above, so a file with a different root leaves it
                // empty.
                return "指定したファイルはDM-2アクセスポイント設定ファイルではありません。";
            }

            // プロパティ読み込み
            ReadProperty(root);

            return "";
        }

        /// <summary>
        /// プロパティを読み込みます。
        /// </summary>
        private void ReadProperty(XmlNode parent)
        {
            string value;

            // APN
            value = util.GetText(parent, "ApName");
            if (value != null)
            {
                model.ApName = value;
            }

            // PDPタイプ
            value = util.GetText(parent, "PDPType");
            // Text that is not a defined PDP type name is ignored, and the cleared value stays;
            // AuthType below follows the same rule with ApAuthTypeExt.
            if (value != null && PDPTypeExt.IsDefined(value))
            {
                model.PDPType = PDPTypeExt.GetEnum(value);
            }

            // 認証方式
            value = util.GetText(parent, "AuthType");
            if (value != null && ApAuthTypeExt.IsDefined(value))
            {
                model.AuthType = ApAuthTypeExt.GetEnum(value);
            }

            // ユーザ名
            value = util.GetText(parent, "User");
            if (value != null)
            {
                model.User = value;
            }

            // パスワード
            value = util.GetText(parent, "Pass");
            if (value != null)
            {
                model.Pass = value;
            }
        }
    }
}
