/*
 * Remote device list, remote history and remote mail account (jobs J13-J15). The plain file round
 * trips of the three files are in CoreTests; here is what those do not reach.
 */
using System.Linq;
using Xunit;

namespace DM2S.Tests
{
    public class RemoteListTests
    {
        [Fact]
        public void NewMailAccountIsEmptyAndAddressDialogReportsIt()
        {
            // 新規インストール時（ファイルなし）のアカウントは文字列がすべて空
            var account = new RemoteMailAccount();
            Assert.Equal(new[] { "", "", "", "", "" },
                         new[] { account.FromAddress, account.ReplyAddress, account.ServerName, account.User, account.Pass });

            // アドレス編集ダイアログは空の返信先を未入力として報告し、OK を無効にする
            var vm = new EditRemoteMailAddressVM(account);
            Assert.True(vm.HasErrors);
            Assert.Equal(new[] { "返信先メールアドレスが入力されていません。" }, vm.GetErrors(nameof(vm.ReplyAddress)).Cast<string>());
            Assert.Equal("", vm.ReplyAddress);
        }
    }
}
