/*
 * Defines measuring intervals valued in minutes and converts them to and from a four-character
 * code: three zero-padded digits plus M or H. GetEnum(string) and IsDefined first try EnumUtil,
 * then fall back to that code through TryParse, so they accept what EnumUtil accepts as well as
 * device codes. Two dictionaries list the intervals offered per model group; the multi list is a
 * subset of the normal one.
 */
using System;
using System.Collections.Generic;

namespace DM2S {
	/// <summary>
	/// 計測間隔
	/// </summary>
	public enum TmInterval {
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
	/// 計測間隔
	/// </summary>
	public static class TmIntervalExt {
		/// <summary>
		/// 説明
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetText(this TmInterval value) {
			var val = (int) value;
			// Below 60 the code counts minutes, from 60 up it counts whole hours: M015 gives
			// "015M", and H012 (720) gives 720 / 60 = "012H".
			if (val < (int) TmInterval.H001) {
				return $"{val:D3}M";
			}

			return $"{val / 60:D3}H";
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TmInterval GetEnum(int value) {
			return EnumUtil.GetEnum<TmInterval>(value);
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TmInterval GetEnum(string value) {
			if (EnumUtil.IsDefined<TmInterval>(value)) {
				return EnumUtil.GetEnum<TmInterval>(value);
			}

			// Code fallback; e.g. "002H" parses to 2 × 60 = 120, which is H002.
			if (TryParse(value, out var tmInterval)) {
				return tmInterval;
			}

			// Reached only when neither the EnumUtil check nor the code parse accepts the text.
			throw new ArgumentOutOfRangeException();
		}

		/// <summary>
		/// 定義されたenumに含まれるか
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsDefined(object value) {
			if (EnumUtil.IsDefined<TmInterval>(value)) {
				return true;
			}

			// Only strings get the code fallback; an integer that is no member value, such as 45,
			// returns false here.
			if (value.GetType() != typeof(string)) {
				return false;
			}

			return TryParse((string) value, out _);
		}

		/// <summary>
		/// 文字列から変換する
		/// </summary>
		/// <param name="text"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private static bool TryParse(string text, out TmInterval value) {
			value = TmInterval.H001;
			if (text.Length < 4) {
				return false;
			}

			var str = text.Substring(0, 3);
			// The fourth character is the unit. Any character other than H, M included, leaves the
			// number as minutes, so "010X" still yields M010.
			var mh = text.Substring(3, 1);
			var val = 0;
			if (int.TryParse(str, out val) == false) {
				return false;
			}

			if (mh == "H") {
				val *= 60;
			}

			// Rejects numbers that are not member values, e.g. "045M" gives 45 and fails.
			if (EnumUtil.IsDefined<TmInterval>(val) == false) {
				return false;
			}

			value = EnumUtil.GetEnum<TmInterval>(val);
			return true;
		}
	}

	/// <summary>
	/// 計測間隔のディクショナリ
	/// </summary>
	public abstract class TmIntervalDictionary : Dictionary<TmInterval, string> {
	}

	/// <summary>
	/// SD1M/4Mのディクショナリ
	/// </summary>
	public class TmNormalIntervalDictionary : TmIntervalDictionary {
		public TmNormalIntervalDictionary() {
			// Explicit adds fix which intervals appear and in what order; this list has all eleven
			// members.
			Action<TmInterval> add = interval => { Add(interval, interval.GetText()); };

			add(TmInterval.M005);
			add(TmInterval.M010);
			add(TmInterval.M015);
			add(TmInterval.M020);
			add(TmInterval.M030);
			add(TmInterval.H001);
			add(TmInterval.H002);
			add(TmInterval.H004);
			add(TmInterval.H006);
			add(TmInterval.H012);
			add(TmInterval.H024);
		}
	}

	/// <summary>
	/// SD31M/32Mのディクショナリ
	/// </summary>
	public class TmMultiIntervalDictionary : TmIntervalDictionary {
		public TmMultiIntervalDictionary() {
			Action<TmInterval> add = interval => { Add(interval, interval.GetText()); };

			// The multi-mode list leaves out 5, 15 and 20 minutes and 4 hours, so it has seven
			// entries.
			add(TmInterval.M010);
			add(TmInterval.M030);
			add(TmInterval.H001);
			add(TmInterval.H002);
			add(TmInterval.H006);
			add(TmInterval.H012);
			add(TmInterval.H024);
		}
	}
}
