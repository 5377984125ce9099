/*
 * Backs the mail account page. It shows the shared Sys.RemoteMailAccount and edits it through two
 * dialogs, one for the sender and reply addresses and one for the server and login settings. Each
 * dialog VM is built from the model. The model is written back field by field only when the dialog
 * returns true; a false or null result leaves it unchanged.
 */
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// RemoteMailAccountVのViewModelです
    /// </summary>
    public class RemoteMailAccountVM : BindableBase
    {
        private RemoteMailAccount model;

        public RemoteMailAccountVM()
        {
            model = Sys.RemoteMailAccount;

            BackToPrevCommand = CreateCommand(BackToPrev);
            EditMailAddressCommand = CreateCommand(EditMailAddress);
            EditMailAccountCommand = CreateCommand(EditMailAccount);
        }

        public RemoteMailAccount MailAccount => model;


        #region ToPrev
        public ICommand BackToPrevCommand { get; }
        private void BackToPrev(object parameter) => Sys.PageManager.BackToPrev();
        #endregion

        #region メールアドレス編集
        public ICommand EditMailAddressCommand { get; }
        private void EditMailAddress(object parameter)
        {
            var vm = new EditRemoteMailAddressVM(model);
            var v = new EditRemoteMailAddressV
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            var result = v.ShowDialog();
            if (result == null || result == false) return;

            // Only the two address fields are copied back; the account settings are left as they
            // were.
            model.FromAddress = vm.FromAddress;
            model.ReplyAddress = vm.ReplyAddress;
        }
        #endregion

        #region アカウント編集
        public ICommand EditMailAccountCommand { get; }
        private void EditMailAccount(object parameter)
        {
            var vm = new EditRemoteMailAccountVM(model);
            var v = new EditRemoteMailAccountV
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            var result = v.ShowDialog();
            if (result == null || result == false) return;

            // Server, SSL type, port, auth flag, user and password are copied together, so a
            // confirmed dialog always replaces all six of them, even those left unchanged.
            model.ServerName = vm.ServerName;
            model.SslType = vm.SslType;
            model.Port = vm.Port;
            model.IsUseAuth = vm.IsUseAuth;
            model.User = vm.User;
            model.Pass = vm.Pass;
        }
        #endregion
    }
}
