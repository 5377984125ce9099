using System.Collections.ObjectModel;

namespace DM2S {
	/// <summary>
	/// アドレスリスト
	/// </summary>
	public class MailRecipientList : ObservableCollection<MailRecipient> {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="size"></param>
		public MailRecipientList(int size) {
			this.size = size;
			Clear();
		}

		/// <summary>
		/// メール要素数
		/// </summary>
		private readonly int size;

		/// <summary>
		/// アドレスを置き換える
		/// </summary>
		/// <param name="newItem"></param>
		public void Replace(MailRecipient newItem) {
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
				Add(new MailRecipient(index));
			}
		}
	}
}
