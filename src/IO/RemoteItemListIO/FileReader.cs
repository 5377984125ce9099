/*
 * Rebuilds a RemoteItemList from an XML file. Read loads the document, clears the list only once
 * loading has succeeded, and then passes each RemoteItem child of the root to ReadRemoteItem. That
 * method parses the timestamp, remote type, detail text and command list, and reads the nested
 * RemoteDevice element through ReadRemoteDevice. An item with any required part missing or
 * unparsable is dropped without an error.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DM2S.IO.RemoteItemListIO
{
	public class FileReader
	{
		private readonly XmlDocument doc;
		private readonly XmlReadUtil util;
		private readonly RemoteItemList model;
		private readonly string fileName;

		public FileReader(RemoteItemList model, string fileName)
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
			XmlNodeList nodeList = root.SelectNodes("RemoteItem");
			foreach (XmlNode node in nodeList)
			{
				ReadRemoteItem(node);
			}

			return "";
		}

		private void ReadRemoteItem(XmlNode parent)
		{
			string str;

			str = util.GetText(parent, "Timestamp");
			if (str == null)
			{
				return;
			}
			DateTime timestamp;
			// DateTime.TryParse uses the current culture, the same culture Timestamp.ToString()
			// uses when the writer saves the value.
			if (!DateTime.TryParse(str, out timestamp))
			{
				return;
			}

			str = util.GetText(parent, "RemoteType");
			if (str == null)
			{
				return;
			}
			// The type text is checked before conversion, so an unknown name drops the item
			// instead of reaching GetEnum.
			if (!RemoteTypeExt.IsDefined(str))
			{
				return;
			}
			RemoteType remoteType = RemoteTypeExt.GetEnum(str);

			str = util.GetText(parent, "DetailText");
			if (str == null)
			{
				return;
			}
			string detailText = str;

			str = util.GetText(parent, "CommandList");
			if (str == null)
			{
				return;
			}
			string commandList = str;

			XmlNode deviceNode = util.GetNode(parent, "RemoteDevice");
			if (deviceNode == null)
			{
				return;
			}
			// A null device means one of its three required fields was missing, so the whole item
			// is dropped.
			RemoteDevice remoteDevice = ReadRemoteDevice(deviceNode);
			if (remoteDevice == null)
			{
				return;
			}

			model.AddToLast(new RemoteItem(timestamp, remoteType, detailText, commandList, remoteDevice));
		}

		private RemoteDevice ReadRemoteDevice(XmlNode parent)
		{
			string str;

			str = util.GetText(parent, "MailAddress");
			if (str == null)
			{
				return null;
			}
			string mailAddress = str;

			str = util.GetText(parent, "DeviceName");
			if (str == null)
			{
				return null;
			}
			string deviceName = str;

			str = util.GetText(parent, "SerialNum");
			if (str == null)
			{
				return null;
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

			return new RemoteDevice(mailAddress, deviceName, serialNum, memo);
		}
	}
}
