namespace DM2S
{
    /// <summary>
    /// 遠隔制御「設定変更」ページのビューモデル
    /// </summary>
    public class RemoteTypeSetVM : BindableBase
    {
        private SettingItemList settingItemList = new SettingItemList();

        /// <summary>
        /// 基本設定から作った設定項目リスト
        /// </summary>
        public SettingItemList SettingItemList
        {
            get { return settingItemList; }
            private set
            {
                settingItemList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 基本設定から設定項目リストを作る
        /// </summary>
        public void CreateList()
        {
            SettingItemList = new IO.SettingItemListIO.Creator(Sys.SettingsBasic).Create();
        }
    }
}
