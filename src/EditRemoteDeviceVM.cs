/*
 * Backs the remote device dialog in two modes. The parameterless constructor starts a new entry
 * from empty strings, and the other copies an existing RemoteDevice. The mode sets IsEditMode,
 * which the XAML binds to the address box's IsReadOnly, so an existing device keeps its address
 * while its serial number, name and memo stay editable. Each text setter announces the text and
 * its byte count, then checks it and stores at most one message per property in the base class
 * error state that disables OK.
 */
using System.Text;

namespace DM2S
{
	/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/*" />
    public class EditRemoteDeviceVM : BindableBase
    {
		/// <summary>
		/// Only the constructors set mode, to "NEW" or "EDIT". IsNewMode and IsEditMode both
		/// compare against "NEW", so any other value counts as edit.
		/// </summary>
		private string mode;

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='Constructor']/*" />
        public EditRemoteDeviceVM()
        {
            // Assigning empty strings through the setters runs each field's checks on empty text,
            // so anything the checks reject when empty is flagged before the user types.
            this.MailAddress = "";
            this.DeviceName = "";
            this.SerialNum = "";
            this.Memo = "";

            // The mode is set after the fields, which is harmless because no setter reads it and
            // the checks are the same in both modes.
            this.mode = "NEW";
        }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='Constructor']/*" />
		public EditRemoteDeviceVM(RemoteDevice model)
        {
            // Copied values go through the same setters as typed text, so a stored value that
            // fails a check disables OK from the start.
            this.MailAddress = model.MailAddress;
            this.DeviceName = model.DeviceName;
            this.SerialNum = model.SerialNum;
            this.Memo = model.Memo;

            this.mode = "EDIT";
        }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='IsNewMode']/*" />
        public bool IsNewMode { get { return (this.mode == "NEW"); } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='IsEditMode']/*" />
        public bool IsEditMode { get { return (this.mode != "NEW"); } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='MailAddress']/*" />
        private string mailAddress;
        public string MailAddress
        {
            get { return mailAddress; }
            set
            {
                // An unchanged value returns before notifying or checking, so its earlier error,
                // if any, stays.
                if (mailAddress == value)
                    return;
                mailAddress = value;

                this.OnPropertyChanged(nameof(MailAddress));
                // The counter is announced before the checks so it also updates for text that will
                // be rejected.
                this.OnPropertyChanged(nameof(MailAddressByteCount));

                string errMsg = "";
                // The byte limit comes from RemoteDevice and is checked before the address format.
                // The first failure returns, so only its message is stored.
                errMsg = TextChecker.CheckByteCount(this.mailAddress, this.MailAddressMaxByte, Encoding.UTF8);
                if (errMsg != "")
                {
                    this.SetError(nameof(MailAddress), errMsg);
                    return;
                }

                errMsg = TextChecker.CheckMailAddress(this.mailAddress);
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
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='MailAddressByteCount']/*" />
        public int MailAddressByteCount { get { return Encoding.UTF8.GetBytes(this.MailAddress).Length; } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='MailAddressMaxByte']/*" />
        public int MailAddressMaxByte { get { return RemoteDevice.MailAddressMaxByte; } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='DeviceName']/*" />
        private string deviceName;
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                // As in the other setters, re-assigning the same name skips both the notices and
                // the check.
                if (deviceName == value)
                    return;
                deviceName = value;

                this.OnPropertyChanged(nameof(this.DeviceName));
                this.OnPropertyChanged(nameof(this.DeviceNameByteCount));

                string errMsg = "";
                // The device name has only a byte limit, so any characters are allowed within
                // DeviceNameMaxByte UTF-8 bytes; ten Japanese characters count 30.
                errMsg = TextChecker.CheckByteCount(deviceName, DeviceNameMaxByte, Encoding.UTF8);
                if (errMsg != "")
                {
                    this.SetError(nameof(DeviceName), errMsg);
                    return;
                }
                if (errMsg == "")
                {
                    this.ClearError(nameof(DeviceName));
                }
            }
        }
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='DeviceNameByteCount']/*" />
        public int DeviceNameByteCount { get { return Encoding.UTF8.GetBytes(this.DeviceName).Length; } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='DeviceNameMaxByte']/*" />
        public int DeviceNameMaxByte { get { return RemoteDevice.DeviceNameMaxByte; } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='SerialNum']/*" />
        private string serialNum;
        public string SerialNum
        {
            get { return serialNum; }
            set
            {
                if (serialNum == value)
                    return;
                serialNum = value;

                this.OnPropertyChanged(nameof(SerialNum));
                this.OnPropertyChanged(nameof(SerialNumByteCount));

                string errMsg = "";
                // The byte limit runs before CheckWideChar, so a serial number that is both too
                // long and contains wide characters reports only the length message.
                errMsg = TextChecker.CheckByteCount(serialNum, SerialNumMaxByte, Encoding.UTF8);
                if (errMsg != "")
                {
                    this.SetError(nameof(SerialNum), errMsg);
                    return;
                }

                errMsg = TextChecker.CheckWideChar(serialNum);
                if (errMsg != "")
                {
                    this.SetError(nameof(SerialNum), errMsg);
                    return;
                }

                if (errMsg == "")
                {
                    this.ClearError(nameof(SerialNum));
                }
            }
        }
		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='SerialNumByteCount']/*" />
        public int SerialNumByteCount { get { return Encoding.UTF8.GetBytes(SerialNum).Length; } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='SerialNumMaxByte']/*" />
        public int SerialNumMaxByte { get { return RemoteDevice.SerialNumMaxByte; } }

		/// <include file="Documents/CodeComments.xml" path="Comments/Class[@name='EditRemoteDeviceVM']/Function[@name='Memo']/*" />
        private string memo;
        public string Memo
        {
            get { return memo; }
            set
            {
                if (memo == value)
                    return;
                // The memo has no checks and no byte count, so it never adds to HasErrors; it only
                // notifies.
                memo = value;
                this.OnPropertyChanged(nameof(Memo));
            }
        }
    }
}
