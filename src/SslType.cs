using System;
using System.Collections.Generic;

namespace DM2S {
	/// <summary>
	/// SSLの使い方
	/// </summary>
	public enum SslType {
		None,
		StartTls,
		SslTls,
	}

	/// <summary>
	/// SSL
	/// </summary>
	public static class SslTypeExt {
		/// <summary>
		/// 説明
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetText(this SslType value) {
			switch (value) {
				case SslType.None: return "なし";
				case SslType.StartTls: return "StartTLS";
				case SslType.SslTls: return "SSL/TLS";
				default: return "";
			}
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static SslType GetEnum(int value) {
			return EnumUtil.GetEnum<SslType>(value);
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static SslType GetEnum(string value) {
			return EnumUtil.GetEnum<SslType>(value);
		}

		/// <summary>
		/// 定義されたenumに含まれるか
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsDefined(object value) {
			return EnumUtil.IsDefined<SslType>(value);
		}
	}

	/// <summary>
	/// SSLのディクショナリ
	/// </summary>
	public class SslTypeDictionary : Dictionary<SslType, string> {
		public SslTypeDictionary() {
			foreach (SslType type in Enum.GetValues(typeof(SslType))) {
				Add(type, type.GetText());
			}
		}
	}
}
