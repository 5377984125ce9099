/*
 * Tests that drive the mail and access-point settings models through their device writer and
 * reader against Dm2Stub, through the AP file writer, and through the AP edit view model. Each
 * device test sets fields, writes, wipes the model with Clear, then reads back and compares. A
 * value therefore only passes if it went out to the stub and came back. Most tests share the
 * models on Sys and call Init first, so values from earlier tests do not carry over.
 */
using System.IO;
using Xunit;

namespace DM2S.Tests
{
    /// <summary>
    /// J3 メール情報設定 and J4 アクセスポイント設定: settings written to the DM-2 stand-in and
    /// read back, the operating-mode refusal, the module init that ends the AP write, what the
    /// file round trips in CoreTests do not show, and the AP edit page's checks.
    /// </summary>
    public class SettingsMailApTests
    {
        [Fact]
        public void MailWrittenToDm2ReadsBackEqual()
        {
            var m = Sys.SettingsMail;
            m.Init();
            m.Smtp.MailAddress = "dm2@example.com";
            m.Smtp.ServerName = "smtp.example.com";
            m.Smtp.Port = 465;
            // Both flags off: the stand-in starts with them on and Clear() sets them on, so
            // reading false proves both the write and the read.
            m.Smtp.IsUseAuth = false;
            m.Smtp.IsUsePopUser = false;
            m.Smtp.User = "smtpuser";
            m.Smtp.Pass = "smtppass";
            m.Pop.ServerName = "pop.example.com";
            m.Pop.Port = 995;
            m.Pop.User = "popuser";
            m.Pop.Pass = "poppass";
            // The stub's settings start both auth flags at "1", which is what the comment above
            // relies on.
            using (var stub = new Dm2Stub(@"{""settings"":{""Smtp.GetAuth"":""1"",""Smtp.GetUsePopAuth"":""1""}}"))
            {
                Assert.Equal("", new IO.SettingsMailIO.DmWriter(m).Write());
                // Clear between write and read means every later assertion sees only what the
                // reader brought back from the stub.
                m.Clear();
                Assert.Equal("", new IO.SettingsMailIO.DmReader(m).Read());
            }
            Assert.Equal("dm2@example.com", m.Smtp.MailAddress);
            Assert.Equal("smtp.example.com", m.Smtp.ServerName);
            Assert.Equal(465, m.Smtp.Port);
            Assert.False(m.Smtp.IsUseAuth);
            Assert.False(m.Smtp.IsUsePopUser);
            Assert.Equal("smtpuser", m.Smtp.User);
            Assert.Equal("smtppass", m.Smtp.Pass);
            Assert.Equal("pop.example.com", m.Pop.ServerName);
            Assert.Equal(995, m.Pop.Port);
            Assert.Equal("popuser", m.Pop.User);
            Assert.Equal("poppass", m.Pop.Pass);
        }

        [Fact]
        public void MailWriterRefusesInOperatingMode()
        {
            var m = Sys.SettingsMail;
            m.Init();
            m.Smtp.ServerName = "smtp.example.com";
            // With mode set to 1 the stub reports operating mode, so the writer must refuse and
            // name that mode in its message.
            using (var stub = new Dm2Stub(new { mode = 1 }))
            {
                string msg = new IO.SettingsMailIO.DmWriter(m).Write();
                Assert.Contains("「稼働モード」", msg);
                Assert.Contains("設定の書き込みは「設定モード」のときのみ可能です。", msg);
                // Nothing reached the device.
                Assert.Equal("", new IO.SettingsMailIO.DmReader(m).Read());
                // The read replaced the value set before the write, so ServerName no longer
                // holding smtp.example.com shows the refused write changed nothing on the device.
                Assert.Equal("", m.Smtp.ServerName);
            }
        }

        [Fact]
        public void ApWrittenToDm2ReadsBackEqual()
        {
            var m = Sys.SettingsAp;
            m.Init();
            m.ApName = "apn.example.jp";
            m.PDPType = PDPType.Ppp;
            m.AuthType = ApAuthType.Chap;
            m.User = "apuser";
            m.Pass = "appass";
            using (var stub = new Dm2Stub())
            {
                // The write ends with Um.Init (INFO:1, INFO:2, OK).
                Assert.Equal("", new IO.SettingsApIO.DmWriter(m).Write());
                m.Clear();
                Assert.Equal("", new IO.SettingsApIO.DmReader(m).Read());
            }
            Assert.Equal("apn.example.jp", m.ApName);
            Assert.Equal(PDPType.Ppp, m.PDPType);
            Assert.Equal(ApAuthType.Chap, m.AuthType);
            Assert.Equal("apuser", m.User);
            Assert.Equal("appass", m.Pass);
        }

        [Fact]
        public void ApWriteFailsWhenModuleInitFails()
        {
            var m = Sys.SettingsAp;
            m.Init();
            // The override on Um.Init is the only change from the passing AP write test, so the
            // failure can only come from the closing module init.
            using (var stub = new Dm2Stub(@"{""override"":{""Um.Init"":""NG:1""}}"))
            {
                // The expected result is exactly the message of DmRetCode.ResNg.
                Assert.Equal(DmRetCode.ResNg.GetMsg(), new IO.SettingsApIO.DmWriter(m).Write());
            }
        }

        [Fact]
        public void ApFileStoresEnumsByName()
        {
            // A fresh model, not the shared one, since the file writer takes the model and path
            // directly.
            var m = new SettingsAp();
            m.PDPType = PDPType.Ppp;
            m.AuthType = ApAuthType.Chap;
            string file = TestPaths.TempFile(".xml");
            try
            {
                Assert.Equal("", new IO.SettingsApIO.FileWriter(m, file).Write());
                string text = File.ReadAllText(file);
                // Enums are written by name, not by number.
                Assert.Contains("<PDPType>Ppp</PDPType>", text);
                Assert.Contains("<AuthType>Chap</AuthType>", text);
            }
            finally
            {
                // In finally so the temp file is removed even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void ApEditPageChecksBytesAndBlocksWrites()
        {
            Sys.SettingsAp.Init();
            // Cleared so that IsModified below can only have come from the edit.
            Sys.IsModified = false;
            var vm = new SettingsApEditVM();

            // ASCII letters are one byte each, so this sits exactly on the limit and must not
            // count as an error.
            vm.User = new string('a', SettingsAp.UserMaxByte);
            Assert.False(vm.HasErrors);
            Assert.True(vm.IsModified);
            Assert.Equal("（＊）", vm.ModifiedText);

            // Japanese text counts 3 bytes a character in UTF-8.
            vm.ApName = new string('あ', SettingsAp.ApNameMaxByte / 3 + 1);
            Assert.True(vm.HasErrors);
            Assert.NotEqual("", vm.LastError);
            // One field error is enough to block both write commands.
            Assert.False(vm.WriteToDM2Command.CanExecute(null));
            Assert.False(vm.WriteToFileCommand.CanExecute(null));

            // A new start checks the model's values again and clears the error.
            vm.CreateNew();
            Assert.False(vm.HasErrors);
            Assert.False(vm.IsModified);
            // CreateNew also restores soracom.io in place of the Japanese name.
            Assert.Equal("soracom.io", vm.ApName);
            Assert.True(vm.WriteToDM2Command.CanExecute(null));
        }
    }
}
