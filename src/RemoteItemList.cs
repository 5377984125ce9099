using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace DM2S {
	/// <summary>
	/// リモートログリスト
	/// </summary>
	public class RemoteItemList : ObservableCollection<RemoteItem> {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RemoteItemList() {
			CollectionChanged += (sender, e) => EventCollectionChanged(e);
		}

		/// <summary>
		/// リストの先頭に追加する
		/// </summary>
		/// <param name="item"></param>
		public void AddToTop(RemoteItem item) {
			Insert(0, item);
			while (Count > MaxCount) {
				RemoveAt(Count - 1);
			}
		}

		/// <summary>
		/// リストに追加する
		/// </summary>
		/// <param name="item"></param>
		public void AddToLast(RemoteItem item) {
			if (Count < MaxCount) {
				Add(item);
			}
		}

		/// <summary>
		/// 履歴の最大数
		/// </summary>
		public int MaxCount => 1000;

		/// <summary>
		/// 設定内容の変更有無
		/// </summary>
		public bool IsModified { get; set; }

		/// <summary>
		/// 内容変更イベント
		/// </summary>
		/// <param name="e"></param>
		private void EventCollectionChanged(NotifyCollectionChangedEventArgs e) {
			IsModified = true;
		}
	}
}
