using System;

namespace DM2S {
	/// <summary>
	/// CH1～CH4
	/// </summary>
	public class ChLink {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="index">配列番号</param>
		public ChLink(int index)
			: this(index, true) {
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="index">配列番号</param>
		/// <param name="isLink">有効/無効</param>
		public ChLink(int index, bool isLink) {
			Index = index;
			Number = index + 1;
			IsLink = isLink;
		}

		/// <summary>
		/// 配列番号
		/// </summary>
		public int Index { get; }

		/// <summary>
		/// CH番号
		/// </summary>
		public int Number { get; }

		/// <summary>
		/// 有効/無効
		/// </summary>
		public bool IsLink { get; }
	}
}
