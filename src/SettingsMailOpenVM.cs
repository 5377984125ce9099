/*
 * Backs a page that offers three ways to start editing mail settings, plus a back button. Each
 * start command first navigates to the shared edit page kept in Sys.PageBuf, then calls the
 * matching start method on that page's view model, so the page being shown is the one that gets
 * prepared. No state is held here.
 */
using System.Windows.Input;

namespace DM2S
{
    public class SettingsMailOpenVM : BindableBase
    {
        public SettingsMailOpenVM()
        {
            // All four commands are created once in the constructor and exposed through get-only
            // properties, so bindings always see the same command objects.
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
            // Navigation happens before CreateNew. The edit view model is reached through the
            // page's DataContext, so that page must hold a SettingsMailEditVM there, or the cast
            // yields null.
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsMailEditPage);
            (Sys.PageBuf.SettingsMailEditPage.DataContext as SettingsMailEditVM).CreateNew();
        }

        #endregion

        #region --> ReadFromFileCmd

        public ICommand ReadFromFileCommand { get; }

        private void ReadFromFile(object parameter)
        {
            // This uses the same navigate-then-initialize order as CreateNew, but starts the edit
            // page from a file.
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsMailEditPage);
            (Sys.PageBuf.SettingsMailEditPage.DataContext as SettingsMailEditVM).ReadFromFile();
        }

        #endregion

        #region --> ReadFromDM2Cmd

        public ICommand ReadFromDM2Command { get; }

        private void ReadFromDM2(object parameter)
        {
            // Same order again, this time starting the edit page from the device.
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsMailEditPage);
            (Sys.PageBuf.SettingsMailEditPage.DataContext as SettingsMailEditVM).ReadFromDM2();
        }

        #endregion

    }
}
