/*
 * Maps each SettingType value to its Japanese display label, returning an empty string for any
 * value not named in the switch.
 */
namespace DM2S
{
    /// <summary>
    /// 設定種別
    /// </summary>
    public static class SettingTypeExt
    {
        /// <summary>テキストを返す</summary>
        public static string GetText ( this SettingType value )
        {
            switch ( value ) {
            case SettingType.Teiki:         return "定期通知"   ;
            case SettingType.Tuho:          return "警報通報"   ;
            case SettingType.Data:          return "データ送信" ;
            case SettingType.Remote:        return "遠隔制御"   ;
            case SettingType.Other:         return "詳細"       ;
            default:                        return ""           ;
            }
        }
    }
}
