/*
 * Edits a RemoteMailAccount's from and reply addresses and checks each on every change into the
 * base class error state that disables OK. There is no byte limit here. Instead, an empty address
 * gets its own message before the format check runs.
 */
namespace DM2S
{
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressVM']/*" />
	public class EditRemoteMailAddressVM : BindableBase
	{
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressVM']/Function[@name='Constructor']/*" />
		public EditRemoteMailAddressVM(RemoteMailAccount model)
		{
			// Assigning through the setters checks the stored addresses at once, so a blank or
			// malformed one is flagged when the dialog opens.
			this.FromAddress = model.FromAddress;
			this.ReplyAddress = model.ReplyAddress;
		}

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressVM']/Function[@name='FromAddress']/*" />
		private string fromAddress;
		public string FromAddress
		{
			get { return fromAddress; }
			set
			{
				if (this.fromAddress == value)
					return;
				this.fromAddress = value;
				OnPropertyChanged(nameof(FromAddress));

				string errMsg = "";

				// Empty text is caught before CheckMailAddress with a message that names the from
				// address, so the user can tell which box is blank.
				if (this.FromAddress == "")
				{
					errMsg = "差出人メールアドレスが入力されていません。";
					SetError(nameof(FromAddress), errMsg);
					return;
				}

				errMsg = TextChecker.CheckMailAddress(this.FromAddress);
				if (errMsg != "")
				{
					SetError(nameof(FromAddress), errMsg);
					return;
				}

				if (errMsg == "")
				{
					this.ClearError(nameof(FromAddress));
				}
			}
		}

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteMailAddressVM']/Function[@name='ReplyAddress']/*" />
		private string replyAddress;
		public string ReplyAddress
		{
			get { return replyAddress; }
			set
			{
                if (this.replyAddress == value)
                    return;
                this.replyAddress = value;
                OnPropertyChanged(nameof(ReplyAddress));

                string errMsg = "";

                // The reply address follows the same order, and the two properties keep separate
                // errors, so fixing one leaves the other's message in place.
                if (this.ReplyAddress == "")
                {
                    errMsg = "返信先メールアドレスが入力されていません。";
                    SetError(nameof(ReplyAddress), errMsg);
                    return;
                }

                errMsg = TextChecker.CheckMailAddress(this.ReplyAddress);
                if (errMsg != "")
                {
                    SetError(nameof(ReplyAddress), errMsg);
                    return;
                }

                if (errMsg == "")
                {
                    this.ClearError(nameof(ReplyAddress));
                }
			}
		}
	}
}
