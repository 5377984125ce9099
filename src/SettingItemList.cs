using System.Collections.ObjectModel;

namespace DM2S {
	/// <summary>
	/// ユーザ設定が反映されている項目リスト
	/// </summary>
	public class SettingItemList : ObservableCollection<SettingItem> {
	}
}
