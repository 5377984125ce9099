/*
 * Offers RetryMax as a choice from a fixed list of integers. The list is built once in the
 * constructor from the SettingsBasicOther bounds. Only changes to the selected value raise a
 * notification.
 */
namespace DM2S
{
    public class EditOtherRetryMaxVM : BindableBase
    {
        private int retryMax;
        public EditOtherRetryMaxVM( int value )
        {
            InitRetryMaxSource();
            RetryMax = value;
        }

        public int RetryMax
        {
            get
            {
                return this.retryMax;
            }
            set
            {
                if ( this.retryMax == value )
                {
                    return;
                }
                this.retryMax = value;
                OnPropertyChanged( nameof( this.RetryMax ) );
            }
        }

        public int[] RetryMaxSource { get; private set; }

        private void InitRetryMaxSource()
        {
            int max = SettingsBasicOther.RetryMaxMax;
            int min = SettingsBasicOther.RetryMaxMin;
            // Both bounds are inclusive, so min 0 and max 3 give {0, 1, 2, 3}. A max lower than
            // min - 1 gives a negative size and throws.
            RetryMaxSource = new int[max-min+1];
            int v = min;
            for(int i = 0; i < this.RetryMaxSource.Length; i++)
            {
                RetryMaxSource[i] = v++;
            }

        }


    }
}
