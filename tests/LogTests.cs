using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DM2S.IO.LogIO;
using Xunit;

namespace DM2S.Tests
{
    /// <summary>
    /// J9 動作確認 ログ: the log read from the DM-2 and from CSV text on the clipboard (the file round
    /// trip and the record decoding are in CoreTests).
    /// </summary>
    public class LogTests
    {
        // The stand-in's records, oldest first: main, UM, TM, a contact input on CH3, a main
        // record with every optional field absent, and one of an unknown type (skipped).
        private static readonly string[] Records =
        {
            "240101090000,00,01,01,0001,----,78,--,--,--,--,--,--",
            "240101100000,01,02,04,1031,1113,7B,--,02,00,01,02,--",
            "240101110000,01,03,08,1042,1203,76,01,--,05,02,0A,10",
            "240101120000,00,01,05,0021,----,75,02,--,--,--,--,--",
            "------------,00,01,02,0002,----,--,--,--,--,--,--,--",
            "240101130000,00,09,01,0001,----,78,--,--,--,--,--,--",
        };

        // Every field of a record, subtype fields included, as one comparable line.
        private static string Describe(Log log)
        {
            string text = string.Join("|", log.Timestamp, log.Type, log.Level, log.Event, log.Content,
                log.Detail, log.Ch, log.AntLv, log.BattValue);
            if (log is LogUm um)
                text += "|" + string.Join("|", um.GroupIndex, um.MailIndex, um.RetryIndex);
            if (log is LogTm tm)
                text += "|" + string.Join("|", tm.CmdIndex, tm.IntervalA, tm.IntervalB);
            return text;
        }

        private static LogList Parse()
        {
            var list = new LogList { SerialNum = "123456", LastUpdate = new DateTime(2024, 1, 2, 3, 4, 0) };
            var reader = new LogCodeReader();
            foreach (var line in Enumerable.Reverse(Records))
            {
                var log = reader.ReadLine(line);
                if (log != null)
                    list.Add(log);
            }
            return list;
        }

        [Fact]
        public void DmReaderReadsLogNewestFirst()
        {
            Sys.LogList.Clear();
            var state = new Dictionary<string, object>
            {
                ["log"] = Records,
                ["settings"] = new Dictionary<string, string> { ["Sys.GetSerialNum"] = "123456" },
            };
            using (var stub = new Dm2Stub(state))
            {
                Assert.Equal("", new DmReader(Sys.LogList).Read());
                var list = Sys.LogList;
                Assert.Equal("123456", list.SerialNum);
                Assert.NotNull(list.LastUpdate);
                Assert.Equal(5, list.Count);

                // Newest first, each decoded by its type (the decoding itself is CoreTests').
                Assert.Equal(Records.Take(5).Reverse().Select(r => Describe(new LogCodeReader().ReadLine(r))),
                    list.Select(Describe));
                Assert.Equal("|None|Info|ActOn|ActOn||||", Describe(list[0]));
                Assert.Equal(LogContent.CInDetect3, list[1].Content);
                Assert.Equal(TmInterval.H002, Assert.IsType<LogTm>(list[2]).IntervalA);
                Assert.Equal(LogDetail.ErrSmtpTimeout, Assert.IsType<LogUm>(list[3]).Detail);
                Assert.Equal(new DateTime(2024, 1, 1, 9, 0, 0), list[4].Timestamp);

                // An empty log gives "0" and leaves the list empty.
                stub.SetState("{\"log\":[]}");
                Assert.Equal("0", new DmReader(Sys.LogList).Read());
                Assert.Empty(Sys.LogList);
                Assert.Null(Sys.LogList.LastUpdate);
            }
        }

        [Fact]
        public void ClipbordReaderReplacesOrAppends()
        {
            var source = Parse();
            string path = TestPaths.TempFile(".csv");
            string text;
            try
            {
                new FileWriter(source, path).Write();
                text = "コピー範囲外の行\r\n" + File.ReadAllText(path);
            }
            finally
            {
                File.Delete(path);
            }
            var expected = source.Select(Describe).ToList();

            // Replace: whatever the list held is dropped.
            Sys.LogList.Clear();
            Sys.LogList.SerialNum = "999999";
            Sys.LogList.Add(new Log(LogLv.Info, LogEvent.System));
            Assert.Equal("", new ClipbordReader(Sys.LogList, false, text).Read());
            Assert.Equal(expected, Sys.LogList.Select(Describe));
            Assert.Equal("123456", Sys.LogList.SerialNum);
            Assert.Equal(source.LastUpdate, Sys.LogList.LastUpdate);

            // Append from the same unit: the read records go in front of those held.
            Assert.Equal("", new ClipbordReader(Sys.LogList, true, text).Read());
            Assert.Equal(expected.Concat(expected), Sys.LogList.Select(Describe));

            // Append from another unit is refused and leaves the list as it was.
            string other = text.Replace("\n123456", "\n654321");
            Assert.Equal("異なる製造番号（No.654321）のログを追記しようとしています。",
                new ClipbordReader(Sys.LogList, true, other).Read());
            Assert.Equal(expected.Count * 2, Sys.LogList.Count);

            // Text without the header: nothing to read, and the list held stays.
            Assert.Equal("テキストの解析に失敗しました。", new ClipbordReader(Sys.LogList, false, "abc").Read());
            Assert.Equal(expected.Count * 2, Sys.LogList.Count);
            Assert.Equal("クリップボードにテキストがありません。", new ClipbordReader(Sys.LogList, false, "").Read());
        }
    }
}
