/*
 * Checks that the options page saves the font size ratio and port name through Option.xml, and
 * that the maintenance functions change the Dm2Stub device. The options tests use the shared
 * Sys.AppSettingsOption and Sys.FontSize, so the first test puts the font size back at the end.
 * The maintenance tests call a DmFunc built on a MenteVM, then open a separate Probe connection to
 * read what the device now holds.
 */
using System.IO;
using DM2S.IO;
using DM2S.IO.MenteIO;
using Xunit;

namespace DM2S.Tests
{
    public class OptionMenteTests
    {
        /// <summary>A connection of the program's own DmCmd, to look at the device after a DmFunc call.</summary>
        private class Probe : DmRwBase
        {
            /// <summary>
            /// Connects and hands back the underlying command object. Connect must return "" or the
            /// test fails here, and the caller must call Disconnect when done.
            /// </summary>
            public DmCmd Open()
            {
                Assert.Equal("", Connect());
                return DmCmd;
            }
        }

        // ---------------- Options ----------------

        [Fact]
        public void FontSizeRatioChosenIsSavedAndAppliedAtNextStart()
        {
            // A temporary path, deleted in finally so a failed assert leaves no file behind.
            string path = TestPaths.TempFile(".xml");
            try
            {
                // Known starting values in the shared settings, so the later checks show what the
                // page changed and what it carried through.
                Sys.AppSettingsOption.FontSizeRatio = 100;
                Sys.AppSettingsOption.PortName = "COM3";

                // options page: loaded from the app settings, edited, saved back (OptionVM.EditWindowOption)
                var vm = new OptionVM();
                vm.LoadAppSettings();
                Assert.Equal(100, vm.WindowOption.FontSizeRatio);
                vm.WindowOption.FontSizeRatio = 130;
                // Save writes the edited ratio back into Sys.AppSettingsOption; the file written
                // next must show 130.
                vm.WindowOption.Save();

                // exit writes Option.xml; the next start reads it and sets the font size
                Sys.AppSettingsOption.SaveSetting(path);
                // A new instance, so the values can only come from the file.
                var loaded = new AppSettingsOption();
                loaded.LoadSetting(path);
                Assert.Equal(130, loaded.FontSizeRatio);
                Assert.Equal("COM3", loaded.PortName);
                Sys.SetFontSize(loaded.FontSizeRatio);
                Assert.Equal(20.8, Sys.FontSize, 6);    // 130 x 16 / 100
            }
            finally
            {
                File.Delete(path);
                // Sys.FontSize is shared, so it goes back to the ratio-100 size for the tests that
                // follow.
                Sys.SetFontSize(100);
            }
        }

        [Fact]
        public void MissingOrBrokenOptionFileGivesDefaults()
        {
            string path = TestPaths.TempFile(".xml");
            // Values other than the defaults are set first, so the asserts show that LoadSetting
            // resets them rather than leaving them as they were.
            var opt = new AppSettingsOption { FontSizeRatio = 70, PortName = "COM9" };
            opt.LoadSetting(path);
            Assert.Equal(100, opt.FontSizeRatio);
            Assert.Equal("COM1", opt.PortName);

            try
            {
                // XML cut off after its opening elements, which cannot be parsed.
                File.WriteAllText(path, "<Root><AppOptionSetting>");
                opt = new AppSettingsOption { FontSizeRatio = 70, PortName = "COM9" };
                opt.LoadSetting(path);
                Assert.Equal(100, opt.FontSizeRatio);
                Assert.Equal("COM1", opt.PortName);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // ---------------- Maintenance ----------------

        [Fact]
        public void SerialNumWrittenIsReadBack()
        {
            using (new Dm2Stub())
            {
                // The serial number holds letters as well as digits.
                var vm = new MenteVM { SerialNum = "AB1234" };
                Assert.Equal("", new DmFunc(vm).WriteSerialNum());

                // A new view model, so the value read can only come from the device.
                var fresh = new MenteVM();
                Assert.Equal("", new DmFunc(fresh).ReadSerialNum());
                Assert.Equal("AB1234", fresh.SerialNum);
            }
        }

        [Fact]
        public void ClearLogEmptiesTheLog()
        {
            var log = new[]
            {
                "250101090000,00,01,01,01,00,78,--,--,--,--,--,--",
                "250101100000,00,01,01,01,00,78,--,--,--,--,--,--",
            };
            using (var stub = new Dm2Stub(new { log }))
            {
                Assert.Equal("", new DmFunc(new MenteVM()).ClearLog());

                // The log count is read through a separate connection after ClearLog has finished,
                // so it reflects the device and not the view model.
                var dm = new Probe().Open();
                Assert.Equal(0, dm.Log.GetCount());
                Assert.Equal(DmRetCode.Ok, dm.RetCode);
                dm.Disconnect();
            }
        }

        [Fact]
        public void InitEepromBringsSettingsBackToDefaults()
        {
            // Values that differ from a new device's defaults, so the test can show that
            // InitEeprom replaced them.
            var settings = new System.Collections.Generic.Dictionary<string, string>
            {
                { "Sys.GetRetryMax", "5" },
                { "Data.GetInterval", "10" },
            };
            using (var stub = new Dm2Stub(new { settings }))
            {
                Assert.Equal("", new DmFunc(new MenteVM()).InitEeprom());

                var dm = new Probe().Open();
                Assert.Equal(2, dm.Sys.GetRetryMax());      // stand-in's default
                Assert.Equal(60, (int)dm.Data.GetInterval());
                dm.Disconnect();
            }
        }

        [Fact]
        public void DeviceRefusalIsReturnedAsMessage()
        {
            // @override escapes the C# keyword so the anonymous type gets a member named override.
            using (new Dm2Stub(new { @override = new System.Collections.Generic.Dictionary<string, string> { { "Sys.CalBatt", "NG" } } }))
            {
                // Only a non-empty message is required; its text is not fixed.
                Assert.NotEqual("", new DmFunc(new MenteVM()).CalibrateBatt());
            }
        }
    }
}
