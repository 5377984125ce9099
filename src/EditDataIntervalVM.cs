/*
 * Holds the interval, base hour and log flag that the interval dialog edits, together with the two
 * dictionaries it binds to. The constructor assigns the three values through their setters. Each
 * setter returns early when the value is unchanged and otherwise raises PropertyChanged for that
 * one property.
 */
namespace DM2S
{
    public class EditDataIntervalVM : BindableBase
    {
        /// <summary>
        /// Created with the instance and never replaced, since the property has no setter.
        /// </summary>
        public DataIntervalDictionary IntervalSource { get; } = new DataIntervalDictionary();
        /// <summary>
        /// Uses the dictionary type nested in EditRemoteIntervalVM, so this dialog and that one
        /// build the same kind of base-hour list.
        /// </summary>
        public EditRemoteIntervalVM.BaseHourDictionary BaseHourSource { get; } = new EditRemoteIntervalVM.BaseHourDictionary();

        private DataInterval interval;
        private int baseHour;
        private bool isUseLog;

        public EditDataIntervalVM( DataInterval interval, int baseHour, bool isUseLog )
        {
            Interval = interval;
            BaseHour = baseHour;
            IsUseLog = isUseLog;
        }

        public DataInterval Interval
        {
            get
            {
                return this.interval;
            }
            set
            {
                // The equality check skips the notification when a binding writes back the value
                // it already holds.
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

        public bool IsUseLog
        {
            get
            {
                return this.isUseLog;
            }
            set
            {
                if ( this.isUseLog == value )
                {
                    return;
                }
                this.isUseLog = value;
                OnPropertyChanged( nameof( this.IsUseLog ) );
            }
        }
    }
}
