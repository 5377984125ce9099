/*
 * Runs the app as a single instance and loads and saves its data. A named system mutex stops a
 * second copy from starting. Startup loads the app options and each saved data list into shared
 * Sys objects, then shows the main window. On exit, the instance that owns the mutex releases it,
 * saves the app options, and writes back only the lists whose IsModified flag is set. Each flag is
 * cleared right after loading, so only edits made during the session cause a write.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;

namespace DM2S
{
    public partial class App : Application
    {
        /// <summary>
        /// Held from startup until exit. It stays null in an instance that failed to acquire it,
        /// and OnExit uses that to skip all saving.
        /// </summary>
        private static Mutex mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            mutex = new Mutex(false, "DM2SettingSoft");
            // WaitOne with a zero timeout returns at once. False means another process already
            // owns the mutex, so this copy closes its handle and shuts down without showing a
            // window.
            if (!mutex.WaitOne(0, false))
            {
                mutex.Close();
                mutex = null;
                Shutdown();
                return;
            }

            // Passing /d on the command line turns on debug mode; other arguments are ignored.
            foreach (string arg in e.Args)
            {
                if (arg == "/d")
                    Sys.EnabledDebug();
            }

            // Culture is fixed to ja-JP before any settings are read or parsed, so number
            // formatting does not follow the machine's locale.
            var culture = new CultureInfo("ja-JP", false);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Sys.AppSettingsOption.LoadSetting(SettingPath.AppSettingsOption);
            // The font size ratio comes from the options just loaded, so LoadSetting must run
            // first.
            Sys.SetFontSize(Sys.AppSettingsOption.FontSizeRatio);
            // A missing file leaves the list untouched. Either way the flag is reset afterwards,
            // so loading does not count as a change.
            if (File.Exists(SettingPath.DeviceStatus))
            {
                new IO.DeviceStatusIO.FileReader(Sys.DeviceStatus, SettingPath.DeviceStatus).Read();
            }
            Sys.DeviceStatus.IsModified = false;
            if (File.Exists(SettingPath.DeviceChList))
            {
                new IO.DeviceChListIO.FileReader(Sys.DeviceChList, SettingPath.DeviceChList).Read();
            }
            Sys.DeviceChList.IsModified = false;
            if (File.Exists(SettingPath.LogList))
            {
                new IO.LogIO.FileReader(Sys.LogList, false, SettingPath.LogList).Read();
            }
            Sys.LogList.IsModified = false;
            if (File.Exists(SettingPath.SimInfo))
            {
                new IO.SimInfoIO.FileReader(Sys.SimInfo, SettingPath.SimInfo).Read();
            }
            Sys.SimInfo.IsModified = false;
            if (File.Exists(SettingPath.RemoteDeviceList))
            {
                new IO.RemoteDeviceListIO.FileReader(Sys.RemoteDeviceList, SettingPath.RemoteDeviceList).Read();
            }
            Sys.RemoteDeviceList.IsModified = false;
            if (File.Exists(SettingPath.RemoteHistory))
            {
                // The remote item list is read from and written to the RemoteHistory path.
                new IO.RemoteItemListIO.FileReader(Sys.RemoteItemList, SettingPath.RemoteHistory).Read();
            }
            Sys.RemoteItemList.IsModified = false;
            if (File.Exists(SettingPath.RemoteMailAccount))
            {
                new IO.RemoteMailAccountIO.FileReader(Sys.RemoteMailAccount, SettingPath.RemoteMailAccount).Read();
            }
            Sys.RemoteMailAccount.IsModified = false;
            var m = new MainWindow();
            m.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            // An instance that never got the mutex returns here, so it never overwrites the files
            // of the running copy.
            if (mutex == null)
            {
                return;
            }

            mutex.ReleaseMutex();
            mutex.Close();
            mutex = null;
            // App options are saved on every exit; the data lists below are written only when
            // marked modified.
            Sys.AppSettingsOption.SaveSetting(SettingPath.AppSettingsOption);
            if (Sys.DeviceStatus.IsModified)
            {
                new IO.DeviceStatusIO.FileWriter(Sys.DeviceStatus, SettingPath.DeviceStatus).Write();
            }
            if (Sys.DeviceChList.IsModified)
            {
                new IO.DeviceChListIO.FileWriter(Sys.DeviceChList, SettingPath.DeviceChList).Write();
            }
            if (Sys.LogList.IsModified)
            {
                new IO.LogIO.FileWriter(Sys.LogList, SettingPath.LogList).Write();
            }
            if (Sys.SimInfo.IsModified)
            {
                new IO.SimInfoIO.FileWriter(Sys.SimInfo, SettingPath.SimInfo).Write();
            }
            if (Sys.RemoteDeviceList.IsModified)
            {
                new IO.RemoteDeviceListIO.FileWriter(Sys.RemoteDeviceList, SettingPath.RemoteDeviceList).Write();
            }
            if (Sys.RemoteItemList.IsModified)
            {
                new IO.RemoteItemListIO.FileWriter(Sys.RemoteItemList, SettingPath.RemoteHistory).Write();
            }
            if (Sys.RemoteMailAccount.IsModified)
            {
                new IO.RemoteMailAccountIO.FileWriter(Sys.RemoteMailAccount, SettingPath.RemoteMailAccount).Write();
            }
        }
    }
}
