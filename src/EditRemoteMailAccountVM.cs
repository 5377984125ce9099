/*
 * Backs the mail server account dialog. It copies the server name, the SSL type chosen from
 * SslTypeDef, the port, and optional authentication credentials from a RemoteMailAccount. Only the
 * server name and port are checked. The port is edited as text and parsed into Port, which changes
 * only when the text passes. SslType, IsUseAuth, User and Pass only notify, and turning off
 * IsUseAuth disables their boxes without clearing them.
 */
using MailKit.Security;

namespace DM2S
{
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/*" />
	public class EditRemoteMailAccountVM : BindableBase
	{
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='SslTypeDef']/*" />
        public SslTypeDictionary SslTypeDef { get; } = new SslTypeDictionary();

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='Constructor']/*" />
		public EditRemoteMailAccountVM(RemoteMailAccount model)
		{
			// Assigning through the setter runs CheckServerName on the stored name as the dialog
			// opens.
			this.ServerName = model.ServerName;
			this.SslType = model.SslType;
			// The port is kept as text so input that doesn't parse can stay in the box with an
			// error. The setter then parses it back into Port.
			this.PortText = model.Port.ToString();
			this.IsUseAuth = model.IsUseAuth;
			this.User = model.User;
			this.Pass = model.Pass;
		}

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='ServerName']/*" />
		private string serverName;
		public string ServerName
		{ 
			get { return serverName; } 
			set 
            {
				if (serverName == value)
					return;
				serverName = value;

				this.OnPropertyChanged(nameof(ServerName));

				string propertyName = nameof(ServerName);
				string errMsg = "";

				// CheckServerName is the only check for the server name; no separate empty or
				// byte-length check is done here.
				errMsg = TextChecker.CheckServerName(ServerName);
				if (errMsg != "")
				{
					SetError(propertyName, errMsg);
					return;
				}

				if (errMsg == "")
				{
					this.ClearError(propertyName);
				}
			} 
		}

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='SslType']/*" />
		private SslType sslType;
		public SslType SslType { get { return sslType; } set { if (sslType == value) return; sslType = value; this.OnPropertyChanged(nameof(SslType)); } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='PortText']/*" />
		private string portText;
		public string PortText
		{
			get { return portText; }
			set
			{
				if (portText == value)
					return;
				portText = value;

                this.OnPropertyChanged(nameof(PortText));

				int num;
				string propertyName = nameof(PortText);
				// The checks run in order: empty, then unparseable, then out of range. "587"
				// passes, "abc" fails TryParse, and "65536" parses but exceeds PortMax 65535.
				if (value == "")
				{
					SetError(propertyName, "値が入力されていません");
					return;
				}
				else if (int.TryParse(value, out num) == false)
				{
					SetError(propertyName, "数値として認識できません");
					return;
				}
				else if ((num < PortMin) || (PortMax < num))
				{
					SetError(nameof(PortText), "数値が入力範囲を超えています");
					return;
				}
				else
				{
					ClearError(propertyName);
					// Port changes only here, after the error is cleared. Typing "25" and then
					// "99999" leaves Port at 25 while the range error shows.
					this.Port = num;
				}

			}
		}

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='Port']/*" />
		public int Port { get; private set; }
		
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='PortMax']/*" />
		public int PortMax { get { return 65535; } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='PortMin']/*" />
		public int PortMin { get { return 0; } }
		

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='IsUseAuth']/*" />
		private bool isUseAuth;
		public bool IsUseAuth { get { return isUseAuth; } set { if (isUseAuth == value) return; isUseAuth = value; this.OnPropertyChanged(nameof(IsUseAuth)); } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='User']/*" />
		private string user;
		public string User { get { return user; } set { if (user == value) return; user = value; this.OnPropertyChanged(nameof(User)); } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAccountVM']/Function[@name='Pass']/*" />
		private string pass;
		public string Pass { get { return pass; } set { if (pass == value) return; pass = value; this.OnPropertyChanged(nameof(Pass)); } }
	}
}
