/*
 * Backs the page that offers three ways to start editing access point settings, plus a back
 * button. Each start command first navigates to the shared edit page kept in Sys.PageBuf, then
 * calls the matching start method on that page's view model.
 */
using System.Windows.Input;

namespace DM2S
{
    public class SettingsApOpenVM : BindableBase
    {
        public SettingsApOpenVM()
        {
            this.BackToPrevCommand = CreateCommand(this.BackToPrev);
            this.ReadFromDM2Command = CreateCommand(this.ReadFromDM2);
            this.ReadFromFileCommand = CreateCommand(this.ReadFromFile);
            this.CreateNewCommand = CreateCommand(this.CreateNew);
        }

        public ICommand BackToPrevCommand { get; }

        private void BackToPrev(object parameter)
        {
            Sys.PageManager.BackToPrev();
        }

        public ICommand CreateNewCommand { get; }

        private void CreateNew(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsApEditPage);
            (Sys.PageBuf.SettingsApEditPage.DataContext as SettingsApEditVM).CreateNew();
        }

        public ICommand ReadFromFileCommand { get; }

        private void ReadFromFile(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsApEditPage);
            (Sys.PageBuf.SettingsApEditPage.DataContext as SettingsApEditVM).ReadFromFile();
        }

        public ICommand ReadFromDM2Command { get; }

        private void ReadFromDM2(object parameter)
        {
            Sys.PageManager.Navigate(Sys.PageBuf.SettingsApEditPage);
            (Sys.PageBuf.SettingsApEditPage.DataContext as SettingsApEditVM).ReadFromDM2();
        }
    }
}
