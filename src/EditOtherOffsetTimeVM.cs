/*
 * Keeps OffsetTime as editable text and rejects empty, non-integer or out-of-range input with an
 * error keyed to OffsetTimeText. Text that passes is stored unchanged in OffsetTime. After a
 * rejection, OffsetTime keeps its previous accepted value.
 */
namespace DM2S
{
    public class EditOtherOffsetTimeVM : BindableBase
    {
        private string offsetTimeText;
        public EditOtherOffsetTimeVM( int value )
        {
            // Routing the initial number through the setter runs the same checks on it, so an
            // out-of-range starting value shows an error at once.
            OffsetTimeText = value.ToString();
        }

        public string OffsetTimeText
        {
            get
            {
                return this.offsetTimeText;
            }
            set
            {
                if ( this.offsetTimeText == value )
                {
                    return;
                }
                this.offsetTimeText = value;
                OnPropertyChanged( nameof( this.OffsetTimeText ) );

                int tempValue;
                string propertyName = nameof( this.OffsetTimeText );
                if ( value == "" )
                {
                    SetError( propertyName, "値が入力されていません" );
                    return;
                }
                if ( false == int.TryParse( value, out tempValue ) )
                {
                    SetError( propertyName, "数値として認識できません" );
                    return;
                }
                // Both bounds are inclusive, so a value equal to OffsetTimeMin or OffsetTimeMax is
                // accepted.
                if ( tempValue < OffsetTimeMin || OffsetTimeMax < tempValue )
                {
                    SetError( propertyName, "数値が入力範囲を超えています" );
                    return;
                }
                ClearError( propertyName );

                OffsetTime = tempValue;

            }
        }

        public int OffsetTime { get; private set; }

        public int OffsetTimeMax { get { return SettingsBasicOther.OffsetTimeMax; } }
        public int OffsetTimeMin { get { return SettingsBasicOther.OffsetTimeMin; } }


    }
}
