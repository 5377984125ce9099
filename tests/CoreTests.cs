using System;
using System.IO;
using DM2S.IO;
using DM2S.IO.LogIO;
using Xunit;

namespace DM2S.Tests
{
    /// <summary>
    /// The core layer: DmCmd against the DM-2 stand-in, the cache and settings files written by
    /// each FileWriter and read back by its FileReader, and the log record decoder.
    /// </summary>
    public class CoreTests
    {
        /// <summary>Opens the port the way every IO class does (DmRwBase.Connect).</summary>
        private class Probe : DmRwBase
        {
            /// <summary>
            /// Returns Connect's text unchanged; the test treats an empty string as a working
            /// connection.
            /// </summary>
            public string Open()
            {
                return Connect();
            }

            /// <summary>
            /// Exposes the protected DmCmd, so the test sends commands over the connection Open
            /// made.
            /// </summary>
            public DmCmd Cmd
            {
                get { return DmCmd; }
            }
        }

        /// <summary>
        /// Shared by the writers and the asserts. It also equals the timestamp the decoder must
        /// produce from UmRecord.
        /// </summary>
        private static readonly DateTime When = new DateTime(2025, 1, 2, 3, 4, 5);

        [Fact]
        public void DmCmdSetThenGetReturnsTheValue()
        {
            using (var stub = new Dm2Stub())
            {
                var probe = new Probe();
                Assert.Equal("", probe.Open());
                DmCmd dm = probe.Cmd;
                try
                {
                    // Each set is checked through RetCode and then read back over the same
                    // connection.
                    dm.Sys.SetRetryMax(7);
                    Assert.Equal(DmRetCode.Ok, dm.RetCode);
                    Assert.Equal(7, dm.Sys.GetRetryMax());

                    // The index is given both to SetRcpt and to the recipient; the note contains a
                    // comma to test the device format.
                    dm.Teiki.SetRcpt(3, new MailRecipient(3, "a@example.com", AddressType.Cc, "田中, 事務所"));
                    Assert.Equal(DmRetCode.Ok, dm.RetCode);
                    MailRecipient r = dm.Teiki.GetRcpt(3);
                    Assert.Equal(DmRetCode.Ok, dm.RetCode);
                    Assert.Equal("a@example.com", r.MailAddress);
                    Assert.Equal(AddressType.Cc, r.AddressType);

                    dm.Tuho.SetSubject(2, "警報, CH3");
                    // The body's CRLF line breaks must come back unchanged.
                    dm.Teiki.SetBody("1行目\r\n2行目\r\n");
                    Assert.Equal("警報, CH3", dm.Tuho.GetSubject(2));
                    Assert.Equal("1行目\r\n2行目\r\n", dm.Teiki.GetBody());
                    // Notes may hold commas (the edit dialog allows them).
                    Assert.Equal("田中, 事務所", r.Note);
                }
                finally
                {
                    // Disconnecting in finally releases the port even when an assert fails, before
                    // the stub is disposed.
                    dm.Disconnect();
                }
            }
        }

