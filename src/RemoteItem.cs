using System;

namespace DM2S {
	/// <summary>
	/// リモートログ内容
	/// </summary>
	public class RemoteItem {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="timestamp"></param>
		/// <param name="remoteType"></param>
		/// <param name="detail"></param>
		/// <param name="command"></param>
		/// <param name="device"></param>
		public RemoteItem(DateTime timestamp, RemoteType remoteType, string detail, string command, RemoteDevice device) {
			Timestamp = timestamp;
			RemoteType = remoteType;
			DetailText = detail;
			CommandList = command;
			Device = new RemoteDevice(device.MailAddress, device.DeviceName, device.SerialNum, device.Memo);
		}

		/// <summary>
		/// 設定日
		/// </summary>
		public DateTime Timestamp { get; }

		/// <summary>
		/// 設定の種類
		/// </summary>
		public RemoteType RemoteType { get; }

		/// <summary>
		/// 設定内容の説明
		/// </summary>
		public string DetailText { get; }

		/// <summary>
		/// DM-2のコマンド列
		/// </summary>
		public string CommandList { get; }

		/// <summary>
		/// リモート先デバイス情報
		/// </summary>
		public RemoteDevice Device { get; }
	}
}
