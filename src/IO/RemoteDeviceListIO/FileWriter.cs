/*
 * Saves a RemoteDeviceList as XML in the layout the matching FileReader reads back. Write builds
 * the whole document in memory, one RemoteDevice element per item with four text children, and
 * opens the file only after that.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.RemoteDeviceListIO
{
	public class FileWriter
	{
		private readonly XmlDocument doc;
		private readonly XmlWriteUtil util;
		private readonly RemoteDeviceList model;
		private readonly string fileName;

		public FileWriter(RemoteDeviceList model, string fileName)
		{
			doc = new XmlDocument();
			util = new XmlWriteUtil(doc);
			this.model = model;
			this.fileName = fileName;
		}

		public string Write()
		{
			XmlElement root = util.AddRoot("RemoteDeviceList");

			foreach (RemoteDevice item in model)
			{
				XmlElement itemElement = util.AddElement(root, "RemoteDevice");
				WriteRemoteDevice(itemElement, item);
			}

			StreamWriter sw;
			try
			{
				// The false argument overwrites any existing file instead of appending to it, and
				// UTF8Encoding(false) writes no byte order mark.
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

		/// <summary>
		/// These element names must match the ones ReadRemoteDevice looks for.
		/// </summary>
		private void WriteRemoteDevice(XmlElement parent, RemoteDevice item)
		{
			util.AddValue(parent, "MailAddress", item.MailAddress);
			util.AddValue(parent, "DeviceName", item.DeviceName);
			util.AddValue(parent, "SerialNum", item.SerialNum);
			util.AddValue(parent, "Memo", item.Memo);
		}
	}
}
