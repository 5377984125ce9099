using System.Collections.ObjectModel;

namespace DM2S {
	/// <summary>
	/// メモリリスト
	/// </summary>
	public class MemMaxList : ObservableCollection<MemMax> {
		/// <summary>
		/// メモリ要素数
		/// </summary>
		private readonly int size = 4;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MemMaxList() {
			Clear();
		}

		/// <summary>
		/// メモリを置き換える
		/// </summary>
		/// <param name="newItem"></param>
		public void Replace(MemMax newItem) {
			if (newItem.Index >= Count) {
				return;
			}

			InsertItem(newItem.Index, newItem);
			RemoveAt(newItem.Index + 1);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public new void Clear() {
			base.Clear();
			for (var index = 0; index < size; ++index) {
				Add(new MemMax(index));
			}
		}
	}
}
