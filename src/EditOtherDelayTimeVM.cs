/*
 * Keeps DelayTime as editable text and checks each change in order: empty, then not an integer,
 * then outside DelayTimeMin..DelayTimeMax. The first failure is reported through SetError. Only
 * text passing every check updates DelayTime, snapped down to a multiple of DelayTimeUnit.
 */
namespace DM2S
{
    public class EditOtherDelayTimeVM : BindableBase
    {
        private string delayTimeText;
        public EditOtherDelayTimeVM( int value )
        {
            DelayTimeText = value.ToString();
        }

        public string DelayTimeText
        {
            get
            {
                return this.delayTimeText;
            }
            set
            {
                if ( this.delayTimeText == value )
                {
                    return;
                }
                this.delayTimeText = value;
                OnPropertyChanged( nameof( this.DelayTimeText ) );

                int tempValue;
                string propertyName = nameof( this.DelayTimeText );
                if ( value == "" )
                {
                    SetError( propertyName, "値が入力されていません" );
                    return;
                }
                // Decimals such as "1.5" and numbers beyond the int range fail here, so they get
                // the not-recognised message rather than the range message.
                if ( false == int.TryParse( value, out tempValue ) )
                {
                    SetError( propertyName, "数値として認識できません" );
                    return;
                }
                if ( tempValue < DelayTimeMin || DelayTimeMax < tempValue )
                {
                    SetError( propertyName, "数値が入力範囲を超えています" );
                    return;
                }
                ClearError( propertyName );

                // Integer division drops the remainder: with a unit of 5, 23 becomes 4 * 5 = 20.
                // DelayTimeUnit must not be zero.
                DelayTime = tempValue / DelayTimeUnit * DelayTimeUnit;

            }
        }

        public int DelayTime { get; private set; }

        public int DelayTimeMax { get { return SettingsBasicOther.DelayTimeMax; } }
        public int DelayTimeMin { get { return SettingsBasicOther.DelayTimeMin; } }
        public int DelayTimeUnit { get { return SettingsBasicOther.DelayTimeUnit; } }

    }
}
