/*
 * Saves a RemoteMailAccount as XML under a RemoteMailAccount root, in the form its FileReader
 * reads back. Write builds the document in memory and then overwrites the file as UTF-8 without a
 * byte order mark.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace DM2S.IO.RemoteMailAccountIO
{
	public class FileWriter
	{
		private readonly XmlDocument doc;
		private readonly XmlWriteUtil util;
		private readonly RemoteMailAccount model;
		private readonly string fileName;

		public FileWriter(RemoteMailAccount model, string fileName)
		{
			this.doc = new XmlDocument();
			this.util = new XmlWriteUtil(doc);
			this.model = model;
			this.fileName = fileName;
		}

		public string Write()
		{
			XmlElement root = util.AddRoot("RemoteMailAccount");
			WriteItem(root);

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

		private void WriteItem(XmlElement parent)
		{
			util.AddValue(parent, "FromAddress", model.FromAddress);
			util.AddValue(parent, "ReplyAddress", model.ReplyAddress);
			util.AddValue(parent, "ServerName", model.ServerName);
			// The enum is stored by name, and the reader checks it with SslTypeExt when loading it
			// back.
			util.AddValue(parent, "SslType", model.SslType.ToString());
			util.AddValue(parent, "Port", model.Port.ToString());
			util.AddValue(parent, "IsUseAuth", model.IsUseAuth.ToString());
			util.AddValue(parent, "User", model.User);
			// The password is protected with DPAPI in CurrentUser scope and stored as Base64, so
			// only the same Windows user account can turn it back into plain text.
			util.AddValue(parent, "Pass", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(model.Pass), null, DataProtectionScope.CurrentUser)));
		}
	}
}