        [Fact]
        public void SettingsBasicFileRoundTrip()
        {
            // Each section gets values that differ from a new object's. Each assert on the fresh
            // object then shows that the field passed through the file.
            var m = new SettingsBasic();
            // Replace stores the recipient under its own index 1, which is why it is read back
            // with [1].
            m.Teiki.MailRecipientList.Replace(new MailRecipient(1, "a@example.com", AddressType.Cc, "備考"));
            m.Teiki.MailContent = new MailContent(0, "定時", "本文\r\n2行目");
            m.Teiki.TeikiHour = 7;
            var links = new ChLinkList();
            // The link set is compared by its exported bit code, not by decoding it.
            links.ImportBitCode(0x4);
            m.Tuho.MailRecipientList.Replace(new MailRecipient(4, "b@example.com", AddressType.Bcc, "", links));
            m.Tuho.MailContentList.Replace(new MailContent(3, "警報", "CH4"));
            m.Tuho.CInTime = 1.4;
            m.Tuho.CInSpan = 3;
            m.Data.Interval = DataInterval.M030;
            m.Data.BaseHour = 5;
            m.Data.IsUseLog = true;
            m.Data.MemMaxList.Replace(new MemMax(2, 99));
            m.Remote.Interval = RemoteInterval.H006;
            m.Remote.BaseHour = 4;
            m.Remote.DeviceName = "局A";
            m.Other.RetryMax = 5;
            m.Other.BattLimit = 12.5;
            m.Other.DelayTime = 120;
            // A negative offset checks that signed values survive the file.
            m.Other.OffsetTime = -30;

            var b = new SettingsBasic();
            RoundTrip(f => new IO.SettingsBasicIO.FileWriter(m, f).Write(), f => new IO.SettingsBasicIO.FileReader(b, f).Read());

            Assert.Equal("a@example.com", b.Teiki.MailRecipientList[1].MailAddress);
            Assert.Equal(AddressType.Cc, b.Teiki.MailRecipientList[1].AddressType);
            Assert.Equal("本文\r\n2行目", b.Teiki.MailContent.Body);
            Assert.Equal(7, b.Teiki.TeikiHour);
            Assert.Equal(AddressType.Bcc, b.Tuho.MailRecipientList[4].AddressType);
            Assert.Equal(m.Tuho.MailRecipientList[4].ChLinkList.ExportBitCode(), b.Tuho.MailRecipientList[4].ChLinkList.ExportBitCode());
            Assert.Equal("警報", b.Tuho.MailContentList[3].Subject);
            Assert.Equal(3, b.Tuho.CInSpan);
            Assert.Equal(DataInterval.M030, b.Data.Interval);
            Assert.Equal(5, b.Data.BaseHour);
            Assert.True(b.Data.IsUseLog);
            Assert.Equal(99, b.Data.MemMaxList[2].Value);
            Assert.Equal(RemoteInterval.H006, b.Remote.Interval);
            Assert.Equal("局A", b.Remote.DeviceName);
            Assert.Equal(5, b.Other.RetryMax);
            Assert.Equal(120, b.Other.DelayTime);
            Assert.Equal(-30, b.Other.OffsetTime);
            Assert.Equal(12.5, b.Other.BattLimit);
            // 1.4 s is sent to the DM-2 as 7 units of 0.2 s.
            Assert.Equal(7, b.Tuho.CInTimeValue);
        }

        /// <summary>
        /// The password holds &amp;, &lt; and &gt;, so the .xml file must escape them for the read
        /// to give the same text.
        /// </summary>
        [Fact]
        public void SettingsMailFileRoundTrip()
        {
            var m = new SettingsMail();
            m.Smtp.MailAddress = "dm2@example.com";
            m.Smtp.ServerName = "smtp.example.com";
            // A port that no default would give, so a match shows the value was stored.
            m.Smtp.Port = 2587;
            // Off, since the reader starts from on: off shows the flags are really stored.
            m.Smtp.IsUseAuth = false;
            m.Smtp.IsUsePopUser = false;
            m.Smtp.User = "user";
            m.Smtp.Pass = "p&<ss>";
            m.Pop.ServerName = "pop.example.com";
            m.Pop.Port = 995;
            m.Pop.User = "popuser";
            m.Pop.Pass = "poppass";

            var b = new SettingsMail();
            RoundTrip(f => new IO.SettingsMailIO.FileWriter(m, f).Write(), f => new IO.SettingsMailIO.FileReader(b, f).Read());

            Assert.Equal("dm2@example.com", b.Smtp.MailAddress);
            Assert.Equal("smtp.example.com", b.Smtp.ServerName);
            Assert.Equal(2587, b.Smtp.Port);
            Assert.False(b.Smtp.IsUseAuth);
            Assert.False(b.Smtp.IsUsePopUser);
            Assert.Equal("user", b.Smtp.User);
            Assert.Equal("p&<ss>", b.Smtp.Pass);
            Assert.Equal("pop.example.com", b.Pop.ServerName);
            Assert.Equal(995, b.Pop.Port);
            Assert.Equal("popuser", b.Pop.User);
            Assert.Equal("poppass", b.Pop.Pass);
        }

