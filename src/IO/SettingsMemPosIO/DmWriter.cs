/*
 * Writes the A and B memory positions of each RS-485 channel in a DeviceChList to the device.
 * Writing is allowed only when CheckActMode reports setting mode, and the device is disconnected
 * on every path after Connect.
 */
using System.Threading;
using System;

namespace DM2S.IO.SettingsMemPosIO {
    public class DmWriter : DmRwBase {
        private DmCmd dm;

        private DeviceChList model;

        //--コンストラクタ-----
        public DmWriter(DeviceChList model) {
            this.model = model;
            this.dm = DmCmd;
        }

        //--書き込む------------------------------
        public String Write() {
            String msg = "";
            msg = Connect();
            if (msg != "") return msg;
            msg = CheckActMode();
            if(msg != "") {
                if(dm.RetCode == DmRetCode.Ok) {
                    msg += "データ取得位置の編集は「設定モード」のときのみ可能です。";
                }
            }
            else {
                msg = WriteMemPos();
            }
            dm.Disconnect();
            return msg;
        }

        //--各CHのデータ取得位置（メモリ位置A/B）-----
        private String WriteMemPos() {
            int ch = 0;
            // ch counts every list entry, not only RS-485 ones, so an RS-485 channel in the third
            // entry is written as ch 2.
            foreach(DeviceCh devCh in model) {
                OnStatusInfo(this, "ch" + ch);
                if(devCh.ChType == ChType.Rs485) {
                    dm.Data.SetMemPos(ch, "A", devCh.MemPosA);
                    if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
                    dm.Data.SetMemPos(ch, "B", devCh.MemPosB);
                    if (dm.RetCode != DmRetCode.Ok) return dm.RetCode.GetMsg();
                }
                ch++;
                // The 500 ms pause follows every entry, including skipped non-RS-485 ones; an
                // error return exits before it.
                Thread.Sleep(500);
            }
            return "";
        }
    }
}
