/*
 * Backs the "other" tab of the basic settings edit page, showing four values read directly from
 * Sys.SettingsBasic.Other. Each value has an edit command that opens a modal dialog seeded with
 * the current value; on OK it writes the result into the model and sets the parent's IsModified.
 * Model PropertyChanged events are re-raised under the same name, so the view refreshes whenever
 * the model changes, from a dialog or from a load. This forwarding works because each getter here
 * has the same name as the model property it reads.
 */
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    /// <summary>
    /// SettingsBasicEditVM の当該タブページクラス（その他）
    /// </summary>
    public class TabPageOtherVM : BindableBase
    {
        /// <summary>
        /// Used only to mark the whole basic settings edit as modified after a successful dialog.
        /// </summary>
        private SettingsBasicEditVM parent;
        private SettingsBasicOther model;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">SettingsBasicEditVMインスタンス</param>
        public TabPageOtherVM(SettingsBasicEditVM parent)
        {
            this.parent = parent;
            model = Sys.SettingsBasic.Other;
            // Re-raises each model change under the same property name; this VM holds no copies,
            // so its getters then read the new value.
            model.PropertyChanged += (sender, e) =>
            {
                this.OnPropertyChanged(e.PropertyName);
            };

            EditRetryMaxCommand = CreateCommand(EditRetryMax);
            EditBattLimitCommand = CreateCommand(EditBattLimit);
            EditDelayTimeCommand = CreateCommand(EditDelayTime);
            EditOffsetTimeCommand = CreateCommand(EditOffsetTime);
        }

        /// <summary>
        /// 再送回数
        /// </summary>
        public int RetryMax
        {
            // Read-only here; the value changes only through the edit command or through other
            // writes to the model.
            get { return model.RetryMax; }
        }

        /// <summary>
        /// 電池電圧下限（V）
        /// </summary>
        public double BattLimit
        {
            get { return model.BattLimit; }
        }

        /// <summary>
        /// 遅延時間（秒）
        /// </summary>
        public int DelayTime
        {
            get { return model.DelayTime; }
        }

        /// <summary>
        /// オフセット時間（秒）
        /// </summary>
        public int OffsetTime
        {
            get { return model.OffsetTime; }
        }

        /// <summary>
        /// 「再送回数」＞「編集」ボタンのコマンド
        /// </summary>
        public ICommand EditRetryMaxCommand { get; private set; }
        private void EditRetryMax(object parameter)
        {
            // The dialog works on its own copy, so cancelling leaves the model untouched.
            var vm = new EditOtherRetryMaxVM(model.RetryMax);
            var v = new EditOtherRetryMaxV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            // A false or null result counts as cancel.
            if (result != true)
            {
                return;
            }

            model.RetryMax = vm.RetryMax;
            // Set after any OK, even when the value entered equals the old one.
            parent.IsModified = true;
        }

        /// <summary>
        /// 「電池電圧下限」＞「編集」ボタンのコマンド
        /// </summary>
        public ICommand EditBattLimitCommand { get; private set; }
        private void EditBattLimit(object parameter)
        {
            // Same pattern as RetryMax: the dialog is seeded with the current limit in volts.
            var vm = new EditOtherBattLimitVM(model.BattLimit);
            var v = new EditOtherBattLimitV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            if (result != true)
            {
                return;
            }

            // The new limit goes straight into the shared model, and the forwarding above
            // refreshes the display if the model raises a notice for it.
            model.BattLimit = vm.BattLimit;
            parent.IsModified = true;
        }

        /// <summary>
        /// 「遅延時間」＞「編集」ボタンのコマンド
        /// </summary>
        public ICommand EditDelayTimeCommand { get; private set; }
        private void EditDelayTime(object parameter)
        {
            // Seeded with the current delay in seconds; a false or null result below leaves it
            // unchanged.
            var vm = new EditOtherDelayTimeVM(model.DelayTime);
            var v = new EditOtherDelayTimeV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            if (result != true)
            {
                return;
            }

            // Written to the model and marked modified after any OK.
            model.DelayTime = vm.DelayTime;
            parent.IsModified = true;
        }

        /// <summary>
        /// 「オフセット時間」＞「編集」ボタンのコマンド
        /// </summary>
        public ICommand EditOffsetTimeCommand { get; private set; }
        private void EditOffsetTime(object parameter)
        {
            // Seeded with the current offset in seconds; only a true result writes it back.
            var vm = new EditOtherOffsetTimeVM(model.OffsetTime);
            var v = new EditOtherOffsetTimeV()
            {
                Owner = Application.Current.MainWindow,
                DataContext = vm
            };

            bool? result = v.ShowDialog();

            if (result != true)
            {
                return;
            }

            // Like the other edits, the parent is marked modified after OK whether or not the
            // value actually changed.
            model.OffsetTime = vm.OffsetTime;
            parent.IsModified = true;
        }
    }
}
