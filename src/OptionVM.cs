/*
 * Backs the options page, which holds one WindowOption and edits it through a dialog. Every
 * property change on WindowOption is raised again on this VM under the same name, so bindings
 * written against this VM refresh as well.
 */
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    public class OptionVM : BindableBase
    {
        public OptionVM()
        {
            WindowOption = new WindowOption();

            // 各プロパティ変更通知を全て新インスタンスに引き継ぐ
            WindowOption.PropertyChanged += (sender, e) =>
            {
                OnPropertyChanged(e.PropertyName);
            };

            BackToPrevCommand = CreateCommand(BackToPrev);
            EditWindowOptionCommand = CreateCommand(EditWindowOption);
        }

        public WindowOption WindowOption { get; private set; }

        #region ToPrev

        public ICommand BackToPrevCommand { get; private set; }
        private void BackToPrev(object parameter) => Sys.PageManager.BackToPrev();
        #endregion

        #region 表示オプション編集

        public ICommand EditWindowOptionCommand { get; private set; }

        /// <summary>
        /// 表示オプションの編集
        /// </summary>
        /// <param name="parameter"></param>
        public void EditWindowOption(object parameter)
        {
            // オプションの編集
            var editModel = WindowOption.CreateClone();

            // The dialog edits a clone, so cancelling leaves WindowOption untouched. On OK only
            // FontSizeRatio is copied back and then saved, so any other field changed on the clone
            // is dropped.
            var v = new EditWindowOptionV
            {
                Owner = Application.Current.MainWindow,
                DataContext = new EditWindowOptionVM(editModel)
            };
            var result = v.ShowDialog();
            if (result == false) return;

            // 編集結果を保存
            WindowOption.FontSizeRatio = editModel.FontSizeRatio;
            WindowOption.Save();
        }
        #endregion

        /// <summary>
        /// アプリ設定ファイル（Option.xml）をもとに各アプリオプションを読み込む
        /// </summary>
        public void LoadAppSettings()
            => WindowOption.Load();
    }
}
