/*
 * Holds the SMTP sending settings for remote mail as change-notifying properties and records
 * whether any of them changed. The constructor attaches its own handler to PropertyChanged before
 * calling Init. Each field starts as null, zero or false, so every default Init assigns differs
 * from it, raises a notification and leaves IsModified true. A caller that wants an unmodified
 * state must reset IsModified after construction or after calling Init.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace DM2S {
	/// <summary>
	/// リモートメールアカウント
	/// </summary>
	public class RemoteMailAccount : INotifyPropertyChanged {
		private string fromAddress;
		private string replyAddress;
		private string serverName;
		private SslType sslType;
		private int port;
		private bool isUseAuth;
		private string user;
		private string pass;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RemoteMailAccount() {
			// Subscribing before Init means every setter call that changes a value marks the
			// account modified, the initial defaults included.
			PropertyChanged += (sender, e) => EventPropertyChanged(e);
			Init();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init() {
			FromAddress = "";
			ReplyAddress = "";
			ServerName = "";
			SslType = SslType.None;
			// 587 is the standard mail submission port; Init sets it with SslType None and does
			// not derive either from the other.
			Port = 587;
			IsUseAuth = true;
			User = "";
			Pass = "";
		}

		/// <summary>
		/// 送信元アドレス
		/// </summary>
		public string FromAddress {
			get { return fromAddress; }
			set {
				// Assigning the current value returns early, so no notification fires and
				// IsModified keeps its state; strings compare by content.
				if (fromAddress == value) {
					return;
				}

				fromAddress = value;
				OnPropertyChanged(nameof(FromAddress));
			}
		}

		/// <summary>
		/// 返信先アドレス
		/// </summary>
		public string ReplyAddress {
			get { return replyAddress; }
			set {
				if (replyAddress == value) {
					return;
				}

				replyAddress = value;
				OnPropertyChanged(nameof(ReplyAddress));
			}
		}

		/// <summary>
		/// SMTP サーバ
		/// </summary>
		public string ServerName {
			get { return serverName; }
			set {
				if (serverName == value) {
					return;
				}

				serverName = value;
				OnPropertyChanged(nameof(ServerName));
			}
		}

		/// <summary>
		/// SSL
		/// </summary>
		public SslType SslType {
			get { return sslType; }
			set {
				if (sslType == value) {
					return;
				}

				sslType = value;
				OnPropertyChanged(nameof(SslType));
			}
		}

		/// <summary>
		/// ポート番号
		/// </summary>
		public int Port {
			get { return port; }
			set {
				if (port == value) {
					return;
				}

				port = value;
				OnPropertyChanged(nameof(Port));
			}
		}

		/// <summary>
		/// SMTP認証
		/// </summary>
		public bool IsUseAuth {
			get { return isUseAuth; }
			set {
				if (isUseAuth == value) {
					return;
				}

				isUseAuth = value;
				OnPropertyChanged(nameof(IsUseAuth));
			}
		}

		/// <summary>
		/// ユーザ
		/// </summary>
		public string User {
			get { return user; }
			set {
				if (user == value) {
					return;
				}

				user = value;
				OnPropertyChanged(nameof(User));
			}
		}

		/// <summary>
		/// パスワード
		/// </summary>
		public string Pass {
			get { return pass; }
			set {
				if (pass == value) {
					return;
				}

				pass = value;
				OnPropertyChanged(nameof(Pass));
			}
		}

		/// <summary>
		/// 変更通知
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// 変更通知
		/// </summary>
		/// <param name="propertyName"></param>
		private void OnPropertyChanged([CallerMemberName] string propertyName = "") {
			// With no subscribers the invoke is skipped, but the constructor always attaches at
			// least the IsModified handler.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// 設定内容の変更有無
		/// </summary>
		public bool IsModified { get; set; }

		/// <summary>
		/// 内容変更イベント
		/// </summary>
		/// <param name="e"></param>
		private void EventPropertyChanged(PropertyChangedEventArgs e) {
			// Any property name sets the flag; nothing in this class clears it, only a caller
			// writing IsModified.
			IsModified = true;
		}
	}
}
