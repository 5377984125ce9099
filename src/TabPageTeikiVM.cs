/*
 * View model for the Teiki settings tab, bound to Sys.SettingsBasic.Teiki. Each command opens a
 * modal dialog on a separate view model filled from the model. Only when the dialog returns true
 * does the command write a new object or value back and set the parent's IsModified. Recipient
 * edits and deletions replace the entry at the same Index rather than removing it, and the
 * selection follows the new object.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// TabPageTeikiV のビューモデルです。
    /// </summary>
    public class TabPageTeikiVM : BindableBase
    {
        private readonly SettingsBasicEditVM parent;
        private readonly SettingsBasicTeiki model;
        private MailRecipient selectedMailRecipient;

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="parent">親のビューモデル</param>
        public TabPageTeikiVM(SettingsBasicEditVM parent)
        {
            this.parent = parent;
            model = Sys.SettingsBasic.Teiki;
            // Forwards every model property change under the same name, so pass-through properties
            // such as TeikiHour and MailContent refresh when the model changes.
            model.PropertyChanged += (sender, e) => { OnPropertyChanged(e.PropertyName); };
            // コマンド作成
            EditMailRecipientCommand    = CreateCommand(EditMailRecipient,  null);
            DelMailRecipientCommand     = CreateCommand(DelMailRecipient,   null);
            ClearMailRecipientCommand   = CreateCommand(ClearMailRecipient, null);
            EditMailContentCommand      = CreateCommand(EditMailContent,    null);
            EditTeikiOtherCommand       = CreateCommand(EditTeikiOther,     null);
            
        }

        /// <summary>
        /// プロパティー：メール宛先リスト
        /// </summary>
        public MailRecipientList MailRecipientList { get { return model.MailRecipientList; } }

        /// <summary>
        /// プロパティー：選択されたメール宛先
        /// </summary>
        public MailRecipient SelectedMailRecipient
        {
            get { return selectedMailRecipient; }
            set
            {
                if (selectedMailRecipient == value) { return; }
                selectedMailRecipient = value;
                OnPropertyChanged(nameof(SelectedMailRecipient));
            }
        }

        /// <summary>
        /// プロパティー：メール本文
        /// </summary>
        public MailContent MailContent { get { return model.MailContent; } }

        /// <summary>
        /// プロパティー：通信時刻（０～２３）
        /// </summary>
        public int TeikiHour { get { return model.TeikiHour; } }

        /// <summary>
        /// コマンド：メール宛先を編集します。
        /// </summary>
        public ICommand EditMailRecipientCommand { get; private set; }
        private void EditMailRecipient(object parameter)
        {
            var item = SelectedMailRecipient;
            // With nothing selected, the command does nothing.
            if (item == null) { return; }
            var editVM = new EditMailRecipientVM(item, SettingType.Teiki);
            var editV = new EditMailRecipientV() { Owner = Application.Current.MainWindow, DataContext = editVM };
            var r = editV.ShowDialog();
            // ShowDialog returns null or false when the dialog closes without OK; both cases
            // discard the edits.
            if (r == null || r == false) { return; }
            MailRecipient newItem;
            // メールアドレスが入力されていなければ空削除状態にする。
            if (editVM.MailAddress == "") { newItem = new MailRecipient(item.Index); }
            // メールアドレスが入力されていれば登録する。
            else { newItem = new MailRecipient(item.Index, editVM.MailAddress, editVM.AddressType, editVM.Note); }
            this.model.MailRecipientList.Replace(newItem);
            // The old instance is no longer in the list, so the selection moves to the
            // replacement.
            SelectedMailRecipient = newItem;
            parent.IsModified = true;
        }

        /// <summary>
        /// コマンド：メール宛先を削除します。
        /// </summary>
        public ICommand DelMailRecipientCommand { get; private set; }
        private void DelMailRecipient(object parameter)
        {
            var item = SelectedMailRecipient;
            if (item == null) { return; }
            var msgBox = new MsgBoxEx(Sys.MainWindow, $"選択された宛先\r\n\r\n\t{item.MailAddress}\r\n\r\nを削除します。よろしいですか？", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            msgBox.ShowDialog();
            if (msgBox.Result == MessageBoxResult.No) { return; }
            // Deleting replaces the entry with one that carries only its Index, instead of
            // removing it from the list.
            MailRecipient newItem = new MailRecipient(item.Index);
            this.model.MailRecipientList.Replace(newItem);
            SelectedMailRecipient = newItem;
            parent.IsModified = true;
        }

        /// <summary>
        /// コマンド：メール宛先を全てクリアーします。
        /// </summary>
        public ICommand ClearMailRecipientCommand { get; private set; }
        private void ClearMailRecipient(object parameter)
        {
            var msgBox = new MsgBoxEx(Sys.MainWindow, "メール宛先を全てクリアします。\r\nよろしいですか？", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            msgBox.ShowDialog();
            if (msgBox.Result == MessageBoxResult.No) { return; }
            // Unlike deletion, this leaves SelectedMailRecipient as it was.
            model.MailRecipientList.Clear();
            parent.IsModified = true;
        }

        /// <summary>
        /// コマンド：メール本文データを編集します。
        /// </summary>
        public ICommand EditMailContentCommand { get; private set; }
        private void EditMailContent(object parameter)
        {
            var editVM = new EditMailContentVM(this.MailContent);
            var editV = new EditMailContentV() { Owner = Application.Current.MainWindow, DataContext = editVM };
            var r = editV.ShowDialog();
            if (r == null || r == false) { return; }
            // A new MailContent replaces the old one rather than changing it in place, so a
            // cancelled dialog never touches the model.
            model.MailContent = new MailContent(0, editVM.Subject, editVM.Body);
            parent.IsModified = true;
        }

        /// <summary>
        /// コマンド：通信時刻を編集します。
        /// </summary>
        public ICommand EditTeikiOtherCommand { get; private set; }
        private void EditTeikiOther(object parameter)
        {
            // The dialog edits a copy of the hour; the model changes only on OK.
            var editVM = new EditTeikiOtherVM(model.TeikiHour);
            var editV = new EditTeikiOtherV() { Owner = Application.Current.MainWindow, DataContext = editVM };
            var r = editV.ShowDialog();
            if (r == null || r == false) { return; }
            model.TeikiHour = editVM.TeikiHour;
            parent.IsModified = true;
        }

    }
}
