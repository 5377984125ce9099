/*
 * Edits the values held in a SettingsMailPop model: server name, port, user and pass. Each setter
 * stores the new text and raises change notifications for it and for any derived byte count. It
 * then validates the text and reports the result through SetError or ClearError under the
 * property's name. Invalid text is kept so the user can correct it. Port changes only when the
 * port text passes every check.
 */
namespace DM2S
{
    public class EditPopVM : BindableBase
    {
        private string serverName;
        private string portText;
        private string user;
        private string pass;

        public EditPopVM( SettingsMailPop model )
        {
            ServerName = model.ServerName;
            // The port is turned into text so that it passes through the same validation as typed
            // input.
            PortText = model.Port.ToString();
            User = model.User;
            Pass = model.Pass;
        }

        public string ServerName
        {
            get
            {
                return this.serverName;
            }
            set
            {
                if ( this.serverName == value )
                {
                    return;
                }
                this.serverName = value;
                OnPropertyChanged( nameof( this.ServerName ) );
                // ServerNameByteCount is derived from ServerName, so it must be re-announced
                // whenever the name changes.
                OnPropertyChanged( nameof( this.ServerNameByteCount ) );

                string propertyName = nameof( this.ServerName );

                string checkResult = "";

                // サーバ名文字数(バイト数)チェック
                checkResult = TextChecker.CheckByteCount(this.ServerName, this.ServerNameMaxByte, System.Text.Encoding.UTF8);

                // TextChecker returns an empty string when a check passes. The byte-count check
                // runs first, so an over-long name reports only that message and skips the format
                // check.
                if ( checkResult != "" )
                {
                    SetError( propertyName, checkResult );
                    return;
                }

                // サーバ名形式チェック
                checkResult = TextChecker.CheckServerName( this.ServerName );
                if ( checkResult != "" )
                {
                    SetError( propertyName, checkResult );
                    return;
                }

                if ( checkResult == "" )
                {
                    ClearError( propertyName );
                }

            }
        }

        /// <summary>
        /// Counts UTF-8 bytes, not characters: "abc" is 3 bytes, and the single character "あ" is
        /// also 3 bytes.
        /// </summary>
        public int ServerNameByteCount { get { return System.Text.Encoding.UTF8.GetBytes( this.ServerName ).Length; } }

        public int ServerNameMaxByte { get { return SettingsMailPop.ServerNameMaxByte; } }

        public string PortText
        {
            get
            {
                return this.portText;
            }
            set
            {
                if ( this.portText == value )
                {
                    return;
                }
                this.portText = value;
                OnPropertyChanged( nameof( this.PortText ) );

                int tempValue;
                string propertyName = nameof( this.PortText );
                if ( value == "" )
                {
                    SetError( propertyName, "値が入力されていません" );
                    return;
                }
                // Text such as "110.5", or a number beyond the int range, fails here with the
                // not-recognised message.
                if ( false == int.TryParse( value, out tempValue ) )
                {
                    SetError( propertyName, "数値として認識できません" );
                    return;
                }
                if ( tempValue < PortMin || PortMax < tempValue )
                {
                    SetError( propertyName, "数値が入力範囲を超えています" );
                    return;
                }
                ClearError( propertyName );

                // Port is set only after every check passes, so rejected text leaves the last
                // accepted port in place.
                Port = tempValue;

            }
        }

        public int Port { get; private set; }

        public int PortMax { get { return SettingsMailPop.PortMax; } }
        public int PortMin { get { return SettingsMailPop.PortMin; } }


        public string User
        {
            get
            {
                return this.user;
            }
            set
            {
                if ( this.user == value )
                {
                    return;
                }
                this.user = value;
                OnPropertyChanged( nameof(this.User) );
                OnPropertyChanged( nameof(this.UserByteCount) );

                // User入力文字数(バイト数)チェック
                string checkResult = "";

                checkResult = TextChecker.CheckByteCount(this.User, this.UserMaxByte, System.Text.Encoding.UTF8);

                if ( checkResult != "" )
                {
                    // The literal "User" equals nameof(User). Keep the two equal if the property
                    // is renamed, or the error will be filed under a different key than the
                    // property's.
                    SetError( "User", checkResult );
                    return;
                }

                if ( checkResult == "" )
                {
                    ClearError( "User" );
                }

            }
        }

        /// <summary>
        /// Uses the same UTF-8 byte count as the server name and is compared against UserMaxByte by
        /// the setter's check.
        /// </summary>
        public int UserByteCount { get { return System.Text.Encoding.UTF8.GetBytes( this.User ).Length; } }

        public int UserMaxByte { get { return SettingsMailPop.UserMaxByte; } }

        public string Pass
        {
            get
            {
                return this.pass;
            }
            set
            {
                if ( this.pass == value )
                {
                    return;
                }
                this.pass = value;
                OnPropertyChanged( nameof( this.Pass ) );
                OnPropertyChanged( nameof( this.PassByteCount ) );

                // パス入力文字数(バイト数)チェック
                string checkResult = "";

                checkResult = TextChecker.CheckByteCount(this.Pass, this.PassMaxByte, System.Text.Encoding.UTF8);

                if ( checkResult != "" )
                {
                    // As with User, this key is a literal that must stay equal to the property
                    // name.
                    SetError( "Pass", checkResult );
                    return;
                }

                if ( checkResult == "" )
                {
                    ClearError( "Pass" );
                }

            }
        }

        public int PassByteCount { get { return System.Text.Encoding.UTF8.GetBytes( this.Pass ).Length; } }

        public int PassMaxByte { get { return SettingsMailPop.PassMaxByte; } }

    }
}
