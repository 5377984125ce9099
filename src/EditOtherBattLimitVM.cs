/*
 * Holds BattLimit as editable text and checks each change for empty input, for text that is not a
 * number, and for a value outside the SettingsBasicOther bounds. The first failure is reported
 * through SetError. Text that passes updates BattLimit, cut to one decimal place. Rejected text
 * stays shown, and BattLimit keeps its last accepted value.
 */
using System;


namespace DM2S
{
    public class EditOtherBattLimitVM : BindableBase
    {
        private string battLimitText;
        public EditOtherBattLimitVM( double value )
        {
            // F1 gives one decimal, so 12.34 becomes "12.3". Going through the setter validates
            // the starting value as well.
            BattLimitText = string.Format( "{0:F1}", value );        
        }

        public string BattLimitText
        {
            get
            {
                return this.battLimitText;
            }
            set
            {
                if ( this.battLimitText == value )
                {
                    return;
                }
                this.battLimitText = value;
                // The change is announced before validation, so the view keeps showing typed text
                // even when it is rejected.
                OnPropertyChanged( nameof( this.BattLimitText ) );

                double tempValue;
                string propertyName = nameof( this.BattLimitText );
                if ( value == "" )
                {
                    SetError( propertyName, "値が入力されていません" );
                    return;
                }
                if ( false == double.TryParse( value, out tempValue ) )
                {
                    SetError( propertyName, "数値として認識できません" );
                    return;
                }
                if ( tempValue < BattLimitMin || BattLimitMax < tempValue )
                {
                    SetError( propertyName, "数値が入力範囲を超えています" );
                    return;
                }
                ClearError( propertyName );

                // Scaling by 10 and flooring drops further decimals toward negative infinity:
                // 12.37 gives 12.3 and -1.25 gives -1.3.
                BattLimit = Math.Floor( tempValue * 10 ) / 10;

            }
        }

        public double BattLimit { get; private set; }

        public double BattLimitMax { get { return SettingsBasicOther.BattLimitMax; } }
        public double BattLimitMin { get { return SettingsBasicOther.BattLimitMin; } }
        public double BattLimitUnit { get { return SettingsBasicOther.BattLimitUnit; } }

    }
}
