/*
 * Loads mail account settings from the connected device into a SettingsMail model, SMTP fields
 * first and then POP fields. Read connects through the base class, clears the model, and runs
 * ReadSmtp and then ReadPop. Every getter is followed by a check of dm.RetCode, and the first
 * non-Ok code ends the whole read and becomes the returned message.
 */
using System;

namespace DM2S.IO.SettingsMailIO {
    public class DmReader : DmRwBase {
        private DmCmd dm;

        private SettingsMail model;

        //--コンストラクタ-----
        public DmReader(SettingsMail model) {
            this.model = model;
            // dm holds the base class's DmCmd, so every getter and the final Disconnect go through
            // the same command object.
            this.dm = DmCmd;
        }

        //--読み込む------------------------------
        public String Read() {
            String msg = "";
            msg = Connect();
            // A failed Connect returns before Clear, so the model keeps its previous values and no
            // Disconnect is issued.
            if (msg != "") return msg;
            // Clearing happens before any getter, so a failure midway leaves a cleared model
            // holding only the fields read up to that point.
            model.Clear();
            msg = ReadSmtp();
            if(msg == "") {
                msg = ReadPop();
            }
            // Runs whether the SMTP and POP reads succeeded or not, as long as Connect succeeded.
            dm.Disconnect();
            return msg;
        }

        //--Smtp------------------------------
        private String ReadSmtp() {
            OnStatusInfo(this, "Smtp");
            model.Smtp.MailAddress = dm.Smtp.GetFrom();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Smtp.ServerName = dm.Smtp.GetServerName();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Smtp.Port = dm.Smtp.GetPort();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Smtp.IsUseAuth = dm.Smtp.GetIsUseAuth();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Smtp.User = dm.Smtp.GetUser();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Smtp.Pass = dm.Smtp.GetPass();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Smtp.IsUsePopUser = dm.Smtp.GetIsUsePopUser();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            return "";
        }

        //--Pop------------------------------
        private String ReadPop() {
            OnStatusInfo(this, "Pop");
            model.Pop.ServerName = dm.Pop.GetServerName();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Pop.Port = dm.Pop.GetPort();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Pop.User = dm.Pop.GetUser();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            model.Pop.Pass = dm.Pop.GetPass();
            if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
            return "";
        }
    }
}
