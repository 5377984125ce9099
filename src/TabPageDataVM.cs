/*
 * Data tab of the basic settings edit screen. It wraps Sys.SettingsBasic.Data and repeats each
 * model PropertyChanged under the same name, so the read-only pass-through properties refresh in
 * the view. Edits go through modal dialogs that get the current values; the model is changed only
 * when ShowDialog does not return false, and then the parent's IsModified is set. Mail recipients
 * are never removed one at a time: editing to an empty address or deleting replaces the entry with
 * an empty recipient at the same index, so the slots stay in place.
 */
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// SettingsBasicEditVM の当該タブページクラス
    /// </summary>
    public class TabPageDataVM : BindableBase
    {
        /// <summary>
        /// Kept only so that accepted edits can set parent.IsModified.
        /// </summary>
        private SettingsBasicEditVM parent;
        private SettingsBasicData model;
        /// <summary>
        /// The row selected in the view; the edit and delete handlers act on it and do nothing
        /// while it is null.
        /// </summary>
        private MailRecipient selectedMailRecipient;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">SettingsBasicEditVMインスタンス</param>
        public TabPageDataVM(SettingsBasicEditVM parent)
        {
            this.parent = parent;
            model = Sys.SettingsBasic.Data;
            // Re-raises the model's event under the same property name, so Interval, BaseHour and
            // IsUseLog update in the view without setters of their own.
            model.PropertyChanged += (sender, e) =>
            {
                this.OnPropertyChanged(e.PropertyName);
            };

            EditMailRecipientCommand = CreateCommand(EditMailRecipient);
            DelMailRecipientCommand = CreateCommand(DelMailRecipient);
            ClearMailRecipientCommand = CreateCommand(ClearMailRecipient);
            EditDataIntervalCommand = CreateCommand(EditDataInterval);
            EditDataMemMaxCommand = CreateCommand(EditDataMemMax);
        }

        /// <summary>
        /// メール宛先設定のリストオブジェクト
        /// </summary>
        public MailRecipientList MailRecipientList
        {
            get { return model.MailRecipientList; }
        }

        /// <summary>
        /// 選択されているメール宛先設定
        /// </summary>
        public MailRecipient SelectedMailRecipient
        {
            get { return selectedMailRecipient; }
            set
            {
                if (selectedMailRecipient == value)
                {
                    return;
                }
                selectedMailRecipient = value;
                OnPropertyChanged(nameof(SelectedMailRecipient));
            }
        }

        /// <summary>
        /// インターバル送信間隔時間（分または時間）
        /// </summary>
        public DataInterval Interval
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
        /// ログ情報の送受信
        /// </summary>
        public bool IsUseLog
        {
            get { return model.IsUseLog; }
        }

        /// <summary>
        /// 取込最大値リストのオブジェクト
        /// </summary>
        public MemMaxList MemMaxList
        {
            get { return model.MemMaxList; }
        }

        /// <summary>
        /// メール編集ボタンのコマンド
        /// </summary>
        public ICommand EditMailRecipientCommand { get; private set; }
        private void EditMailRecipient(object parameter)
        {
            MailRecipient item = SelectedMailRecipient;

            if (item == null)
            {
                return;
            }

            // The dialog edits its own view model built from the selected item, so cancelling
            // leaves the list unchanged.
            var vm = new EditMailRecipientVM(item, SettingType.Data);
            var v = new EditMailRecipientV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            if (result == false)
            {
                return;
            }

            MailRecipient newItem;

            // 空欄の場合、クリア
            if (vm.MailAddress == "")
            {
                // An empty address means clearing: the slot is reset to an empty recipient with
                // the same Index instead of being removed. For example, clearing the address of
                // the entry at index 3 leaves an empty entry at index 3.
                newItem = new MailRecipient(item.Index);
            }
            else
            {
                newItem = new MailRecipient(
                item.Index,
                vm.MailAddress,
                vm.AddressType,
                vm.Note);
            }

            // The entry is replaced by a new object, and the selection is moved to that object so
            // the highlighted row follows the replaced entry.
            model.MailRecipientList.Replace(newItem);
            SelectedMailRecipient = newItem;

            parent.IsModified = true;
        }

        /// <summary>
        /// 「選択して削除」ボタンのコマンド
        /// </summary>
        public ICommand DelMailRecipientCommand { get; private set; }
        private void DelMailRecipient(object parameter)
        {
            MailRecipient item = SelectedMailRecipient;

            if (item == null)
            {
                return;
            }

            MsgBoxEx msgBox = new MsgBoxEx(
                Sys.MainWindow,
                "選択された宛先\r\n\r\n\t" + item.MailAddress + "\r\n\r\nを削除します。よろしいですか？",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No);
            msgBox.ShowDialog();

            if (msgBox.Result == MessageBoxResult.No)
            {
                return;
            }

            // Deleting works like editing to an empty address: an empty recipient takes over the
            // same Index, so the slot count does not change.
            MailRecipient newItem = new MailRecipient(item.Index);
            model.MailRecipientList.Replace(newItem);
            SelectedMailRecipient = newItem;

            parent.IsModified = true;
        }

        /// <summary>
        /// 「メール宛先すべて削除」ボタンのコマンド
        /// </summary>
        public ICommand ClearMailRecipientCommand { get; private set; }
        private void ClearMailRecipient(object parameter)
        {
            // Defaults to No; only an explicit No aborts clearing the whole list.
            MsgBoxEx msgBox = new MsgBoxEx(
                Sys.MainWindow,
                "メール宛先を全てクリアします。\r\nよろしいですか？",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No);
            msgBox.ShowDialog();

            if (msgBox.Result == MessageBoxResult.No)
            {
                return;
            }
            
            model.MailRecipientList.Clear();

            parent.IsModified = true;
        }

        /// <summary>
        /// 「編集」ボタンのコマンド
        /// </summary>
        public ICommand EditDataIntervalCommand { get; private set; }
        private void EditDataInterval(object parameter)
        {
            // The dialog gets the current interval, base hour and log flag as starting values; the
            // model is written only after the dialog is accepted.
            var vm = new EditDataIntervalVM(model.Interval, model.BaseHour, model.IsUseLog);
            var v = new EditDataIntervalV()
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
            // All three values are copied back together so the model stays consistent with what
            // the dialog showed.
            model.BaseHour = vm.BaseHour;
            model.IsUseLog = vm.IsUseLog;

            parent.IsModified = true;
        }

        /// <summary>
        /// 「編集」ボタンのコマンド
        /// </summary>
        public ICommand EditDataMemMaxCommand { get; private set; }
        private void EditDataMemMax(object parameter)
        {
            // The dialog starts from the current list and returns its result in MemMaxArray.
            EditDataMemMaxVM vm = new EditDataMemMaxVM(model.MemMaxList);
            EditDataMemMaxV v = new EditDataMemMaxV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            if (result == false)
            {
                return;
            }

            // Runs for the model list's Count, so MemMaxArray must have at least that many
            // entries; entry i is rebuilt with index i and the dialog's i-th value.
            for (int i = 0; i < model.MemMaxList.Count; i++)
            {
                model.MemMaxList.Replace(new MemMax(i, vm.MemMaxArray[i]));
            }

            parent.IsModified = true;
        }
    }
}
