namespace DM2S {
	/// <summary>
	/// リモートログのデバイス履歴
	/// </summary>
	public class RemoteDevice {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RemoteDevice() {
			MailAddress = "";
			DeviceName = "";
			SerialNum = "";
			Memo = "";
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="mailAddress"></param>
		/// <param name="deviceName"></param>
		/// <param name="serialNum"></param>
		/// <param name="memo"></param>
		public RemoteDevice(string mailAddress, string deviceName, string serialNum, string memo) {
			MailAddress = mailAddress;
			DeviceName = deviceName;
			SerialNum = serialNum;
			Memo = memo;
		}

		/// <summary>
		/// メールアドレスの最大サイズ
		/// </summary>
		public static int MailAddressMaxByte => 55;

		/// <summary>
		/// 表示名の最大サイズ
		/// </summary>
		public static int DeviceNameMaxByte => 55;

		/// <summary>
		/// シリアルNOの最大サイズ
		/// </summary>
		public static int SerialNumMaxByte => 10;

		/// <summary>
		/// メールアドレス
		/// </summary>
		public string MailAddress { get; }

		/// <summary>
		/// 表示名
		/// </summary>
		public string DeviceName { get; }

		/// <summary>
		/// シリアルNO
		/// </summary>
		public string SerialNum { get; }

		/// <summary>
		/// 備考
		/// </summary>
		public string Memo { get; }
	}
}
