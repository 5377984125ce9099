/*
 * Checks the basic settings model against the Dm2Stub device and the remote setting items built
 * from it. Fill sets a value that is not a default on every tab. The round trip writes one filled
 * model, clears it, reads it back and compares it field by field with a second filled model using
 * AssertSame. The Creator test checks the item count and selected items' names, value texts and
 * command texts. The dialog test checks how entered text becomes a value and under which property
 * an error is kept.
 */
using System.Linq;
using DM2S.IO.SettingItemListIO;
using DM2S.IO.SettingsBasicIO;
using Xunit;

namespace DM2S.Tests
{
    /// <summary>
    /// Basic settings (基本設定): the model written to the DM-2 stand-in and read back, the
    /// operating-mode refusal, the remote setting list built from the model, and the edit
    /// dialogs' value rules.
    /// </summary>
    public class SettingsBasicTests
    {
        [Fact]
        public void DmWriteThenReadRestoresEveryTab()
        {
            // The shared model is used, and Init clears anything an earlier test left in it.
            var model = Sys.SettingsBasic;
            model.Init();
            Fill(model);
            // A separate model filled the same way, so the comparison does not depend on the model
            // that is cleared and read back.
            var expected = new SettingsBasic();
            Fill(expected);

            using (new Dm2Stub(@"{""settings"":{""Sys.GetSerialNum"":""654321"",""Smtp.GetFrom"":""dm2@example.com""}}"))
            {
                var writer = new DmWriter(model);
                // Write also picks up the device's serial number and sender address, taken from
                // the device's own settings.
                Assert.Equal("", writer.Write());
                Assert.Equal("654321", writer.SerialNum);
                Assert.Equal("dm2@example.com", writer.MailAddress);

                // Cleared again, so every value compared later must have come from the read.
                model.Init();
                Assert.Equal("", new DmReader(model).Read());
            }

            // The comparison runs after the connection is closed; only the model's contents matter
            // from here.
            AssertSame(expected, model);
        }

        [Fact]
        public void DmWriterRefusesInOperatingMode()
        {
            var model = new SettingsBasic();
            Fill(model);
            // mode 1 is the operating mode, in which writing is refused.
            using (new Dm2Stub(new { mode = 1 }))
            {
                Assert.Equal("DM-2の動作モードが「稼働モード」に設定されています。設定の書き込みは「設定モード」のときのみ可能です。",
                    new DmWriter(model).Write());

                // Nothing reached the device: it still holds a fresh device's values.
                var read = new SettingsBasic();
                // Reading is still allowed in operating mode; only writing is refused.
                Assert.Equal("", new DmReader(read).Read());
                Assert.Equal(2, read.Other.RetryMax);
                Assert.Equal("", read.Teiki.MailRecipientList[0].MailAddress);
                Assert.Equal("", read.Remote.DeviceName);
            }
        }

