using System;
using System.IO;
using System.Text;

namespace DM2S {
	/// <summary>
	/// デバッグログ
	/// </summary>
	public class DebugLog {
		/// <summary>
		/// 作成されたログ文字列
		/// </summary>
		private readonly StringBuilder buf = new StringBuilder();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DebugLog() {
		}

		/// <summary>
		/// 行を追加する
		/// </summary>
		/// <param name="line">行文字列</param>
		public void AddLine(string line) {
			buf.Append(DateTime.Now.ToString("HH:mm:ss:fff"));
			buf.Append("\t");
			buf.AppendLine(line);
		}

		/// <summary>
		/// 作成された行を保存する
		/// </summary>
		public void Save() {
			var path = Path.Combine(SettingPath.AppDataPath, "DmCommLog.txt");
			StreamWriter sw = null;
			try {
				sw = new StreamWriter(path, false, new System.Text.UTF8Encoding(false));
				sw.Write(buf.ToString());
			} catch {
			} finally {
				if (sw != null) {
					sw.Close();
				}
			}
		}
	}
}
