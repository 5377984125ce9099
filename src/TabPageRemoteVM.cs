/*
 * Remote-control tab of the basic settings edit screen. It wraps Sys.SettingsBasic.Remote,
 * forwarding model PropertyChanged events under the same names, and edits the receive interval
 * with its base hour and the device name through modal dialogs. An accepted dialog writes into the
 * model and sets the parent's IsModified; a cancelled dialog changes nothing. An empty device name
 * is accepted here; only the parent's WriteToDM2 warns about it.
 */
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// SettingsBasicEditVM の当該タブページクラス
    /// </summary>
    public class TabPageRemoteVM : BindableBase
    {
        private SettingsBasicEditVM parent;
        private SettingsBasicRemote model;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">SettingsBasicEditVMインスタンス</param>
        public TabPageRemoteVM(SettingsBasicEditVM parent)
        {
            this.parent = parent;
            model = Sys.SettingsBasic.Remote;
            // The forwarded names match the pass-through properties, so Interval, BaseHour and
            // DeviceName refresh in the view when the model changes.
            model.PropertyChanged += (sender, e) =>
            {
                this.OnPropertyChanged(e.PropertyName);
            };

            EditRemoteIntervalCommand = CreateCommand(EditRemoteInterval);
            EditDeviceNameCommand = CreateCommand(EditDeviceName);
        }

        /// <summary>
        /// 受信インターバル時間（分または時間）
        /// </summary>
        public RemoteInterval Interval
        {
            get { return model.Interval; }
        }

        /// <summary>
        /// ベース時刻（時）
        /// </summary>
        public int BaseHour
        {
            get { return model.BaseHour; }
        }

        /// <summary>
        /// 端末識別名
        /// </summary>
        public string DeviceName
        {
            get { return model.DeviceName; }
        }

        /// <summary>
        /// 「受信インターバル」＞「編集」ボタンのコマンド
        /// </summary>
        public ICommand EditRemoteIntervalCommand { get; private set; }
        private void EditRemoteInterval(object parameter)
        {
            // The dialog starts from the current values. Interval and BaseHour are written back
            // together, only when the dialog is accepted.
            var vm = new EditRemoteIntervalVM(model.Interval, model.BaseHour);
            var v = new EditRemoteIntervalV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            if (result == false)
            {
                return;
            }

            // モデルの値を置き換える
            model.Interval = vm.Interval;
            model.BaseHour = vm.BaseHour;

            parent.IsModified = true;
        }

        /// <summary>
        /// 「端末識別名の編集」ボタンのコマンド
        /// </summary>
        public ICommand EditDeviceNameCommand { get; private set; }
        private void EditDeviceName(object parameter)
        {
            // The dialog starts from the current name; an empty result is stored as it is.
            var vm = new EditDeviceNameVM(model.DeviceName);
            var v = new EditDeviceNameV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            if (result == false)
            {
                return;
            }

            // Setting the device name marks the settings as modified, even if the name typed is
            // the same as before.
            model.DeviceName = vm.DeviceName;
            parent.IsModified = true;
        }
    }
}
