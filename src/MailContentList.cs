using System.Collections.ObjectModel;

namespace DM2S {
	/// <summary>
	/// メール本文リスト
	/// </summary>
	public class MailContentList : ObservableCollection<MailContent> {
		/// <summary>
		/// メール要素数
		/// </summary>
		public readonly int size = 4;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MailContentList() {
			Clear();
		}

		/// <summary>
		/// 本文を置き換える
		/// </summary>
		/// <param name="newItem"></param>
		public void Replace(MailContent newItem) {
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
				Add(new MailContent(index));
			}
		}
	}
}
