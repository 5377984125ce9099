/*
 * Sends a SettingsMail model's SMTP fields and then its POP fields to the connected device. Write
 * connects and requires CheckActMode to return an empty string before any setter runs, then calls
 * WriteSmtp and WritePop. After every setter dm.RetCode is checked, and the first non-Ok code
 * stops the write and becomes the returned message. An empty return means every field was sent.
 */
using System;

namespace DM2S.IO.SettingsMailIO {
    public class DmWriter : DmRwBase {
        private DmCmd dm;

        private SettingsMail model;

        //--コンストラクタ-----
        public DmWriter(SettingsMail model) {
            this.model = model;
            this.dm = DmCmd;
        }

        //--書き込む------------------------------
        public String Write() {
            String msg = "";
            msg = Connect();
            if (msg != "") return msg;
            msg = CheckActMode();
            // A non-empty CheckActMode result with an Ok return code means the device answered but
            // is not in setting mode, so a note is appended saying settings can only be written in
            // setting mode. With a non-Ok code the message is returned as it is.
            if(msg != "") {
                if(dm.RetCode == DmRetCode.Ok) {
                    msg += "設定の書き込みは「設定モード」のときのみ可能です。";
                }
            }
            else {
                msg = WriteSmtp();
                if(msg == "") {
                    msg = WritePop();
                }
            }
            // Reached on every path after a successful Connect, including a failed mode check.
            dm.Disconnect();
            return msg;
        }

        //--Smtp------------------------------
        private String WriteSmtp() {
            OnStatusInfo(this, "Smtp");
            dm.Smtp.SetFrom(model.Smtp.MailAddress);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Smtp.SetServerName(model.Smtp.ServerName);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Smtp.SetPort(model.Smtp.Port);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Smtp.SetIsUseAuth(model.Smtp.IsUseAuth);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Smtp.SetUser(model.Smtp.User);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Smtp.SetPass(model.Smtp.Pass);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Smtp.SetIsUsePopUser(model.Smtp.IsUsePopUser);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            return "";
        }

        //--Pop------------------------------
        private String WritePop() {
            OnStatusInfo(this, "Pop");
            dm.Pop.SetServerName(model.Pop.ServerName);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Pop.SetPort(model.Pop.Port);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Pop.SetUser(model.Pop.User);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            dm.Pop.SetPass(model.Pop.Pass);
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            return "";
        }
    }
}
