/*
 * Backs a page that offers three ways to start editing basic settings, plus a back button. Each
 * start command first navigates to the shared edit page kept in Sys.PageBuf, then calls the
 * matching start method on that page's view model, so the page being shown is the one that gets
 * prepared. No state is held here.
 */
using System.Windows.Input;

namespace DM2S
{
    public class SettingsBasicOpenVM : BindableBase
    {
        public SettingsBasicOpenVM()
        {
            this.BackToPrevCommand = CreateCommand(this.BackToPrev);
            this.ReadFromDM2Command = CreateCommand(this.ReadFromDM2);
            this.ReadFromFileCommand = CreateCommand(this.ReadFromFile);
            this.CreateNewCommand = CreateCommand(this.CreateNew);
        }

        #region --> BackToPrevCmd

        public ICommand BackToPrevCommand { get; }

        private void BackToPrev(object parameter)
        {
            Sys.PageManager.BackToPrev();
        }

        #endregion

        #region --> CreateNewCmd

        public ICommand CreateNewCommand { get; }

        private void CreateNew(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsBasicEditPage);
            (Sys.PageBuf.SettingsBasicEditPage.DataContext as SettingsBasicEditVM).CreateNew();
        }

        #endregion

        #region --> ReadFromFileCmd

        public ICommand ReadFromFileCommand { get; }

        private void ReadFromFile(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsBasicEditPage);
            (Sys.PageBuf.SettingsBasicEditPage.DataContext as SettingsBasicEditVM).ReadFromFile();
        }

        #endregion

        #region --> ReadFromDM2Cmd

        public ICommand ReadFromDM2Command { get; }

        private void ReadFromDM2(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsBasicEditPage);
            (Sys.PageBuf.SettingsBasicEditPage.DataContext as SettingsBasicEditVM).ReadFromDM2();
        }

        #endregion

    }
}
