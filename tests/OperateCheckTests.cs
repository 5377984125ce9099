/*
 * Checks how the status, channel, SIM and antenna readers fill the shared models in Sys from a
 * Dm2Stub device, and what they return when it refuses or fails. Each test clears the Sys model it
 * reads into, starts a Dm2Stub with a JSON or object state, then calls a DmReader or DmFunc. An
 * empty returned string means success; any other return is the message shown to the user. The
 * antenna test also checks progress reporting while the device holds its final answer back.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace DM2S.Tests
{
    /// <summary>
    /// J6-J8, J10 動作確認: status, channels, antenna and SIM read from the DM-2 (the cache file
    /// round trips are in CoreTests).
    /// </summary>
    public class OperateCheckTests
    {
        /// <summary>
        /// Channel detail texts end each line with the platform newline, so expected strings are
        /// built with this rather than a literal "\r\n".
        /// </summary>
        private static readonly string NL = Environment.NewLine;

        [Fact]
        public void StatusReadFillsDeviceStatus()
        {
            // Sys.DeviceStatus is shared by every test, so it is cleared first; otherwise the
            // LastUpdate check could pass on a value left by an earlier read.
            Sys.DeviceStatus.Clear();
            using (var stub = new Dm2Stub(@"{""version"":""DM-2 Ver2.05"",""calendar"":""24/03/05 06:07:08"",
                ""batt"":123,""mode"":1,""settings"":{""Sys.GetSerialNum"":""654321""}}"))
            {
                var status = Sys.DeviceStatus;
                // The reader is fully qualified because several IO namespaces each define a
                // DmReader.
                Assert.Equal("", new IO.DeviceStatusIO.DmReader(status).Read());
                Assert.Equal("654321", status.SerialNum);
                Assert.Equal("DM-2 Ver2.05", status.Version);
                // The calendar text is read as yy/MM/dd HH:mm:ss, so "24/03/05 06:07:08" becomes
                // 2024-03-05 06:07:08.
                Assert.Equal(new DateTime(2024, 3, 5, 6, 7, 8), status.Calendar);
                // The device reports the voltage in tenths: 123 becomes 12.3.
                Assert.Equal(12.3, status.BattValue);
                // mode 1 is the operating mode, the same value that makes the other readers refuse
                // with the 稼働モード message.
                Assert.True(status.IsActMode);
                Assert.NotNull(status.LastUpdate);
            }
        }

        [Fact]
        public void ChannelsReadTypeAndDetail()
        {
            // Clearing the shared list matters here because SerialNum and LastUpdate are asserted
            // after the read.
            Sys.DeviceChList.Clear();
            // CH1: RS485 with a multi-block logger; CH2 closed, CH3 open; CH4: RS485 whose
            // line is broken (no logger: Tm.Login answers NG:90).
            using (var stub = new Dm2Stub(@"{""channels"":[[3,0],[1,0],[2,1],[3,0]],
                ""settings"":{""Sys.GetSerialNum"":""654321""},
                ""loggers"":{""0"":{""serial"":""123456"",""batt"":36,""start_mode"":2,""start_hour"":9,
                    ""A"":{""interval"":""010M""},""B"":{""interval"":""001H""}}}}"))
            {
                var list = Sys.DeviceChList;
                Assert.Equal("", new IO.DeviceChListIO.DmReader(list).Read());
                Assert.Equal("654321", list.SerialNum);
                Assert.NotNull(list.LastUpdate);

                Assert.Equal(ChType.Rs485, list[0].ChType);
                // The logger line puts together the serial, the battery (36 shown as 03.6V), the
                // two block intervals and the start hour from the logger's state.
                Assert.Equal("接続端末：データロガー" + NL + "S/N = 123456, 03.6V, Normal, 010M 001H 指定09" + NL, list[0].Detail);
                Assert.Equal(ChType.CInA, list[1].ChType);
                Assert.Equal("接点状態：「接」" + NL, list[1].Detail);
                Assert.Equal(ChType.CInB, list[2].ChType);
                Assert.Equal("接点状態：「断」" + NL, list[2].Detail);
                Assert.Equal(ChType.Rs485, list[3].ChType);
                Assert.Equal("接続端末：断線エラー" + NL, list[3].Detail);
            }
        }

        [Fact]
        public void ChannelFailingCmdPIsErrorNotLogger()
        {
            // Same shared list as the test above, cleared so this read alone sets the detail.
            Sys.DeviceChList.Clear();
            // The logger logs in, but its status query fails; the logout that follows succeeds.
            using (var stub = new Dm2Stub(@"{""channels"":[[3,0],[1,1],[1,1],[1,1]],
                ""loggers"":{""0"":{""serial"":""123456""}},""override"":{""Tm.CmdP"":""NG:1""}}"))
            {
                var list = Sys.DeviceChList;
                // A failed status query is not an error for the read as a whole: Read still
                // returns "" and the failure shows only in that channel's detail.
                Assert.Equal("", new IO.DeviceChListIO.DmReader(list).Read());
                Assert.Equal("接続端末：通信エラー" + NL, list[0].Detail);
            }
        }

        [Fact]
        public void SimReadStoresNumbersExactly()
        {
            // Cleared so that the LastUpdate and SerialNum checks reflect this read.
            Sys.SimInfo.Clear();
            using (var stub = new Dm2Stub(@"{""sim"":[""09012345678"",""440101234567890"",""8981100000000000000""],
                ""settings"":{""Sys.GetSerialNum"":""654321""}}"))
            {
                var sim = Sys.SimInfo;
                var reader = new IO.SimInfoIO.DmReader(sim);
                Assert.Equal("", reader.Read());
                Assert.Equal("09012345678", sim.MSISDN);
                Assert.Equal("440101234567890", sim.IMSI);
                // The leading zero of the MSISDN and every digit of the ICCID must survive the
                // read, so the numbers are compared as strings.
                Assert.Equal("8981100000000000000", sim.ICCID);
                Assert.Equal("654321", sim.SerialNum);
                Assert.NotNull(sim.LastUpdate);
            }
        }

        [Fact]
        public void SimErrorsGiveTheirMessages()
        {
            // Starting from a cleared model lets the test show that a failed read leaves MSISDN
            // empty and LastUpdate null.
            Sys.SimInfo.Clear();
            using (var stub = new Dm2Stub(@"{""sim"":[""09012345678"",""1"",""2""],
                ""override"":{""Um.GetCNum"":[""INFO:1"",""NG:3""]}}"))
            {
                // Only the second answer of Um.GetCNum fails, and the whole read gives the SIM
                // recognition message rather than a partial result.
                Assert.Equal("SIMカードの認識に失敗しました。", new IO.SimInfoIO.DmReader(Sys.SimInfo).Read());
                Assert.Equal("", Sys.SimInfo.MSISDN);
                Assert.Null(Sys.SimInfo.LastUpdate);

                // SetState changes the running device's state, so the same Dm2Stub now answers as
                // if it were in operating mode.
                stub.SetState(new { mode = 1 });
                Assert.Equal("DM-2の動作モードが「稼働モード」に設定されています。SIMカード情報の取得は「設定モード」のときのみ可能です。",
                    new IO.SimInfoIO.DmReader(Sys.SimInfo).Read());
            }
        }

        [Fact]
        public void AntCheckStartStopWithProgressAndModeRefusal()
        {
            // The module takes over a second: "- " progress lines hold the final OK back.
            var wait = new List<string>();
            // Thirty "- wait" progress lines come before the OK, so the call has to keep waiting
            // past each line and not treat one as the answer.
            for (int i = 0; i < 30; i++)
                wait.Add("- wait");
            wait.Add("OK");
            var state = new Dictionary<string, object>
            {
                { "override", new Dictionary<string, object> { { "Um.StartAntCheck", wait }, { "Um.StopAntCheck", wait } } },
            };
            using (var stub = new Dm2Stub(state))
            {
                var progress = new List<string>();
                var func = new IO.AntCheckIO.DmFunc();
                // The handler stores status and sec joined as text. The list is read and written
                // only under its lock, so the handler and the asserts never touch it at once.
                func.Progress += (sender, status, sec) => { lock (progress) progress.Add(status + sec); };

                Assert.Equal("", func.StartAntCheck());
                // Checked after the call returns, so at least one progress report must arrive
                // before StartAntCheck gives its result.
                lock (progress) Assert.Contains("POWON1", progress);
                Assert.Equal("", func.StopAntCheck());
                lock (progress) Assert.Contains("POWOFF1", progress);

                stub.SetState(new { mode = 1 });
                Assert.Equal("DM-2の動作モードが「稼働モード」に設定されています。アンテナチェックは「設定モード」のときのみ可能です。",
                    new IO.AntCheckIO.DmFunc().StartAntCheck());
            }
        }
    }
}
