/*
 * Holds the Interval and BaseHour chosen in a dialog, with the choices exposed as IntervalSource
 * and BaseHourSource. Both setters skip unchanged values and otherwise raise a change
 * notification. Neither setter checks the value against its list.
 */
using System.Collections.Generic;

namespace DM2S
{
    public class EditRemoteIntervalVM : BindableBase
    {
        public RemoteIntervalDictionary IntervalSource { get; } = new RemoteIntervalDictionary();
        public BaseHourDictionary BaseHourSource { get; } = new BaseHourDictionary();

        private RemoteInterval interval;
        private int baseHour;

        public EditRemoteIntervalVM( RemoteInterval interval, int baseHour )
        {
            Interval = interval;
            // The baseHour field starts at 0, so passing 0 returns early in the setter without a
            // notification. No binding exists yet, so nothing is missed.
            BaseHour = baseHour;
        }

        public RemoteInterval Interval
        {
            get
            {
                return this.interval;
            }
            set
            {
                if ( this.interval == value )
                {
                    return;
                }
                this.interval = value;
                OnPropertyChanged( nameof( this.Interval ) );
            }
        }

        public int BaseHour
        {
            get
            {
                return this.baseHour;
            }
            set
            {
                if ( this.baseHour == value )
                {
                    return;
                }
                this.baseHour = value;
                OnPropertyChanged( nameof( this.BaseHour ) );
            }
        }

        public class BaseHourDictionary : Dictionary<int, string>
        {
            public BaseHourDictionary()
            {
                // Keys run from 0 to 23, each labelled by the format string, so key 7 is shown as
                // "7時".
                for ( int i = 0; i < 24; i++ )
                {
                    Add( i, string.Format( "{0}時", i ) );
                }
            }
        }
    }
}