        [Fact]
        public void SettingsApFileRoundTrip()
        {
            // Both enum fields get non-first members, so a reader left at defaults would fail the
            // asserts.
            var m = new SettingsAp();
            m.ApName = "apn.example.jp";
            m.PDPType = PDPType.Ppp;
            m.AuthType = ApAuthType.Chap;
            m.User = "apuser";
            m.Pass = "appass";

            var b = new SettingsAp();
            RoundTrip(f => new IO.SettingsApIO.FileWriter(m, f).Write(), f => new IO.SettingsApIO.FileReader(b, f).Read());

            Assert.Equal("apn.example.jp", b.ApName);
            Assert.Equal(PDPType.Ppp, b.PDPType);
            Assert.Equal(ApAuthType.Chap, b.AuthType);
            Assert.Equal("apuser", b.User);
            Assert.Equal("appass", b.Pass);
        }

        [Fact]
        public void DeviceStatusFileRoundTrip()
        {
            var m = new DeviceStatus();
            m.LastUpdate = When;
            m.SerialNum = "A12345";
            m.Version = "Ver1.02";
            // The calendar is one day before LastUpdate, so a swap of the two dates would fail.
            m.Calendar = When.AddDays(-1);
            m.BattValue = 12.3;
            m.IsActMode = true;

            var b = new DeviceStatus();
            RoundTrip(f => new IO.DeviceStatusIO.FileWriter(m, f).Write(), f => new IO.DeviceStatusIO.FileReader(b, f).Read());

            Assert.Equal(When, b.LastUpdate);
            Assert.Equal("A12345", b.SerialNum);
            Assert.Equal("Ver1.02", b.Version);
            Assert.Equal(When.AddDays(-1), b.Calendar);
            Assert.Equal(12.3, b.BattValue);
            Assert.True(b.IsActMode);
        }

        [Fact]
        public void DeviceChListFileRoundTrip()
        {
            var m = new DeviceChList();
            m.LastUpdate = When;
            m.SerialNum = "A12345";
            // Only channels 1 and 3 are set, yet the list read back has four entries; the detail
            // with a line break must survive.
            m.Replace(new DeviceCh(1, ChType.CInB, "接点状態：「接」"));
            m.Replace(new DeviceCh(3, ChType.Rs485, "接続端末：データロガー\nS/N = 123456"));

            var b = new DeviceChList();
            RoundTrip(f => new IO.DeviceChListIO.FileWriter(m, f).Write(), f => new IO.DeviceChListIO.FileReader(b, f).Read());

            Assert.Equal(When, b.LastUpdate);
            Assert.Equal("A12345", b.SerialNum);
            Assert.Equal(4, b.Count);
            Assert.Equal(ChType.CInB, b[1].ChType);
            Assert.Equal("接点状態：「接」", b[1].Detail);
            Assert.Equal(ChType.Rs485, b[3].ChType);
            Assert.Equal("接続端末：データロガー\nS/N = 123456", b[3].Detail);
        }

        [Fact]
        public void LogFileRoundTrip()
        {
            var reader = new LogCodeReader();
            var m = new LogList();
            // The three records are decoded first, so the file holds one entry of each kind.
            m.Add(reader.ReadLine(UmRecord));
            m.Add(reader.ReadLine(TmRecord));
            m.Add(reader.ReadLine(CInRecord));
            m.LastUpdate = new DateTime(2025, 1, 2, 3, 4, 0);
            m.SerialNum = "A12345";

            var b = new LogList();
            string first = null;
            // The first output is captured inside the write step, because RoundTrip deletes its
            // file before returning.
            RoundTrip(f => { string e = new FileWriter(m, f).Write(); first = File.ReadAllText(f); return e; },
                f => new FileReader(b, false, f).Read());

            Assert.Equal(m.LastUpdate, b.LastUpdate);
            Assert.Equal("A12345", b.SerialNum);
            Assert.Equal(3, b.Count);
            // Entries come back in the order they were added, so index 2 is the CIn record.
            Assert.Equal(LogContent.CInDetect3, b[2].Content);
            Assert.Equal(TmInterval.H002, ((LogTm)b[1]).IntervalB);
            string again = TestPaths.TempFile(".csv");
            try
            {
                // Writing the read-back list must give the very same text as the first write.
                Assert.Equal("", new FileWriter(b, again).Write());
                Assert.Equal(first, File.ReadAllText(again));

                // A file without the header is refused and the list held stays.
                File.WriteAllText(again, "abc");
                // The reader returns this message for a file without a header, and the held count
                // stays 3.
                Assert.Equal("テキストの解析に失敗しました。", new FileReader(b, false, again).Read());
                Assert.Equal(3, b.Count);
            }
            finally
            {
                File.Delete(again);
            }
        }

