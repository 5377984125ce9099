/*
 * Edits the device name. On each change it checks the name's UTF-8 byte length against
 * SettingsBasicRemote.DeviceNameMaxByte and sets or clears the error on DeviceName.
 */
using System.Text;

namespace DM2S
{
    public class EditDeviceNameVM : BindableBase
    {
        private string deviceName;

        public EditDeviceNameVM( string deviceName )
        {
            DeviceName = deviceName;
        }

        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
            set
            {
                if ( this.deviceName == value )
                {
                    return;
                }
                this.deviceName = value;
                OnPropertyChanged( nameof( this.DeviceName ) );
                // The byte count is computed from the name, so its change is raised along with it.
                OnPropertyChanged( nameof( this.DeviceNameByteCount ) );

                string errMsg = TextChecker.CheckByteCount( value, DeviceNameMaxByte, Encoding.UTF8 );
                // A non-empty message from the checker is treated as the error text.
                if ( errMsg != "" )
                {
                    SetError( nameof( this.DeviceName ), errMsg );
                    return;
                }
                ClearError( nameof( this.DeviceName ) );
            }
        }

        /// <summary>
        /// Counts UTF-8 bytes, not characters: "AB" gives 2, while "あい" gives 6.
        /// </summary>
        public int DeviceNameByteCount { get { return Encoding.UTF8.GetBytes( DeviceName ).Length; } }

        public int DeviceNameMaxByte { get { return SettingsBasicRemote.DeviceNameMaxByte; } }
    }
}
