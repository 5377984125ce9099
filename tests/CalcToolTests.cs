using System.Globalization;
using System.Threading;
using Xunit;

namespace DM2S.Tests
{
    public class CalcToolTests
    {
        public CalcToolTests()
        {
            // 本体は起動時に ja-JP にする (App.OnStartup); 数値の入力と表示はこのカルチャに従う
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP", false);
        }

        [Fact]
        public void CalcGivesCombinedAndOwnBatteryBlocks()
        {
            var input = new CalcToolInputVM();
            input.Dm.DataInterval = DataInterval.H006;
            input.Dm.DataBaseHour = 0;
            input.Dm.RemoteInterval = RemoteInterval.H012;
            input.Dm.RemoteBaseHour = 3;
            input.Dm.BattCapaText = "7.2";

            // CH1: SD1M (normal), 10 min, 1 point, shares the DM-2 battery
            var ch1 = input.ChList[0];
            ch1.ChType = ChType.Rs485;
            ch1.TmModel = TmModel.SD1M;
            ch1.IntervalA = TmInterval.M010;

            // CH2: SD32M-W (multi), A 1 h with 10 points, B 30 min with 2 points, own 3.6 AH battery
            var ch2 = input.ChList[1];
            ch2.ChType = ChType.Rs485;
            ch2.TmModel = TmModel.SD32MW;
            ch2.IntervalA = TmInterval.H001;
            ch2.IntervalB = TmInterval.M030;
            ch2.ChNumsA = 10;
            ch2.BattCapaText = "3.6";
            Assert.False(input.Dm.HasErrors);
            Assert.False(ch2.HasErrors);

            var result = new CalcToolResultVM();
            result.Calc(input);
            string text = result.Result;

            // DM-2 per day, ticks 1..1440: teiki at 540; data (6 h, 0 時) at 360/720/1080/1440;
            // remote (12 h, 3 時) at 180/900 -> 7 boots x 45 s = 315 s;
            // operating 2 (teiki) + 4 x (4 ch x 5 s + 2) (data) + 2 x 2 (remote) = 94 s;
            // standby 86400 - 315 - 94 = 85991 s
            // DM-2 = (1 x 85991 + 80 x 315 + 150 x 94) / 86400 x 24 = 34.8031 mAh
            // CH1 SD1M = 180 x (5 + 3 x 1) / 600 x 24 = 57.6
            // total 92.4031: 7200 / 92.4031 x 0.9 = 70.13, x 0.6 = 46.75; panel 92.4031 x 17 / 1000 = 1.571
            Assert.Contains("◆）DM-2・CH1接続ロガー（バッテリー：7.2AH）", text);
            Assert.Contains("\t= 70.1日（常温環境時）、46.8日（低温環境時）", text);
            Assert.Contains("\t= 1.6W 以上", text);

            // CH2 SD32M-W, A (3600 s) > B (1800 s): (200 x (5 + 1.5 x 10 + 3 x 2) / 3600
            //   + 200 x (6 + 3 x 2) x (3600 / 1800 - 1) / 3600) x 24 = 50.6667
            // 3600 / 50.6667 x 0.9 = 63.95, x 0.6 = 42.63; panel 50.6667 x 17 / 1000 = 0.861
            Assert.Contains("◆）CH2接続ロガー（バッテリー：3.6AH）", text);
            Assert.Contains("\t= 63.9日（常温環境時）、42.6日（低温環境時）", text);
            Assert.Contains("\t= 0.9W 以上", text);

            // the CInA channels 3 and 4 get no block of their own
            Assert.DoesNotContain("CH3", text);
        }

        [Fact]
        public void EmptyOrWrongBatteryIsAnError()
        {
            var input = new CalcToolInputVM();
            input.Dm.BattCapaText = "";
            Assert.True(input.Dm.HasErrors);
            Assert.Equal("値が入力されていない項目があります。", input.Dm.LastError);

            input.Dm.BattCapaText = "7.2";
            Assert.False(input.Dm.HasErrors);

            // a channel's empty entry means "share the DM-2 battery"; text that is no number is an error
            var ch = input.ChList[0];
            ch.BattCapaText = "abc";
            Assert.True(ch.HasErrors);
            Assert.False(ch.IsUseDmBatt);
            ch.BattCapaText = "";
            Assert.False(ch.HasErrors);
            Assert.True(ch.IsUseDmBatt);
            Assert.Equal("DM-2と共有", ch.BattCapaText);
        }
    }
}
