/*
 * Loads mail account settings from an XML file into a RemoteMailAccount. Read resets the model
 * with Init only after the document has loaded, and ReadItem then looks for each setting directly
 * under the root element. A setting that is absent or fails to parse is skipped, so the model
 * keeps the value Init gave it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace DM2S.IO.RemoteMailAccountIO
{
	public class FileReader
	{
		private readonly XmlDocument doc;
		private readonly XmlReadUtil util;
		private readonly RemoteMailAccount model;
		private readonly string fileName;

		public FileReader(RemoteMailAccount model, string fileName)
		{
			this.doc = new XmlDocument();
			this.util = new XmlReadUtil();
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

			model.Init();

			XmlElement elem = doc.DocumentElement;
			ReadItem(elem);

			return "";
		}
		private void ReadItem(XmlNode parent)
		{
			string str;

			str = util.GetText(parent, "FromAddress");
			if (str != null)
			{
				model.FromAddress = str;
			}

			str = util.GetText(parent, "ReplyAddress");
			if (str != null)
			{
				model.ReplyAddress = str;
			}

			str = util.GetText(parent, "ServerName");
			if (str != null)
			{
				model.ServerName = str;
			}

			str = util.GetText(parent, "SslType");
			if (str != null)
			{
				if (SslTypeExt.IsDefined(str))
				{
					model.SslType = SslTypeExt.GetEnum(str);
				}
			}

			str = util.GetText(parent, "Port");
			int port;
			if(str != null)
			{
				if(int.TryParse(str, out port))
				{
					model.Port = port;
				}
			}

			str = util.GetText(parent, "IsUseAuth");
			bool isUseAuth;
			if(str != null)
			{
				// bool.TryParse accepts "True" and "False" in any letter case, which covers what
				// the writer stores with bool.ToString.
				if(bool.TryParse(str, out isUseAuth))
				{
					model.IsUseAuth = isUseAuth;
				}
			}

			str = util.GetText(parent, "User");
			if(str != null)
			{
				model.User = str;
			}

			str = util.GetText(parent, "Pass");
			if(str != null)
			{
				try
				{
					// The stored text is Base64 of data protected by Windows DPAPI for the current
					// user; if decoding or unprotecting throws, the stored text is used as the
					// password unchanged.
					model.Pass = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(str), null, DataProtectionScope.CurrentUser));
				}
				catch
				{
					//暗号化されていない以前のファイル
					model.Pass = str;
				}
			}
		}
	}
}
