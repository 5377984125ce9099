using System;
using System.Collections.Generic;

namespace DM2S {
	/// <summary>
	/// タイプ
	/// </summary>
	public enum TmMultiMode {
		Normal,
		Multi,
	}

	/// <summary>
	/// タイプ
	/// </summary>
	public static class TmMultiModeExt {
		/// <summary>
		/// 説明
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetText(this TmMultiMode value) {
			switch (value) {
				case TmMultiMode.Normal: return "SD1M/4M";
				case TmMultiMode.Multi: return "SD31M/32M";
				default: return "";
			}
		}

		/// <summary>
		/// コマンド
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>コマンド文字</returns>
		public static string GetCommand(this TmMultiMode value) {
			switch (value) {
				case TmMultiMode.Normal: return "N";
				case TmMultiMode.Multi: return "M";
				default: return "";
			}
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static TmMultiMode GetEnum(int value) {
			return EnumUtil.GetEnum<TmMultiMode>(value);
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static TmMultiMode GetEnum(string value) {
			return EnumUtil.GetEnum<TmMultiMode>(value);
		}

		/// <summary>
		/// 定義されたenumに含まれるか
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsDefined(object value) {
			return EnumUtil.IsDefined<TmMultiMode>(value);
		}
	}

	/// <summary>
	/// タイプのディクショナリ
	/// </summary>
	public class TmMultiModeDictionary : Dictionary<TmMultiMode, string> {
		public TmMultiModeDictionary() {
			foreach (TmMultiMode type in Enum.GetValues(typeof(TmMultiMode))) {
				Add(type, type.GetText());
			}
		}
	}
}
