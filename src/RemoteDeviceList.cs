using System.Collections.Specialized;
using System.Collections.ObjectModel;

namespace DM2S {
	/// <summary>
	/// リモートデバイスリスト
	/// </summary>
	public class RemoteDeviceList : ObservableCollection<RemoteDevice> {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RemoteDeviceList() {
			CollectionChanged += (sender, e) => EventCollectionChanged(e);
		}

		/// <summary>
		/// リストに追加する
		/// </summary>
		/// <param name="item"></param>
		public void AddToLast(RemoteDevice item) {
			if (Count < MaxCount) {
				Add(item);
			}
		}

		/// <summary>
		/// アイテムを置き換える
		/// </summary>
		/// <param name="oldItem">古い設定内容</param>
		/// <param name="newItem">新しい設定内容</param>
		public void Replace(RemoteDevice oldItem, RemoteDevice newItem) {
			if (!Contains(oldItem)) {
				return;
			}

			Insert(IndexOf(oldItem), newItem);
			Remove(oldItem);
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
