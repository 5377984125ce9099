/*
 * Backs the registered remote device list. It shows the shared Sys.RemoteDeviceList sorted by
 * serial number, keeps one selected device, and adds, replaces or removes devices through an edit
 * or confirm dialog. The sort is set on the collection's default view, so every control bound
 * straight to the list sees the same order. Refresh is called after an edit so that a new or
 * changed serial number is placed again in the sort.
 */
using System.Windows.Data;
using System.ComponentModel;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// RemoteDeviceListVのViewModelです
    /// </summary>
    public class RemoteDeviceListVM : BindableBase
    {
        public RemoteDeviceList RemoteDeviceList { get; } = Sys.RemoteDeviceList;

        private ICollectionView collectionView = null;  // 遠隔機器リストのソート用

        private RemoteDevice selectedRemoteDevice = null;   // リストで選択されている機器
        public RemoteDevice SelectedRemoteDevice
        {
            get
            {
                return selectedRemoteDevice;
            }
            set
            {
                if (selectedRemoteDevice == value)
                {
                    return;
                }
                selectedRemoteDevice = value;
                OnPropertyChanged();
            }
        }

        public RemoteDeviceListVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);
            EditRemoteDeviceCommand = CreateCommand(EditRemoteDevice);
            DelRemoteDeviceCommand = CreateCommand(DelRemoteDevice);

            // GetDefaultView returns the single view that WPF shares for this collection; its sort
            // descriptions are cleared first, so the list is ordered only by SerialNum, ascending.
            collectionView = CollectionViewSource.GetDefaultView(RemoteDeviceList);
            collectionView.SortDescriptions.Clear();
            collectionView.SortDescriptions.Add(new SortDescription("SerialNum", ListSortDirection.Ascending));

            // リスト内に機器が存在する場合は先頭の要素を選択済みにする
            if (RemoteDeviceList.Count > 0)
            {
                // The first item of the sorted view is selected, which is the device with the
                // lowest serial number rather than the first one added.
                collectionView.MoveCurrentToFirst();
                SelectedRemoteDevice = (RemoteDevice)collectionView.CurrentItem;
            }
        }


        #region ToPrev

        public ICommand BackToPrevCommand { get; private set; }
        private void BackToPrev(object parameter) => Sys.PageManager.BackToPrev();
        #endregion

        #region 機器の編集
        public ICommand EditRemoteDeviceCommand { get; private set; }
        /// <summary>
        /// 追加／編集
        /// </summary>
        /// <param name="parameter"></param>
        private void EditRemoteDevice(object parameter)
        {
            // The parameter comes from the command binding as NEW or EDIT. Any other text takes
            // the edit path, since only NEW is tested when choosing the VM and when storing the
            // result.
            string command = (string)parameter; // NEW, EDIT
            // Adding is refused once Count equals MaxCount; editing is still allowed at the limit.
            if (command == "NEW" && RemoteDeviceList.Count == RemoteDeviceList.MaxCount)
            {
                // 機器追加モードかつ登録数が最大なら登録不可
                var msgBox = new MsgBoxEx(Sys.MainWindow, "登録数が上限に達しているため、これ以上追加できません。", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                msgBox.ShowDialog();
                return;
            }

            if (command == "EDIT" && SelectedRemoteDevice == null)
            {
                // 未選択
                return;
            }

            var vm = (command == "NEW") ? new EditRemoteDeviceVM() : new EditRemoteDeviceVM(SelectedRemoteDevice);
            var v = new EditRemoteDeviceV
            {
                Owner = System.Windows.Application.Current.MainWindow,
                DataContext = vm
            };

            // 編集ダイアログを開く
            var result = v.ShowDialog();
            if (result == false) return;

            // 編集
            var remoteDevice = new RemoteDevice(vm.MailAddress, vm.DeviceName, vm.SerialNum, vm.Memo);
            // A new RemoteDevice is always built from the dialog fields. An edit swaps it in place
            // of the selected object instead of changing that object.
            if (command == "NEW")
            {
                // 後ろに追加
                RemoteDeviceList.AddToLast(remoteDevice);
            }
            else
            {
                // 置き換え
                RemoteDeviceList.Replace(SelectedRemoteDevice, remoteDevice);
            }

            collectionView.Refresh();
        }
        #endregion

        #region 機器の削除
        public ICommand DelRemoteDeviceCommand { get; private set; }
        private void DelRemoteDevice(object parameter)
        {
            // 未選択
            if (SelectedRemoteDevice == null) return;

            var msgBox = new MsgBoxEx(Sys.MainWindow, "選択された機器をリストから削除します。\r\nよろしいですか？", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
            msgBox.ShowDialog();
            if (msgBox.Result == System.Windows.MessageBoxResult.No) return;

            RemoteDeviceList.Remove(SelectedRemoteDevice);
        }
        #endregion
    }
}
