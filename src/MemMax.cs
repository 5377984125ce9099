namespace DM2S {
	/// <summary>
	/// メモリの設定値
	/// </summary>
	public class MemMax {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="index">配列番号</param>
		public MemMax(int index)
			: this(index, 1000) {
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="index">配列番号</param>
		/// <param name="value">値</param>
		public MemMax(int index, int value) {
			Index = index;
			Number = index + 1;
			Value = value;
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
		/// 値
		/// </summary>
		public int Value { get; }

		/// <summary>
		/// 最大値
		/// </summary>
		public static int Max => 9999;

		/// <summary>
		/// 最小値
		/// </summary>
		public static int Min => 0;
	}
}
