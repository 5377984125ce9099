/*
 * Builds an XML tree inside one caller-supplied document: a root, nested elements and text leaves,
 * each optionally tagged with an index attribute that XmlReadUtil can select on.
 */
using System.Xml;

namespace DM2S.IO
{
    /// <summary>
    /// XML書込みユーティリティ
    /// </summary>
    public class XmlWriteUtil
    {
        private readonly XmlDocument doc;

        /// <summary>
        /// Xmlドキュメントを指定して初期化し準備を行います
        /// </summary>
        public XmlWriteUtil(XmlDocument doc)
        {
            // Every element is created from this document, because nodes created by another
            // document cannot be appended to it.
            this.doc = doc;
        }

        /// <summary>
        /// XMLのルート要素を追加します
        /// </summary>
        public XmlElement AddRoot(string name)
        {
            XmlElement el = doc.CreateElement(name);
            // A document accepts only one root element, so a second AddRoot call on the same
            // document throws.
            doc.AppendChild(el);
            return el;
        }

        /// <summary>
        /// 要素を追加します
        /// </summary>
        public XmlElement AddElement(XmlElement parent,string name)
        {
            XmlElement el = doc.CreateElement(name);
            parent.AppendChild(el);
            return el;
        }

        /// <summary>
        /// 要素を追加します（Index指定あり）
        /// </summary>
        public XmlElement AddElement(XmlElement parent, string name,int index)
        {
            XmlElement el = doc.CreateElement(name);
            // Index 2 is stored as index="2", the exact text that the reader's [@index='2'] filter
            // compares against.
            el.SetAttribute("index", index.ToString());
            parent.AppendChild(el);
            return el;
        }

        /// <summary>
        /// 要素に値を設定します
        /// </summary>
        public void AddValue(XmlElement parent, string name, string value)
        {
            XmlElement el = doc.CreateElement(name);
            // The value becomes a single text node, and characters such as < and & are escaped
            // when the document is saved.
            el.InnerText = value;
            parent.AppendChild(el);
        }

        /// <summary>
        /// 要素に値を設定します（Index指定あり）
        /// </summary>
        public void AddValue(XmlElement parent, string name, int index, string value)
        {
            XmlElement el = doc.CreateElement(name);
            el.SetAttribute("index", index.ToString());
            el.InnerText = value;
            parent.AppendChild(el);
        }
    }
}
