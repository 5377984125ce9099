/*
 * View model for the notification-settings tab, working on the shared Sys.SettingsBasic.Tuho model
 * and reporting edits to its parent through parent.IsModified. Mail recipients are shown through
 * the collection's default view, filtered so only the recipients of the currently selected group
 * are visible. Edit and delete commands never mutate the selected item in place; they build a new
 * item carrying the same Index, hand it to the list's Replace, and reselect it. Model property
 * changes are re-raised under the same names, so bindings to CInTime and CInSpan refresh when the
 * model announces them.
 */
using DM2S.IO;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    // タブページ「通報設定」用ビューモデル
    public class TabPageTuhoVM : BindableBase
    {
        // Ref.
        private SettingsBasicEditVM parent;

        // コレクションビュー（メール宛先）
        private readonly SettingsBasicTuho model;
        /// <summary>
        /// GetDefaultView returns the one default view for the list, so this filter affects every
        /// control bound directly to MailRecipientList.
        /// </summary>
        private readonly System.ComponentModel.ICollectionView collectionView;
        /// <summary>
        /// Starts at 0 and is set to 1 in the constructor, so the first group shown is group 1.
        /// </summary>
        private int selectedGroup;

        // 選択されているメール宛先
        private MailRecipient selectedMailRecipient;

        // 選択されているメール内容
        private MailContent selectedMailContent;


        public TabPageTuhoVM(SettingsBasicEditVM parent)
        {
            // 親ビューモデルをセット
            this.parent = parent;

            // モデが所属するデータモデルの参照取得
            model = Sys.SettingsBasic.Tuho;
            // Forwards each model PropertyChanged under the same name, which is how the read-only
            // CInTime and CInSpan wrappers get refreshed.
            model.PropertyChanged += (sender, e) =>
            {
                OnPropertyChanged(e.PropertyName);
            };

            // コマンド作成
            EditMailRecipientCommand = CreateCommand(EditMailRecipient);
            DelMailRecipientCommand = CreateCommand(DelMailRecipient);
            ClearMailRecipientCommand = CreateCommand(ClearMailRecipient);
            EditMailContentCommand = CreateCommand(EditMailContent);
            EditTuhoOtherCommand = CreateCommand(EditTuhoOther);

            // Set before the view exists; the null-conditional Refresh in the setter skips safely,
            // and the filter added next reads this value from the start.
            SelectedGroup = 1;

            // コレクションビュー作成（リスト切替必須に付き）
            collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(model.MailRecipientList);
            // The filter reads SelectedGroup each time it runs, so with group 2 selected only
            // recipients whose Group is 2 appear; a refresh is needed to re-apply it.
            collectionView.Filter = item =>
            {
                return (((MailRecipient)item).Group == SelectedGroup);
            };
        }

        // コレクションビュー切替用
        public int SelectedGroup
        {
            get
            {
                return selectedGroup;
            }
            set
            {
                if (selectedGroup == value)
                    return;

                selectedGroup = value;
                OnPropertyChanged();
                // Re-applies the filter when the group changes.
                collectionView?.Refresh();
            }
        }

        // メール宛先リスト
        public MailRecipientList MailRecipientList => model.MailRecipientList;

        // 選択メール宛先
        public MailRecipient SelectedMailRecipient
        {
            get
            {
                return selectedMailRecipient;
            }
            set
            {
                // Compares references, so setting an equal but newly created recipient still
                // counts as a change and notifies.
                if (selectedMailRecipient == value)
                    return;

                selectedMailRecipient = value;
                OnPropertyChanged();
            }
        }

        // メール内容リスト
        public MailContentList MailContentList => model.MailContentList;

        // 選択メール内容
        public MailContent SelectedMailContent
        {
            get
            {
                return selectedMailContent;
            }
            set
            {
                if (selectedMailContent == value)
                    return;

                selectedMailContent = value;
                OnPropertyChanged();
            }
        }

        // 警報発生確認時間
        public double CInTime => model.CInTime;

        // 同一イベントの連続通報禁止時間
        public int CInSpan => model.CInSpan;

        /***** 選択されているメール宛先を編集 *****/
        public ICommand EditMailRecipientCommand { get; private set; }
        /// <summary>
        /// Does nothing without a selection; otherwise edits through a dialog and writes the result
        /// back as a new recipient object.
        /// </summary>
        private void EditMailRecipient(object parameter)
        {

            // 現在選択されているメール宛先取得
            MailRecipient item = SelectedMailRecipient;

            // 選択コレクションがなければ何もしない
            if (item == null)
                return;

            // 選択されたメール宛先編集画面として表示
            var vm = new EditMailRecipientVM(item, SettingType.Tuho);
            var dlg = new EditMailRecipientV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };
            bool? result = dlg.ShowDialog();

            // キャンセルされた場合は何もしない
            if (result != true)
                return;

            // 未入力扱いの場合は新規エントリー、それ以外は変更する
            MailRecipient newItem;
            // An empty address counts as clearing the slot, producing a recipient with only its
            // Index, the same shape used for deletion below.
            if (vm.MailAddress == "")
                newItem = new MailRecipient(item.Index);
            else
            {
                newItem = new MailRecipient(item.Index, vm.MailAddress, vm.AddressType, vm.Note);
                // Each position i in the dialog's ChLinkArray becomes a ChLink numbered i, so the
                // array order defines the channel numbers.
                for (int i = 0; i < vm.ChLinkArray.Length; i++)
                    newItem.ChLinkList.Replace(new ChLink(i, vm.ChLinkArray[i]));
            }
            // Replace receives a new object keeping item.Index; the selection is then pointed at
            // that new object so it follows the edit.
            model.MailRecipientList.Replace(newItem);

            // 選択状態戻す
            SelectedMailRecipient = newItem;

            // 変更フラグを立てる
            parent.IsModified = true;
        }

        /***** 選択されているメール宛先を削除 *****/
        public ICommand DelMailRecipientCommand { get; private set; }
        /// <summary>
        /// Deleting does not shrink the list: the slot is replaced by an index-only recipient, the
        /// same result as saving an empty address in the editor.
        /// </summary>
        private void DelMailRecipient(object parameter)
        {
            // 現在選択されているメール宛先取得
            MailRecipient item = SelectedMailRecipient;

            // 選択コレクションがなければ何もしない
            if (item == null)
                return;

            // 確認画面
            var dlg = new MsgBoxEx(Sys.MainWindow, "" +
                "選択された宛先\r\n\r\n\t" +
                item.MailAddress +
                "\r\n\r\nを削除します。よろしいですか？",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            dlg.ShowDialog();
            // The default button is No, so the entry is blanked only on an explicit Yes.
            if (dlg.Result == MessageBoxResult.No)
                return;

            // 指定したメール宛先区画をクリアする
            MailRecipient newItem = new MailRecipient(item.Index);
            model.MailRecipientList.Replace(newItem);

            // 選択状態戻す
            SelectedMailRecipient = newItem;

            // 変更フラグを立てる
            parent.IsModified = true;
        }

        /***** メール宛先の全消去 *****/
        public ICommand ClearMailRecipientCommand { get; private set; }
        private void ClearMailRecipient(object parameter)
        {
            // 確認画面
            var dlg = new MsgBoxEx(Sys.MainWindow, "" +
                "メール宛先を全てクリアします。\r\n" +
                "よろしいですか？",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            // Only an explicit No cancels; any other dialog result goes on to clear all
            // recipients.
            dlg.ShowDialog();
            if (dlg.Result == MessageBoxResult.No)
                return;

            // 全メール宛先区画をクリアする
            model.MailRecipientList.Clear();

            // 変更フラグを立てる
            parent.IsModified = true;
        }

        /***** 指定メール内容編集 *****/
        public ICommand EditMailContentCommand { get; private set; }
        /// <summary>
        /// Mail content follows the same copy-and-replace pattern, keeping the item's Index and
        /// taking subject and body from the dialog.
        /// </summary>
        private void EditMailContent(object parameter)
        {
            // 現在選択されているメール内容取得
            MailContent item = SelectedMailContent;

            // 選択コレクションがなければ何もしない
            if (item == null)
                return;

            // 選択されたメール内容編集画面として表示
            var vm = new EditMailContentVM(item);
            var dlg = new EditMailContentV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };
            // Nothing is written back unless the dialog returns true.
            bool? result = dlg.ShowDialog();

            // キャンセルされた場合は何もしない
            if (result != true)
                return;

            // 変更する
            model.MailContentList.Replace(new MailContent(
                item.Index,
                vm.Subject,
                vm.Body
            ));

            // 変更フラグを立てる
            parent.IsModified = true;
        }

        /***** 通報設定詳細設定 *****/
        public ICommand EditTuhoOtherCommand { get; private set; }
        /// <summary>
        /// The dialog is seeded with the current CInTime and CInSpan and on confirmation writes
        /// both back to the model and marks the parent modified.
        /// </summary>
        private void EditTuhoOther(object parameter)
        {
            // 通報設定詳細設定画面として表示
            var vm = new EditTuhoOtherVM(model.CInTime, model.CInSpan);
            var dlg = new EditTuhoOtherV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };
            bool? result = dlg.ShowDialog();

            // キャンセルされた場合は何もしない
            if (result != true)
                return;

            // 値を変更する
            model.CInTime = vm.CInTime;
            model.CInSpan = vm.CInSpan;

            // 変更フラグを立てる
            parent.IsModified = true;
        }
    }
}