        [Fact]
        public void CreatorBuildsOneItemPerSetting()
        {
            var model = new SettingsBasic();
            Fill(model);
            // The items are built from the model alone, with no device involved.
            SettingItemList list = new Creator(model).Create();

            // Teiki 5 + 3, Tuho 20 + 2 x 4 + 2, Data 5 + 3 + 4, Remote 2, Other 3.
            Assert.Equal(55, list.Count);

            // The recipient with index 3 is shown as (4) in the name but keeps 3 in the command.
            AssertItem(list, SettingType.Teiki, "メール宛先(4)", "c@example.com", "Teiki.SetRcpt=3,2,c@example.com,事務所");
            // The body's CRLF becomes %~ in the command and is dropped from the value text.
            AssertItem(list, SettingType.Teiki, "メール本文", "1行目2行目", "Teiki.SetBody=1行目%~2行目");
            AssertItem(list, SettingType.Teiki, "定期通知実行時刻", "7時", "Teiki.SetHour=7");
            // The recipient's channel links go into the command as the bit code 0x0005.
            AssertItem(list, SettingType.Tuho, "メール宛先(1-1)", "t@example.com", "Tuho.SetRcpt=0,1,0x0005,t@example.com,当直");
            AssertItem(list, SettingType.Tuho, "メール件名 CH2", "警報 CH2", "Tuho.SetSubj=1,警報 CH2");
            AssertItem(list, SettingType.Tuho, "接点入力判定時間", "0.6秒", "Tuho.SetCInTime=3");
            AssertItem(list, SettingType.Data, "送信インターバル", "30分", "Data.SetInterval=30");
            // The channel index 3 is shown as CH4 in the name.
            AssertItem(list, SettingType.Data, "メモリ初期化個数 CH4", "9999", "Data.SetMemMax=3,9999");
            AssertItem(list, SettingType.Remote, "受信インターバル", "6時間", "Rmt.SetInterval=360");
            AssertItem(list, SettingType.Remote, "基準時刻", "4時", "Rmt.SetBaseHour=4");
            // 12.5 V goes out in tenths as 125.
            AssertItem(list, SettingType.Other, "電源電圧低下しきい値", "12.5V", "Sys.SetBattLimit=125");
            // 120 seconds goes out as 12.
            AssertItem(list, SettingType.Other, "通信待ち時間", "120秒", "Sys.SetDelayTime=12");
        }

        [Fact]
        public void EditDialogsKeepTheEnteredValueAndFlagTheBoundText()
        {
            // 0.6 s is 3 units of 0.2 s, not 0.4 s.
            var tuho = new EditTuhoOtherVM(1, 0);
            // The value is set through the text property, as the bound text box would set it.
            tuho.CInTimeText = "0.6";
            Assert.False(tuho.HasErrors);
            Assert.Equal(0.6, tuho.CInTime, 6);

            // The error is kept under the text box's own binding path.
            var offset = new EditOtherOffsetTimeVM(0);
            // 3601 is outside the allowed range, and the error is kept under the text property,
            // not under OffsetTime.
            offset.OffsetTimeText = "3601";
            Assert.True(offset.HasErrors);
            Assert.Equal("数値が入力範囲を超えています", offset.GetErrors(nameof(offset.OffsetTimeText)).Cast<string>().Single());
            // A negative value is accepted, and valid text clears the earlier error.
            offset.OffsetTimeText = "-30";
            Assert.False(offset.HasErrors);
            Assert.Equal(-30, offset.OffsetTime);
        }

        /// <summary>Values on every tab, none of them a default.</summary>
        private static void Fill(SettingsBasic m)
        {
            // Recipients at indexes 0 and 3 are set on the Teiki tab, so the gaps between them
            // must also come back as they were.
            m.Teiki.MailRecipientList.Replace(new MailRecipient(0, "a@example.com", AddressType.To, "本社"));
            m.Teiki.MailRecipientList.Replace(new MailRecipient(3, "c@example.com", AddressType.Cc, "事務所"));
            // The CRLF in the body is what becomes %~ in the command text.
            m.Teiki.MailContent = new MailContent(0, "定期通知", "1行目\r\n2行目");
            m.Teiki.TeikiHour = 7;

            // A new ChLinkList links every channel; these two link CH1 + CH3 and CH4 only.
            var links = new ChLinkList();
            // Bits 0 and 2 set, so CH1 and CH3.
            links.ImportBitCode(0x5);
            m.Tuho.MailRecipientList.Replace(new MailRecipient(0, "t@example.com", AddressType.To, "当直", links));
            var links2 = new ChLinkList();
            links2.ImportBitCode(0x8);
            // A Bcc recipient with an empty note at index 12, linked to CH4 only through bit 3.
            m.Tuho.MailRecipientList.Replace(new MailRecipient(12, "u@example.com", AddressType.Bcc, "", links2));
            m.Tuho.MailContentList.Replace(new MailContent(1, "警報 CH2", "CH2 で警報\r\n確認してください"));
            m.Tuho.CInTime = 0.6;
            m.Tuho.CInSpan = 30;

            m.Data.MailRecipientList.Replace(new MailRecipient(2, "d@example.com", AddressType.To, "集計"));
            m.Data.Interval = DataInterval.M030;
            m.Data.BaseHour = 5;
            m.Data.IsUseLog = true;
            for (int i = 0; i < 4; i++)
            {
                // 100, 200 and 300 for CH1-CH3, and 9999 for CH4.
                m.Data.MemMaxList.Replace(new MemMax(i, i == 3 ? 9999 : (i + 1) * 100));
            }

            m.Remote.Interval = RemoteInterval.H006;
            m.Remote.BaseHour = 4;
            m.Remote.DeviceName = "局A";

            m.Other.RetryMax = 5;
            m.Other.BattLimit = 12.5;
            m.Other.DelayTime = 120;
            m.Other.OffsetTime = -30;
        }

