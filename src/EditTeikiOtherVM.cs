/*
 * View model for choosing an hour. It holds the selected TeikiHour and a fixed list of hours 0 to
 * 23 for the view to offer. Setting TeikiHour raises a change notice only when the value differs.
 */
namespace DM2S
{
    public class EditTeikiOtherVM : BindableBase
    {
        private int teikiHour;

        public EditTeikiOtherVM(int teikiHour)
        {
            InitTeikiHourSource();
            // The value is not checked against TeikiHourSource.
            TeikiHour = teikiHour;
        }

        public int TeikiHour
        {
            get
            {
                return teikiHour;
            }

            set
            {
                if (teikiHour == value)
                {
                    return;
                }

                teikiHour = value;
                OnPropertyChanged("TeikiHour");
            }
        }

        public int[] TeikiHourSource { get; private set; }

        private void InitTeikiHourSource()
        {
            TeikiHourSource = new int[24];
            for (int i = 0; i < TeikiHourSource.Length; i++)
                TeikiHourSource[i] = i;
        }
    }
}