        [Fact]
        public void SimInfoFileRoundTrip()
        {
            // The numbers are stored as strings, so the leading zero of the MSISDN must be kept.
            var m = new SimInfo();
            m.LastUpdate = When;
            m.SerialNum = "A12345";
            m.MSISDN = "09012345678";
            m.IMSI = "440101234567890";
            m.ICCID = "8981100012345678901";

            var b = new SimInfo();
            RoundTrip(f => new IO.SimInfoIO.FileWriter(m, f).Write(), f => new IO.SimInfoIO.FileReader(b, f).Read());

            Assert.Equal(When, b.LastUpdate);
            Assert.Equal("A12345", b.SerialNum);
            Assert.Equal("09012345678", b.MSISDN);
            Assert.Equal("440101234567890", b.IMSI);
            Assert.Equal("8981100012345678901", b.ICCID);
        }

        [Fact]
        public void RemoteDeviceListFileRoundTrip()
        {
            var m = new RemoteDeviceList();
            // AddToLast fixes the order that indexes 0 and 1 check after the read.
            m.AddToLast(new RemoteDevice("d1@example.com", "局A", "A00001", "メモ"));
            m.AddToLast(new RemoteDevice("d2@example.com", "局B", "A00002", ""));

            var b = new RemoteDeviceList();
            RoundTrip(f => new IO.RemoteDeviceListIO.FileWriter(m, f).Write(), f => new IO.RemoteDeviceListIO.FileReader(b, f).Read());

            Assert.Equal(2, b.Count);
            Assert.Equal("d1@example.com", b[0].MailAddress);
            Assert.Equal("局A", b[0].DeviceName);
            Assert.Equal("A00001", b[0].SerialNum);
            Assert.Equal("メモ", b[0].Memo);
            Assert.Equal("d2@example.com", b[1].MailAddress);
        }

        [Fact]
        public void RemoteItemListFileRoundTrip()
        {
            var device = new RemoteDevice("d1@example.com", "局A", "A00001", "");
            var m = new RemoteItemList();
            // Each item carries its device; the second command list holds a CRLF that must
            // survive.
            m.AddToLast(new RemoteItem(When, RemoteType.Interval, "周期 1時間", "Rmt.SetInterval=60", device));
            m.AddToLast(new RemoteItem(When.AddHours(1), RemoteType.Get, "設定取得", "Sys.GetVer\r\nSys.GetCal", device));

            var b = new RemoteItemList();
            RoundTrip(f => new IO.RemoteItemListIO.FileWriter(m, f).Write(), f => new IO.RemoteItemListIO.FileReader(b, f).Read());

            Assert.Equal(2, b.Count);
            Assert.Equal(When, b[0].Timestamp);
            Assert.Equal(RemoteType.Interval, b[0].RemoteType);
            Assert.Equal("周期 1時間", b[0].DetailText);
            Assert.Equal("Rmt.SetInterval=60", b[0].CommandList);
            Assert.Equal("局A", b[0].Device.DeviceName);
            Assert.Equal(RemoteType.Get, b[1].RemoteType);
            Assert.Equal("Sys.GetVer\r\nSys.GetCal", b[1].CommandList);
        }

