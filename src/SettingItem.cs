namespace DM2S {
	/// <summary>
	/// ユーザ設定が反映されている項目
	/// </summary>
	public class SettingItem {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="settingType"></param>
		/// <param name="name"></param>
		/// <param name="valueText"></param>
		/// <param name="detailText"></param>
		/// <param name="commandText"></param>
		public SettingItem(SettingType settingType, string name, string valueText, string detailText, string commandText) {
			IsUse = false;
			SettingType = settingType;
			Name = name;
			ValueText = valueText;
			DetailText = detailText;
			CommandText = commandText;
		}

		/// <summary>
		/// 有効
		/// </summary>
		public bool IsUse { get; set; }

		/// <summary>
		/// 設定の種類
		/// </summary>
		public SettingType SettingType { get; }

		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// 設定値
		/// </summary>
		public string ValueText { get; }

		/// <summary>
		/// 内容の説明
		/// </summary>
		public string DetailText { get; }

		/// <summary>
		/// コマンド文字列
		/// </summary>
		public string CommandText { get; }
	}
}
