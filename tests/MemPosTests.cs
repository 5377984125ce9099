using DM2S.IO.SettingsMemPosIO;
using Xunit;

namespace DM2S.Tests
{
    /// <summary>
    /// J5 データ位置: per-channel memory positions read from and written to the DM-2.
    /// </summary>
    public class MemPosTests
    {
        // CH1 and CH3 are RS485 with stored positions; CH2 and CH4 are contact inputs.
        private const string State = @"{""channels"":[[3,0],[1,0],[3,1],[2,1]],""settings"":{
            ""Data.GetMemPos=0,A"":""100"",""Data.GetMemPos=0,B"":""200"",
            ""Data.GetMemPos=2,A"":""300"",""Data.GetMemPos=2,B"":""400""}}";

        private static void AssertCh(DeviceCh ch, ChType type, int posA, int posB)
        {
            Assert.Equal(type, ch.ChType);
            Assert.Equal(posA, ch.MemPosA);
            Assert.Equal(posB, ch.MemPosB);
        }

        [Fact]
        public void ReadThenWriteRs485ChannelsOnly()
        {
            using (var stub = new Dm2Stub(State))
            {
                var list = new DeviceChList();
                Assert.Equal("", new DmReader(list).Read());
                AssertCh(list[0], ChType.Rs485, 100, 200);
                AssertCh(list[1], ChType.CInA, 0, 0);
                AssertCh(list[2], ChType.Rs485, 300, 400);
                AssertCh(list[3], ChType.CInB, 0, 0);

                // As SettingsMemPosVM.EditMemPos applies the dialog's rows; the contact input's
                // positions must not reach the DM-2.
                list.Replace(new DeviceCh(0, ChType.Rs485, 1000, 2000));
                list.Replace(new DeviceCh(1, ChType.CInA, 7, 8));
                list.Replace(new DeviceCh(2, ChType.Rs485, 60000, 0));
                Assert.Equal("", new DmWriter(list).Write());

                // CH2 now answers as RS485, so the reader shows what the DM-2 holds for it.
                stub.SetState(new { channels = new[] { new[] { 3, 0 }, new[] { 3, 0 }, new[] { 3, 1 }, new[] { 2, 1 } } });
                var read = new DeviceChList();
                Assert.Equal("", new DmReader(read).Read());
                AssertCh(read[0], ChType.Rs485, 1000, 2000);
                AssertCh(read[1], ChType.Rs485, 0, 0);
                AssertCh(read[2], ChType.Rs485, 60000, 0);
                AssertCh(read[3], ChType.CInB, 0, 0);
            }
        }

        [Fact]
        public void ReadInOperatingModeGivesModeMessage()
        {
            using (var stub = new Dm2Stub(new { mode = 1 }))
            {
                var list = new DeviceChList();
                Assert.Equal("DM-2の動作モードが「稼働モード」に設定されています。データ取得位置の編集は「設定モード」のときのみ可能です。",
                    new DmReader(list).Read());
                Assert.True(list[0].IsEmpty);
            }
        }
    }
}
