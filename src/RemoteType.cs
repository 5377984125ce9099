/*
 * Names the kinds of remote operation and maps each one to a display text, a three-letter command
 * word and a background brush, with EnumUtil wrappers for conversion and definition checks.
 * RemoteTypeDictionary and RemoteTypeColorDictionary walk every member to build text and brush
 * lookups. A new member therefore needs cases in GetText, GetCommand and GetColor, or it falls to
 * the empty-string and transparent defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace DM2S {
	/// <summary>
	/// リモートの種類
	/// </summary>
	public enum RemoteType {
		/// <summary>
		/// Members take the implicit values 0 to 4, in this order, which is what GetEnum(int) maps
		/// from.
		/// </summary>
		Set,
		Get,
		Log,
		Interval,
		MemPos,
	}

	/// <summary>
	/// リモートの種類
	/// </summary>
	public static class RemoteTypeExt {
		/// <summary>
		/// 説明
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetText(this RemoteType value) {
			switch (value) {
				case RemoteType.Set: return "設定変更";
				case RemoteType.Get: return "設定取得";
				case RemoteType.Log: return "ログ取得";
				case RemoteType.Interval: return "周期変更";
				case RemoteType.MemPos: return "データ位置変更";
				default: return "";
			}
		}

		/// <summary>
		/// コマンド
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetCommand(this RemoteType value) {
			// Returns the command keyword for the operation; a value outside the five members
			// gives an empty string.
			switch (value) {
				case RemoteType.Set: return "SET";
				case RemoteType.Get: return "GET";
				case RemoteType.Log: return "LOG";
				case RemoteType.Interval: return "INT";
				case RemoteType.MemPos: return "POS";
				default: return "";
			}
		}

		/// <summary>
		/// 色
		/// </summary>
		private static SolidColorBrush brushSet => new SolidColorBrush(Colors.MistyRose);
		/// <summary>
		/// Each brush property is expression-bodied, so every read creates a new SolidColorBrush;
		/// two GetColor calls for the same type return separate instances.
		/// </summary>
		private static SolidColorBrush brushGet => new SolidColorBrush(Colors.LightCyan);
		private static SolidColorBrush brushLog => new SolidColorBrush(Colors.Moccasin);
		private static SolidColorBrush brushInt => new SolidColorBrush(Colors.LemonChiffon);
		private static SolidColorBrush brushPos => new SolidColorBrush(Colors.Lavender);
		/// <summary>
		/// Transparent is the result for any value outside the five members.
		/// </summary>
		private static SolidColorBrush brushUnknown => new SolidColorBrush(Colors.Transparent);

		/// <summary>
		/// 色
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static SolidColorBrush GetColor(this RemoteType value) {
			switch (value) {
				case RemoteType.Set: return brushSet;
				case RemoteType.Get: return brushGet;
				case RemoteType.Log: return brushLog;
				case RemoteType.Interval: return brushInt;
				case RemoteType.MemPos: return brushPos;
				default: return brushUnknown;
			}
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static RemoteType GetEnum(int value) {
			return EnumUtil.GetEnum<RemoteType>(value);
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static RemoteType GetEnum(string value) {
			return EnumUtil.GetEnum<RemoteType>(value);
		}

		/// <summary>
		/// 定義されたenumに含まれるか
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsDefined(object value) {
			return EnumUtil.IsDefined<RemoteType>(value);
		}
	}

	/// <summary>
	/// タイプのディクショナリ
	/// </summary>
	public class RemoteTypeDictionary : Dictionary<RemoteType, string> {
		public RemoteTypeDictionary() {
			foreach (RemoteType type in Enum.GetValues(typeof(RemoteType))) {
				Add(type, type.GetText());
			}
		}
	}

	/// <summary>
	/// リモート色のディクショナリ
	/// </summary>
	public class RemoteTypeColorDictionary : Dictionary<RemoteType, SolidColorBrush> {
		public RemoteTypeColorDictionary() {
			// GetColor runs once per member here, so the dictionary keeps one brush instance per
			// type for its whole lifetime.
			foreach (RemoteType type in Enum.GetValues(typeof(RemoteType))) {
				Add(type, type.GetColor());
			}
		}
	}
}
