using System;
using System.Collections.Generic;

namespace DM2S {
	/// <summary>
	/// リモートの周期
	/// </summary>
	public enum RemoteInterval {
		H001 = 60,
		H002 = 120,
		H004 = 240,
		H006 = 360,
		H012 = 720,
		H024 = 1440,
	}

	/// <summary>
	/// リモートの周期
	/// </summary>
	public static class RemoteIntervalExt {
		/// <summary>
		/// 説明
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetText(this RemoteInterval value) {
			switch (value) {
				case RemoteInterval.H001: return "1時間";
				case RemoteInterval.H002: return "2時間";
				case RemoteInterval.H004: return "4時間";
				case RemoteInterval.H006: return "6時間";
				case RemoteInterval.H012: return "12時間";
				case RemoteInterval.H024: return "24時間";
				default: return "";
			}
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static RemoteInterval GetEnum(int value) {
			return EnumUtil.GetEnum<RemoteInterval>(value);
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static RemoteInterval GetEnum(string value) {
			return EnumUtil.GetEnum<RemoteInterval>(value);
		}

		/// <summary>
		/// 定義されたenumに含まれるか
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsDefined(object value) {
			return EnumUtil.IsDefined<RemoteInterval>(value);
		}
	}

	/// <summary>
	/// タイプのディクショナリ
	/// </summary>
	public class RemoteIntervalDictionary : Dictionary<RemoteInterval, string> {
		public RemoteIntervalDictionary() {
			foreach (RemoteInterval interval in Enum.GetValues(typeof(RemoteInterval))) {
				Add(interval, interval.GetText());
			}
		}
	}
}
