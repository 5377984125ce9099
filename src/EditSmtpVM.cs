/*
 * View model for editing SMTP settings. The constructor copies a SettingsMailSmtp model into
 * bindable properties. Each text setter stores the text, raises change notices, then validates it
 * and records or clears an error under the property's own name. Byte-count properties are derived
 * from UTF-8 and announced together with their text, so a counter in the view updates as the user
 * types. Port is the parsed result of PortText and changes only when that text passes every check.
 */
using System.Text;

namespace DM2S
{
    public class EditSmtpVM : BindableBase
    {
        private string serverName;
        private string portText;
        private bool isUseAuth;
        private bool isUsePopUser;
        private string user;
        private string pass;

        /// <summary>
        /// Assigning through the setters runs the same validation on the model's values. A stored
        /// port outside the range therefore leaves Port at 0 and PortText flagged.
        /// </summary>
        public EditSmtpVM(SettingsMailSmtp model)
        {
            ServerName = model.ServerName;
            PortText = model.Port.ToString();
            IsUseAuth = model.IsUseAuth;
            isUsePopUser = model.IsUsePopUser;
            User = model.User;
            Pass = model.Pass;
        }

        public string ServerName
        {
            get
            {
                return serverName;
            }

            set
            {
                if (serverName == value)
                {
                    return;
                }

                serverName = value;
                OnPropertyChanged("ServerName");
                OnPropertyChanged("ServerNameByteCount");

                // Checks stop at the first failure: byte length first, then the server-name
                // format. The error is cleared only when both pass.
                string key = "ServerName";
                string err = "";
                err = TextChecker.CheckByteCount(ServerName, ServerNameMaxByte, Encoding.UTF8);
                if (err != "")
                {
                    SetError(key, err);
                    return;
                }

                err = TextChecker.CheckServerName(ServerName);
                if (err != "")
                {
                    SetError(key, err);
                    return;
                }

                if (err == "")
                {
                    ClearError(key);
                }
            }
        }

        public int ServerNameByteCount
        {
            // Counts UTF-8 bytes, not characters: the three-character name サーバ counts 9.
            get { return Encoding.UTF8.GetBytes(ServerName).Length; }
        }

        public int ServerNameMaxByte
        {
            get { return SettingsMailSmtp.ServerNameMaxByte; }
        }

        public string PortText
        {
            get
            {
                return portText;
            }

            set
            {
                if (portText == value)
                {
                    return;
                }

                portText = value;
                OnPropertyChanged("PortText");

                // Empty text, text int.TryParse rejects, and numbers outside PortMin..PortMax each
                // set their own message and leave Port at its last valid value.
                int v;
                string key = "PortText";
                if (value == "")
                {
                    SetError(key, "値が入力されていません");
                    return;
                }

                if (!int.TryParse(value, out v))
                {
                    SetError(key, "数値として認識できません");
                    return;
                }
                else
                {
                    if (v < PortMin || PortMax < v)
                    {
                        SetError(key, "数値が入力範囲を超えています");
                        return;
                    }
                }

                ClearError(key);
                // Port is written only here, after all checks pass; "587" sets Port to 587 only if
                // 587 lies within PortMin..PortMax.
                Port = v;
            }
        }

        /// <summary>
        /// Read-only outside the class; the PortText setter is its only writer.
        /// </summary>
        public int Port { get; private set; }

        public int PortMax
        {
            get { return SettingsMailSmtp.PortMax; }
        }

        public int PortMin
        {
            get { return SettingsMailSmtp.PortMin; }
        }

        /// <summary>
        /// Plain flag with no validation, just a change notice when the value differs.
        /// </summary>
        public bool IsUseAuth
        {
            get
            {
                return isUseAuth;
            }

            set
            {
                if (isUseAuth == value)
                {
                    return;
                }

                isUseAuth = value;
                OnPropertyChanged("IsUseAuth");
            }
        }

        public bool IsUsePopUser
        {
            get
            {
                return isUsePopUser;
            }

            set
            {
                if (isUsePopUser == value)
                {
                    return;
                }

                isUsePopUser = value;
                OnPropertyChanged("IsUsePopUser");
            }
        }

        public string User
        {
            get
            {
                return user;
            }

            set
            {
                if (user == value)
                {
                    return;
                }

                user = value;
                OnPropertyChanged("User");
                OnPropertyChanged("UserByteCount");

                // User and Pass are checked only against their UTF-8 byte limits from
                // SettingsMailSmtp.
                string err = "";
                err = TextChecker.CheckByteCount(User, UserMaxByte, Encoding.UTF8);
                if (err != "")
                {
                    SetError("User", err);
                    return;
                }

                if (err == "")
                {
                    ClearError("User");
                }
            }
        }

        public int UserByteCount
        {
            get { return Encoding.UTF8.GetBytes(User).Length; }
        }

        public int UserMaxByte
        {
            get { return SettingsMailSmtp.UserMaxByte; }
        }

        public string Pass
        {
            get
            {
                return pass;
            }

            set
            {
                if (pass == value)
                {
                    return;
                }

                pass = value;
                OnPropertyChanged("Pass");
                OnPropertyChanged("PassByteCount");

                string err = "";
                err = TextChecker.CheckByteCount(Pass, PassMaxByte, Encoding.UTF8);
                if (err != "")
                {
                    SetError("Pass", err);
                    return;
                }

                if (err == "")
                {
                    ClearError("Pass");
                }
            }
        }

        public int PassByteCount
        {
            get { return Encoding.UTF8.GetBytes(Pass).Length; }
        }

        public int PassMaxByte
        {
            get { return SettingsMailSmtp.PassMaxByte; }
        }
    }
}
