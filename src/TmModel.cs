using System;
using System.Collections.Generic;

namespace DM2S {
	/// <summary>
	/// 機種
	/// </summary>
	public enum TmModel {
		SD1M,
		SD4M,
		SD4MLV4A,
		SD31M,
		SD32MW,
		SD32MW4,
		SD32MW6,
	}

	/// <summary>
	/// 機種
	/// </summary>
	public static class TmModelExt {
		/// <summary>
		/// 説明
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetText(this TmModel value) {
			switch (value) {
				case TmModel.SD1M: return "SD1Mシリーズ";
				case TmModel.SD4M: return "SD4Mシリーズ";
				case TmModel.SD4MLV4A: return "SD4M-LV4A";
				case TmModel.SD31M: return "SD31Mシリーズ";
				case TmModel.SD32MW: return "SD32M-W";
				case TmModel.SD32MW4: return "SD32M-W4/WK/WKP";
				case TmModel.SD32MW6: return "SD32M-W6";
				default: return "";
			}
		}

		/// <summary>
		/// マルチのタイプ
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static TmMultiMode GetMultiMode(this TmModel value) {
			switch (value) {
				case TmModel.SD1M: return TmMultiMode.Normal;
				case TmModel.SD4M: return TmMultiMode.Normal;
				case TmModel.SD4MLV4A: return TmMultiMode.Normal;
				default: return TmMultiMode.Multi;
			}
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static TmModel GetEnum(int value) {
			return EnumUtil.GetEnum<TmModel>(value);
		}

		/// <summary>
		/// 型を変換する
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>変換したenum</returns>
		public static TmModel GetEnum(string value) {
			return EnumUtil.GetEnum<TmModel>(value);
		}

		/// <summary>
		/// 定義されたenumに含まれるか
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsDefined(object value) {
			return EnumUtil.IsDefined<TmModel>(value);
		}
	}

	/// <summary>
	/// 機種のディクショナリ
	/// </summary>
	public class TmModelDictionary : Dictionary<TmModel, string> {
		public TmModelDictionary() {
			foreach (TmModel model in Enum.GetValues(typeof(TmModel))) {
				Add(model, model.GetText());
			}
		}
	}
}
