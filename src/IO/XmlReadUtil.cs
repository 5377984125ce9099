/*
 * Looks up child nodes and their text by relative XPath, optionally picking the one whose index
 * attribute equals a given number, in the form XmlWriteUtil writes.
 */
using System.Xml;

namespace DM2S.IO
{
    /// <summary>
    ///  XML読込みユーティリティ
    /// </summary>
    public class XmlReadUtil
    {
        /// <summary>
        /// ノードを取得します
        /// </summary>
        public XmlNode GetNode(XmlNode parent, string name)
        {
            // The name is evaluated as XPath relative to parent, so only the first match is
            // returned and null means there is none.
            return parent.SelectSingleNode(name);
        }

        /// <summary>
        /// ノードを取得します（Index指定あり）
        /// </summary>
        public XmlNode GetNode(XmlNode parent, string name, int index)
        {
            // Name "Ch" with index 2 becomes Ch[@index='2'], which matches the text
            // index.ToString() produces when writing.
            return parent.SelectSingleNode(
                string.Format("{0}[@index='{1}']", name, index));
        }

        /// <summary>
        /// Textを取得します
        /// </summary>
        public string GetText(XmlNode parent, string name)
        {
            var node = parent.SelectSingleNode(name);
            // Returning null rather than an empty string lets callers tell a missing element from
            // an empty one.
            if (node == null)
            { return null; }

            return node.InnerText;
        }

        /// <summary>
        /// Textを取得します（Index指定あり）
        /// </summary>
        public string GetText(XmlNode parent, string name, int index)
        {
            var node = parent.SelectSingleNode(
                string.Format("{0}[@index='{1}']", name, index));
            if (node == null)
            { return null; }

            return node.InnerText;
        }
    }
}
