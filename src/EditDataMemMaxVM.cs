/*
 * Validates up to four per-channel point counts typed as text. The constructor sizes MemMaxArray
 * from the list and sends each entry's value through SetMemMaxText, the same path the four text
 * properties use. Initial text and edited text are therefore checked the same way. Only text that
 * parses and lies from MemMax.Min to MemMax.Max reaches MemMaxArray. Anything else sets an error
 * on that property and leaves the previous number in place.
 */
namespace DM2S
{
    public class EditDataMemMaxVM : BindableBase
    {
        /// <summary>
        /// Four fixed slots, one per text property, so each entry's Index must be 0 to 3.
        /// </summary>
        private readonly string[] memMaxText = new string[4];

        public EditDataMemMaxVM( MemMaxList list )
        {
            // Sized from the list count, so each entry's Index must also be below Count for the
            // store at the end of SetMemMaxText.
            MemMaxArray = new int[list.Count];
            foreach ( var memMax in list )
            {
                SetMemMaxText( memMax.Index, memMax.Value.ToString() );
            }
        }

        /// <summary>
        /// チャンネルごとの計測データ記録ポイント数
        /// </summary>
        public int[] MemMaxArray { get; }

        public int MemMaxMax { get { return MemMax.Max; } }
        public int MemMaxMin { get { return MemMax.Min; } }

        public string MemMax1Text { get { return memMaxText[0]; } set { SetMemMaxText( 0, value ); } }
        public string MemMax2Text { get { return memMaxText[1]; } set { SetMemMaxText( 1, value ); } }
        public string MemMax3Text { get { return memMaxText[2]; } set { SetMemMaxText( 2, value ); } }
        public string MemMax4Text { get { return memMaxText[3]; } set { SetMemMaxText( 3, value ); } }

        private void SetMemMaxText( int index, string value )
        {
            if ( memMaxText[index] == value )
            {
                return;
            }
            memMaxText[index] = value;
            // Index 0 gives MemMax1Text, which matches the property the view binds to.
            string propertyName = string.Format( "MemMax{0}Text", index + 1 );
            OnPropertyChanged( propertyName );

            int tempValue;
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
            if ( tempValue < MemMax.Min || MemMax.Max < tempValue )
            {
                SetError( propertyName, "数値が入力範囲を超えています" );
                return;
            }
            // Example: the text "abc" fails TryParse, sets the error and returns, so MemMaxArray
            // keeps its previous number.
            ClearError( propertyName );

            MemMaxArray[index] = tempValue;
        }
    }
}
