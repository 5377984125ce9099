/*
 * Saves a RemoteItemList as XML in the layout its FileReader reads back. Write builds the full
 * document in memory first, one RemoteItem element per item with its device nested as a
 * RemoteDevice child. It then overwrites the file as UTF-8 without a byte order mark.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.RemoteItemListIO
{
	public class FileWriter
	{
		private readonly XmlDocument doc;
		private readonly XmlWriteUtil util;
		private readonly RemoteItemList model;
		private readonly string fileName;

		public FileWriter(RemoteItemList model, string fileName)
		{
			doc = new XmlDocument();
			util = new XmlWriteUtil(doc);
			this.model = model;
			this.fileName = fileName;
		}

		public string Write()
		{
			XmlElement root = util.AddRoot("RemoteItemList");

			foreach (RemoteItem item in model)
			{
				XmlElement remoteItem = util.AddElement(root, "RemoteItem");
				WriteRemoteItem(remoteItem, item);
			}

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
				sw.Close();
			}

			return "";
		}
		private void WriteRemoteItem(XmlElement parent, RemoteItem item)
		{
			// Both values are written with ToString: the timestamp in the current culture's
			// default format and the type as its enum name, which the reader checks with
			// RemoteTypeExt.
			util.AddValue(parent, "Timestamp", item.Timestamp.ToString());
			util.AddValue(parent, "RemoteType", item.RemoteType.ToString());
			util.AddValue(parent, "DetailText", item.DetailText);
			util.AddValue(parent, "CommandList", item.CommandList);
			XmlElement remoteDevice = util.AddElement(parent, "RemoteDevice");
			WriteRemoteDevice(remoteDevice, item.Device);
		}

		private void WriteRemoteDevice(XmlElement parent, RemoteDevice item)
		{
			util.AddValue(parent, "MailAddress", item.MailAddress);
			util.AddValue(parent, "DeviceName", item.DeviceName);
			util.AddValue(parent, "SerialNum", item.SerialNum);
			util.AddValue(parent, "Memo", item.Memo);
		}
	}
}
