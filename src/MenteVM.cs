namespace DM2S
{
    /// <summary>
    /// MenteV のビューモデル（メンテナンス）
    /// </summary>
    public class MenteVM : BindableBase
    {
        private string serialNum = "";

        /// <summary>
        /// シリアル番号
        /// </summary>
        public string SerialNum
        {
            get { return serialNum; }
            set
            {
                if (serialNum == value) { return; }
                serialNum = value;
                OnPropertyChanged();
            }
        }
    }
}
