/*
 * Parses fixed-position reply text into block metadata. A property reply supplies the measuring
 * interval, and a header reply supplies the start and end times, the channel count and the data
 * count. Each public Import method checks a minimum length, then runs its field parsers in order
 * and returns false at the first failure. Fields set before that failure keep their new values.
 * Interval parsing uses the statically imported TmIntervalExt helpers.
 */
using System;

using static DM2S.TmIntervalExt;

namespace DM2S {
	/// <summary>
	/// データブロックの情報
	/// </summary>
	public class TmBlockInfo {
		public DateTime FirstDate { get; private set; }
		public DateTime LastDate { get; private set; }
		public TmInterval Interval { get; private set; }
		public int ChNums { get; private set; }
		public int DataNums { get; private set; }

		/// <summary>
		/// プロパティ応答
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public bool ImportProperty(string text) {
			// 48 characters is the minimum accepted, although only offsets 13 to 16 are read here.
			if (text.Length < 48) {
				return false;
			}
			if (ImportInterval(text) == false) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 計測間隔
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private bool ImportInterval(string text) {
			// Reads the four characters at offset 13, e.g. "010M" for 10 minutes or "001H" for 60
			// minutes.
			var val = text.Substring(13, 4);
			if (IsDefined(val) == false) {
				return false;
			}
			Interval = GetEnum(val);
			return true;
		}


		/// <summary>
		/// ブロックヘッダ応答
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public bool ImportHeader(string text) {
			// The last field read is the channel count at offsets 43 and 44, so 45 characters are
			// needed.
			if (text.Length < 45) {
				return false;
			}
			if (ImportFirstDate(text) == false) {
				return false;
			}
			if (ImportLastDate(text) == false) {
				return false;
			}
			if (ImportChNums(text) == false) {
				return false;
			}
			if (ImportDataNums(text) == false) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 開始時刻
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private bool ImportFirstDate(string text) {
			DateTime firstDate;
			// Builds yyyy/MM/dd HH:mm from the two-digit year at offset 2, then month, day, hour
			// and minute; e.g. characters "2403151230" at offsets 2 to 11 give "2024/03/15 12:30".
			var firstDateText = "20" + text.Substring(2, 2) +
			 "/" + text.Substring(4, 2) +
			 "/" + text.Substring(6, 2) +
			 " " + text.Substring(8, 2) +
			 ":" + text.Substring(10, 2);

			// An all-zero stamp cannot parse because month 0 is invalid, so it becomes 2000-01-01
			// 00:00 instead of failing.
			if (firstDateText == "2000/00/00 00:00") {
				firstDate = new DateTime(2000, 1, 1, 0, 0, 0);
			} else if (!DateTime.TryParse(firstDateText, out firstDate)) {
				return false;
			}
			FirstDate = firstDate;
			return true;
		}

		/// <summary>
		/// 終了時刻
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private bool ImportLastDate(string text) {
			DateTime lastDate;
			// Same layout as the start time, shifted to offsets 12 to 21.
			var lastDateText = "20" + text.Substring(12, 2) +
			"/" + text.Substring(14, 2) +
			"/" + text.Substring(16, 2) +
			" " + text.Substring(18, 2) +
			":" + text.Substring(20, 2);
			if (lastDateText == "2000/00/00 00:00") {
				lastDate = new DateTime(2000, 1, 1, 0, 0, 0);
			} else if (!DateTime.TryParse(lastDateText, out lastDate)) {
				return false;
			}
			LastDate = lastDate;
			return true;
		}

		/// <summary>
		/// チャンネル数
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private bool ImportChNums(string text) {
			int chNums;
			// Offsets 43 and 44; int.TryParse also accepts a leading sign or surrounding spaces,
			// so " 4" gives 4.
			if (int.TryParse(text.Substring(43, 2), out chNums) == false) {
				return false;
			}
			ChNums = chNums;
			return true;
		}

		/// <summary>
		/// 計測数
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private bool ImportDataNums(string text) {
			int dataNums;
			// Five characters at offsets 38 to 42, so the count is at most 99999.
			if (int.TryParse(text.Substring(38, 5), out dataNums) == false) {
				return false;
			}
			DataNums = dataNums;
			return true;
		}
	}
}
