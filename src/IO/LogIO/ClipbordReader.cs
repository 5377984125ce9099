/*
 * Parses log text taken from the clipboard into a LogList, either replacing its contents or adding
 * to them. Read rejects empty text first, then ReadHeader scans for the header block and updates
 * the list's date and serial number. Only if ReadHeader returns an empty string does ReadLog pass
 * every remaining line to LogCodeReader. Read returns an empty string on success and an error
 * message otherwise.
 */
using System;
using System.IO;
using System.Linq;

namespace DM2S.IO.LogIO
{
	public class ClipbordReader
	{
		private readonly LogList model;
		private readonly bool isAppend;
		private readonly string clipbordText;

		public ClipbordReader(LogList model, bool isAppend, string clipbordText)
		{
			this.model = model;
			this.clipbordText = clipbordText;

			// An empty list can't be appended to, so append mode is switched off and the header's
			// serial number is then taken without a mismatch check.
			if (model.Count() == 0)
			{
				this.isAppend = false;
			}
			else
			{
				this.isAppend = isAppend;
			}
		}

		public string Read()
		{
			if(clipbordText == "")
			{
				return "クリップボードにテキストがありません。";
			}

			StringReader sr = new StringReader(clipbordText);

			//##########
			/////ヘッダの読み込み
			//##########

			string ret = ReadHeader(sr);
			if(ret != "")
			{
				return ret;
			}

			//##########
			/////ログの読み込み
			//##########

			ReadLog(sr);

			return "";
		}

		private string ReadHeader(StringReader sr)
		{
			string line;
			string serialNum;
			DateTime lastUpdate;

			while (true)
			{
				line = sr.ReadLine();

				//最終行
				if (line == null)
				{
					//末尾が完成しないまま終わる → 失敗
					break;
				}

				//ヘッダ文字列を見つける
				if (!line.StartsWith("#DM-2 LOG"))
				{
					continue;
				}
				line = sr.ReadLine();
				if (line == null)
				{
					//末尾が完成しないまま終わる → 失敗
					break;
				}
				if (!DateTime.TryParse(line, out lastUpdate))
				{
					break;
				}
				line = sr.ReadLine();
				if (line == null)
				{
					//末尾が完成しないまま終わる → 失敗
					break;
				}
				serialNum = line;
				// This check runs before the model is changed, so a mismatch leaves the existing
				// logs untouched.
				if (isAppend && model.SerialNum != serialNum)
				{
					//製造番号の違うログの追加
					return string.Format("異なる製造番号（No.{0}）" + "のログを追記しようとしています。", serialNum);
				}
				if (!isAppend)
				{
					model.Clear();
				}
				model.LastUpdate = lastUpdate;
				model.SerialNum = serialNum;
				return "";
			}

			return "テキストの解析に失敗しました。";
		}

		private void ReadLog(StringReader sr)
		{
			LogCodeReader reader = new LogCodeReader();

			string line;
			Log log;
			int i = 0;

			while (true)
			{
				line = sr.ReadLine();
				if (line == null)
				{
					break;
				}
				log = reader.ReadLine(line);
				if (log != null)
				{
					if (isAppend)
					{
						// Inserting at 0, 1, 2 and so on puts the new logs ahead of the existing
						// ones while keeping their order in the text.
						model.Insert(i++, log);
					}
					else
					{
						model.Add(log);
					}
				}
			}
		}
	}
}
