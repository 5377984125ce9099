/*
 * Rebuilds a RemoteDeviceList from an XML file. Read loads the whole document first and clears the
 * list only after loading succeeds, so a missing or malformed file leaves the list as it was. Each
 * RemoteDevice child of the root then goes through ReadRemoteDevice.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.RemoteDeviceListIO
{
	public class FileReader
	{
		private readonly XmlDocument doc;
		private readonly XmlReadUtil util;
		private readonly RemoteDeviceList model;
		private readonly string fileName;

		public FileReader(RemoteDeviceList model, string fileName)
		{
			doc = new XmlDocument();
			util = new XmlReadUtil();
			this.model = model;
			this.fileName = fileName;
		}

		public string Read()
		{
			StreamReader sr;
			try
			{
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
				sr.Close();
			}

			model.Clear();

			XmlNode root = doc.DocumentElement;
			// SelectNodes with a bare name matches only direct children of the root.
			XmlNodeList nodeList = root.SelectNodes("RemoteDevice");
			foreach (XmlNode node in nodeList)
			{
				ReadRemoteDevice(node);
			}

			return "";
		}

		private void ReadRemoteDevice(XmlNode parent)
		{
			string str;

			// A device lacking MailAddress, DeviceName or SerialNum is skipped without any error;
			// only Memo is optional and defaults to an empty string.
			str = util.GetText(parent, "MailAddress");
			if (str == null)
			{
				return;
			}
			string mailAddress = str;

			str = util.GetText(parent, "DeviceName");
			if (str == null)
			{
				return;
			}
			string deviceName = str;

			str = util.GetText(parent, "SerialNum");
			if (str == null)
			{
				return;
			}
			string serialNum = str;

			str = util.GetText(parent, "Memo");
			string memo;
			if (str == null)
			{
				memo = "";
			}
			else
			{
				memo = str;
			}

			model.AddToLast(new RemoteDevice(mailAddress, deviceName, serialNum, memo));
		}
	}
}
