/*
 * Defines data recording intervals whose values are minute counts from 5 to 1440, gives each a
 * display text, and passes int and string conversion and definition checks to EnumUtil.
 * DataIntervalDictionary builds its value-to-text map from every enum member, so a new member also
 * needs a GetText case or its text comes out empty.
 */
using System;
using System.Collections.Generic;

namespace DM2S {
	/// <summary>
	/// データの収録間隔
	/// </summary>
	public enum DataInterval {
		/// <summary>
		/// Each value is the interval in minutes, e.g. H002 = 120 pairs with the text 2時間 in
		/// GetText.
		/// </summary>
		M005 = 5,
		M010 = 10,
		M015 = 15,
		M020 = 20,
		M030 = 30,
		H001 = 60,
		H002 = 120,
		H004 = 240,
		H006 = 360,
		H012 = 720,
		H024 = 1440,
	}

	/// <summary>
	/// データの収録間隔
	/// </summary>
	public static class DataIntervalExt {
		/// <summary>
		/// 説明
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetText(this DataInterval value) {
			switch (value) {
				case DataInterval.M005: return "5分";
				case DataInterval.M010: return "10分";
				case DataInterval.M015: return "15分";
				case DataInterval.M020: return "20分";
				case DataInterval.M030: return "30分";
				case DataInterval.H001: return "1時間";
				case DataInterval.H002: return "2時間";
				case DataInterval.H004: return "4時間";
				case DataInterval.H006: return "6時間";
				case DataInterval.H012: return "12時間";
				case DataInterval.H024: return "24時間";
				// A value outside the members, such as an integer 45 cast to the enum, yields an
				// empty string rather than an exception.
				default: return "";
			}
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static DataInterval GetEnum(int value) {
			return EnumUtil.GetEnum<DataInterval>(value);
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static DataInterval GetEnum(string value) {
			return EnumUtil.GetEnum<DataInterval>(value);
		}

		/// <summary>
		/// 定義されたenumに含まれるか
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsDefined(object value) {
			return EnumUtil.IsDefined<DataInterval>(value);
		}
	}

	/// <summary>
	/// タイプのディクショナリ
	/// </summary>
	public class DataIntervalDictionary : Dictionary<DataInterval, string> {
		public DataIntervalDictionary() {
			// Walks every member, and member values are distinct, so each Add gets a new key and
			// the dictionary ends with eleven entries.
			foreach (DataInterval interval in Enum.GetValues(typeof(DataInterval))) {
				Add(interval, interval.GetText());
			}
		}
	}
}
