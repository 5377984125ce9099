using System.Collections.ObjectModel;

namespace DM2S {
	/// <summary>
	/// CH有効/無効リスト
	/// </summary>
	public class ChLinkList : ObservableCollection<ChLink> {
		/// <summary>
		/// CH要素数
		/// </summary>
		private readonly int size = 4;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ChLinkList() {
			Clear();
		}

		/// <summary>
		/// CH有効/無効
		/// </summary>
		/// <param name="newItem"></param>
		public void Replace(ChLink newItem) {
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
				Add(new ChLink(index));
			}
		}

		/// <summary>
		/// ビットコードに変換
		/// </summary>
		/// <returns></returns>
		public uint ExportBitCode() {
			var bit = 1u;
			var code = 0u;
			foreach (var ch in this) {
				if (ch.IsLink) {
					code |= bit;
				}

				bit <<= 1;
			}

			return code;
		}

		/// <summary>
		/// ビットコードから変換
		/// </summary>
		/// <param name="code"></param>
		public void ImportBitCode(uint code) {
			var bit = 1u;
			for (var index = 0; index < Count; ++index) {
				Replace(new ChLink(index, (code & bit) != 0));
				bit <<= 1;
			}
		}
	}
}