        /// <summary>
        /// Compares each tab's values one by one, so a failure names the field that differs.
        /// </summary>
        private static void AssertSame(SettingsBasic e, SettingsBasic a)
        {
            AssertRecipients(e.Teiki.MailRecipientList, a.Teiki.MailRecipientList);
            Assert.Equal(e.Teiki.MailContent.Subject, a.Teiki.MailContent.Subject);
            Assert.Equal(e.Teiki.MailContent.Body, a.Teiki.MailContent.Body);
            Assert.Equal(e.Teiki.TeikiHour, a.Teiki.TeikiHour);

            AssertRecipients(e.Tuho.MailRecipientList, a.Tuho.MailRecipientList);
            // Subject and body are joined per item so the whole list compares in one assert.
            Assert.Equal(e.Tuho.MailContentList.Select(c => c.Subject + "|" + c.Body), a.Tuho.MailContentList.Select(c => c.Subject + "|" + c.Body));
            // Doubles are compared to 6 decimal places, so rounding in the device's units does not
            // fail the test.
            Assert.Equal(e.Tuho.CInTime, a.Tuho.CInTime, 6);
            Assert.Equal(e.Tuho.CInSpan, a.Tuho.CInSpan);

            AssertRecipients(e.Data.MailRecipientList, a.Data.MailRecipientList);
            Assert.Equal(e.Data.Interval, a.Data.Interval);
            Assert.Equal(e.Data.BaseHour, a.Data.BaseHour);
            Assert.Equal(e.Data.IsUseLog, a.Data.IsUseLog);
            Assert.Equal(e.Data.MemMaxList.Select(x => x.Value), a.Data.MemMaxList.Select(x => x.Value));

            Assert.Equal(e.Remote.Interval, a.Remote.Interval);
            Assert.Equal(e.Remote.BaseHour, a.Remote.BaseHour);
            Assert.Equal(e.Remote.DeviceName, a.Remote.DeviceName);

            Assert.Equal(e.Other.RetryMax, a.Other.RetryMax);
            Assert.Equal(e.Other.BattLimit, a.Other.BattLimit, 6);
            Assert.Equal(e.Other.DelayTime, a.Other.DelayTime);
            Assert.Equal(e.Other.OffsetTime, a.Other.OffsetTime);
        }

        private static void AssertRecipients(MailRecipientList e, MailRecipientList a)
        {
            Assert.Equal(e.Select(Text), a.Select(Text));
        }

        /// <summary>
        /// A recipient as one string, its channel links as the exported bit code, so two lists
        /// compare item by item.
        /// </summary>
        private static string Text(MailRecipient r)
        {
            return string.Join(",", r.Index, r.AddressType, r.MailAddress, r.Note, r.ChLinkList.ExportBitCode());
        }

        private static void AssertItem(SettingItemList list, SettingType type, string name, string valueText, string commandText)
        {
            // Single fails if no item, or more than one, has this type and name.
            SettingItem item = list.Single(i => i.SettingType == type && i.Name == name);
            Assert.Equal(valueText, item.ValueText);
            Assert.Equal(commandText, item.CommandText);
        }
    }
}