        [Fact]
        public void RemoteMailAccountFileRoundTrip()
        {
            var m = new RemoteMailAccount();
            m.FromAddress = "from@example.com";
            m.ReplyAddress = "reply@example.com";
            m.ServerName = "smtp.example.com";
            m.SslType = SslType.StartTls;
            m.Port = 2525;
            m.IsUseAuth = false;
            m.User = "user";
            m.Pass = "pass";

            // The write step adds "plain" to the writer's result when the file holds the password
            // as bare element text, and RoundTrip's empty-string check then fails.
            var b = new RemoteMailAccount();
            // The password is kept out of the file as plain text.
            RoundTrip(f => new IO.RemoteMailAccountIO.FileWriter(m, f).Write() + (File.ReadAllText(f).Contains(">pass<") ? "plain" : ""),
                f => new IO.RemoteMailAccountIO.FileReader(b, f).Read());

            Assert.Equal("from@example.com", b.FromAddress);
            Assert.Equal("reply@example.com", b.ReplyAddress);
            Assert.Equal("smtp.example.com", b.ServerName);
            Assert.Equal(SslType.StartTls, b.SslType);
            Assert.Equal(2525, b.Port);
            Assert.False(b.IsUseAuth);
            Assert.Equal("user", b.User);
            // The reader still gives back the original password, so whatever the writer stores
            // must turn back into it.
            Assert.Equal("pass", b.Pass);
        }

        // A UM record: error, mail send NG, SMTP timeout, 12.3 V, ch 2, antenna 16, group 3, mail 4, retry 5.
        private const string UmRecord = "250102030405,01,02,05,1031,1113,7B,02,10,03,04,05,--";
        // A TM record: interval set OK on ch 1, command 1, A every 10 min, B every 2 h (unit flags 01).
        private const string TmRecord = "250102040000,00,03,08,0044,----,78,01,--,01,0A,02,01";
        // A main-unit record: CIn detected on ch 2 (content 21 on ch 2 is CIn detection 3).
        private const string CInRecord = "------------,00,01,05,0021,----,--,02,--,--,--,--,--";

        [Fact]
        public void LogCodeReaderDecodesRecords()
        {
            var reader = new LogCodeReader();

            // The reader picks the record subclass from the record itself; IsType fails the test
            // for any other type.
            var um = Assert.IsType<LogUm>(reader.ReadLine(UmRecord));
            Assert.Equal(When, um.Timestamp);
            Assert.Equal(LogLv.Error, um.Level);
            Assert.Equal(LogEvent.Tuho, um.Event);
            Assert.Equal(LogContent.MailSendNg, um.Content);
            Assert.Equal(LogDetail.ErrSmtpTimeout, um.Detail);
            Assert.Equal(12.3, um.BattValue);
            Assert.Equal(2, um.Ch);
            Assert.Equal(16, um.AntLv);
            Assert.Equal(3, um.GroupIndex);
            Assert.Equal(4, um.MailIndex);
            Assert.Equal(5, um.RetryIndex);

            var tm = Assert.IsType<LogTm>(reader.ReadLine(TmRecord));
            Assert.Equal(LogEvent.Tm, tm.Event);
            Assert.Equal(LogContent.TmIntervalOk, tm.Content);
            // A field written as dashes decodes to null, as with the TM record's detail here.
            Assert.Null(tm.Detail);
            Assert.Equal(1, tm.CmdIndex);
            Assert.Equal(TmInterval.M010, tm.IntervalA);
            Assert.Equal(TmInterval.H002, tm.IntervalB);

            var cin = reader.ReadLine(CInRecord);
            // The main-unit record has no timestamp or battery, so both come back null.
            Assert.Null(cin.Timestamp);
            Assert.Equal(LogContent.CInDetect3, cin.Content);
            Assert.Null(cin.BattValue);

            // A line with only four fields gives null rather than an exception.
            Assert.Null(reader.ReadLine("250102030405,01,02,05"));
        }

        /// <summary>Writes a temporary file, reads it back; both must succeed.</summary>
        private static void RoundTrip(Func<string, string> write, Func<string, string> read)
        {
            // A new unique name each call, so tests never share a file.
            string file = TestPaths.TempFile(".xml");
            try
            {
                // Write comes first, since the read needs the file; both return error text, empty
                // on success.
                Assert.Equal("", write(file));
                Assert.Equal("", read(file));
            }
            finally
            {
                // Deleted in finally, so a failed assert leaves no file behind.
                File.Delete(file);
            }
        }
    }
}
