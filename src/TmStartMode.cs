using System;
using System.Collections.Generic;

namespace DM2S {
	/// <summary>
	/// 開始モード
	/// </summary>
	public enum TmStartMode {
		Sokuji,
		Teiji,
		Sitei,
		Tuzuki,
	}

	/// <summary>
	/// 開始モード
	/// </summary>
	public static class TmStartModeExt {
		/// <summary>
		/// 説明
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetText(this TmStartMode value) {
			switch (value) {
				case TmStartMode.Sokuji: return "即時";
				case TmStartMode.Teiji: return "定時";
				case TmStartMode.Sitei: return "指定";
				case TmStartMode.Tuzuki: return "続き";
				default: return "";
			}
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static TmStartMode GetEnum(int value) {
			return EnumUtil.GetEnum<TmStartMode>(value);
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static TmStartMode GetEnum(string value) {
			return EnumUtil.GetEnum<TmStartMode>(value);
		}

		/// <summary>
		/// 定義されたenumに含まれるか
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsDefined(object value) {
			return EnumUtil.IsDefined<TmStartMode>(value);
		}
	}

	/// <summary>
	/// 開始モードのディクショナリ
	/// </summary>
	public class TmStartModeDictionary : Dictionary<TmStartMode, string> {
		public TmStartModeDictionary() {
			foreach (TmStartMode startMode in Enum.GetValues(typeof(TmStartMode))) {
				Add(startMode, startMode.GetText());
			}
		}
	}
}
