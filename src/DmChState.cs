/*
 * Holds one channel's connector type and CIN setting, and can load both from a comma-separated
 * line such as "2,0". ImportText changes nothing unless both fields parse and the type code is 1
 * to 3.
 */
using System;

namespace DM2S
{
    /// <summary>
    /// ch毎の入力状態を保持するクラス。「CINA」「CINB」「485」の３つのデータを持つ
    /// </summary>
    public class DmChState
    {
        /// <summary>
        /// 第2コンストラクタ。
        /// </summary>
        public DmChState()
        {
            // With no arguments, a channel starts as CInA with CIN state 1.
            this.ChType = ChType.CInA;
            this.CInState = 1;
        }

        /// <summary>
        /// 「type」「state」でインスタンスを初期化する。
        /// </summary>
        /// <param name="type"></param>
        /// <param name="state"></param>
        public DmChState(ChType type, int state)
        {
            this.ChType = type;
            this.CInState = state;
        }

        #region プロパティ                                             //-------

        /// <summary>
        /// 選択しているチャンネルタイプを取得、設定します。
        /// </summary>
        public ChType ChType { get; set; }

        /// <summary>
        /// CINの設定状態を取得、設定します。
        /// </summary>
        public int CInState { get; set; }

        #endregion

        #region メソッド                                               //-------

        /// <summary>
        /// 「csv」形式のテキストからメンバを読み込む。「"コネクタ種別,CIN設定"」
        /// </summary>
        /// <param name="text"></param>
        /// <returns>成功すれば「true」、失敗すれば「false」</returns>
        public bool ImportText(string text)
        {
            //CSVファイルの内容を分割
            var buff = text.Split(',');
            // Fields after the second are ignored, so "3,0,x" still succeeds. A null text throws
            // on Split.
            if (buff.Length < 2) return false;

            //数値に変換
            int type, state;
            // int.TryParse accepts surrounding spaces, so " 1, 5" gives CInA and state 5.
            if (!int.TryParse(buff[0], out type)) return false;
            if (!int.TryParse(buff[1], out state)) return false;

            //設定。
            switch (type)
            {
                case 1: this.ChType = ChType.CInA; break;
                case 2: this.ChType = ChType.CInB; break;
                case 3: this.ChType = ChType.Rs485; break;
                default: return false;
            }
            // The CIN state is taken as-is with no range check. It is set only after the type code
            // has been accepted.
            this.CInState = state;
            return true;
        }


        #endregion
    }
}
