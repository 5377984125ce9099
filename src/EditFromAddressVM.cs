/*
 * Holds the sender address copied from the SMTP settings and checks it on every change. The result
 * goes into the base class error state that the dialog's HasErrors and LastError bindings read.
 * Each keystroke reaches the MailAddress setter through the PropertyChanged binding.
 */
using System.Text;

namespace DM2S
{
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressVM']/*" />
    public class EditFromAddressVM : BindableBase
    {
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressVM']/Function[@name='Constructor']/*" />
        public EditFromAddressVM(SettingsMailSmtp model)
        {
            // Assigning through the setter runs the same checks as typing, so a stored address
            // that fails them shows its error and disables OK when the dialog opens.
            this.MailAddress = model.MailAddress;
        }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressVM']/Function[@name='MailAddress']/*" />
        private string mailAddress;
        public string MailAddress
        {
            get { return mailAddress; }
            set
            {
                // Assigning the current value again returns before any notice or check, so the
                // error state stays as it was last computed.
                if (mailAddress == value)
                    return;
                mailAddress = value;

                this.OnPropertyChanged(nameof(MailAddress));
                // The byte count is announced before the checks, so the counter updates even for
                // rejected text. In UTF-8 an ASCII character is 1 byte and a Japanese character 3,
                // so "テスト" shows 9.
                this.OnPropertyChanged(nameof(MailAddressByteCount));

                string errMsg = "";
                // The byte limit is checked before the address format, and each failure returns at
                // once, so only the first failing check's message is stored.
                errMsg = TextChecker.CheckByteCount(MailAddress, this.MailAddressMaxByte, Encoding.UTF8);
                if (errMsg != "")
                {
                    this.SetError(nameof(MailAddress), errMsg);
                    return;
                }

                errMsg = TextChecker.CheckMailAddress(MailAddress);
                if (errMsg != "")
                {
                    this.SetError(nameof(MailAddress), errMsg);
                    return;
                }

                if (errMsg == "")
                {
                    this.ClearError(nameof(MailAddress));
                }
            }
        }
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressVM']/Function[@name='MailAddressByteCount']/*" />
        public int MailAddressByteCount { get { return Encoding.UTF8.GetBytes(this.MailAddress).Length; } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditFromAddressVM']/Function[@name='MailAddressMaxByte']/*" />
        public int MailAddressMaxByte { get { return SettingsMailSmtp.MailAddressMaxByte; } }
    
	}
}
