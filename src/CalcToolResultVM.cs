/*
 * Turns the input VM into a text report shown through Result. Calc builds a CalcTool.DmParam from
 * the input and computes daily current for the unit and for RS485 channels only. It then writes
 * one combined block for the unit plus every RS485 channel that shares its battery. Each RS485
 * channel with its own battery gets a separate block. calcItem writes each block, and Result is
 * replaced in a single assignment at the end, so the view updates once.
 */
using System.Text;
using System.Windows.Input;

namespace DM2S
{
    public class CalcToolResultVM : BindableBase
    {
        public CalcToolResultVM()
        {
            BackToPrevCommand = CreateCommand(BackToPrev);
        }

        #region Result 変更通知プロパティ
        private string result;

        public string Result
        {
            get
            {
                return this.result;
            }
            private set
            {
                // Skips the notification when the same text is set again, so running Calc twice
                // with unchanged input does not refresh the view.
                if (this.result == value)
                    return;
                this.result = value;
                OnPropertyChanged(nameof(Result));
            }
        }
        #endregion

        #region BackToPrevCommand ICommand プロパティ
        public ICommand BackToPrevCommand { get; private set; }

        private void BackToPrev(object parameter)
        {
            Sys.PageManager.BackToPrev();
        }
        #endregion

        public void Calc(CalcToolInputVM vm)
        {
            // ----------------------------------------
            // パラメータ計算

            var body = new StringBuilder();
            var dm = new CalcTool.DmParam(vm);
            dm.CalcTotalCurrentPerDay();
            // Only RS485 channels get their daily current computed. Channels of other types are
            // left out of every total and block below.
            foreach (var ch in dm.ChList)
            {
                if (ch.ChType != ChType.Rs485)
                {
                    continue;
                }
                ch.CalcTotalCurrentPerDay();
            }

            // ----------------------------------------
            // 計算結果作成

            body.Append("－－注意事項－－");
            body.AppendLine();
            body.Append("この計算ツールで算出される値はあくまで目安であって、実際の動作を保証する");
            body.Append("ものではありません。");
            body.AppendLine();
            body.AppendLine();

            body.Append("【 バッテリー稼働可能日数 】");
            body.AppendLine();
            body.AppendLine();

            var label = new StringBuilder();
            var totalCurrent = dm.TotalCurrentPerDay;
            label.Append("DM-2");
            bool isAppendCh = false;
            // Shared-battery RS485 channels add their daily current to the unit's total, and their
            // numbers are added to the label. For example, with CH1 and CH3 sharing, the label is
            // "DM-2・CH1・CH3接続ロガー". With none sharing, it stays "DM-2".
            foreach (var ch in dm.ChList)
            {
                if (ch.ChType != ChType.Rs485)
                {
                    continue;
                }
                if (!ch.IsUseDmBatt)
                {
                    continue;
                }
                isAppendCh = true;
                label.AppendFormat("・CH{0}", ch.Number);
                totalCurrent += ch.TotalCurrentPerDay;
            }
            if (isAppendCh)
            {
                label.Append("接続ロガー");
            }
            // The combined block always comes first and uses the unit's battery capacity, even
            // when no channel shares that battery.
            calcItem(body, label.ToString(), dm.BattCapa, totalCurrent);
            foreach (var ch in dm.ChList)
            {
                if (ch.ChType != ChType.Rs485)
                {
                    continue;
                }
                if (ch.IsUseDmBatt)
                {
                    continue;
                }
                // The label builder is reused, so it is cleared before each channel's own block.
                label.Clear();
                label.AppendFormat("CH{0}接続ロガー", ch.Number);
                calcItem(body, label.ToString(), ch.BattCapa, ch.TotalCurrentPerDay);
            }

            Result = body.ToString();
        }


        /// <summary>
        /// Writes one report block. Run days are capacity divided by daily current, scaled by 0.9
        /// for the normal figure and 0.6 for the cold figure. The panel size is daily current × 17
        /// / 1000. Example: a capacity of 7200 and a daily current of 800 give 9 × 0.9 = 8.1 days,
        /// 9 × 0.6 = 5.4 days and 800 × 17 / 1000 = 13.6 W, and the capacity shows as 7.2. With a
        /// daily current of zero, double division yields Infinity, or NaN if the capacity is also
        /// zero, and that value is printed.
        /// </summary>
        void calcItem(StringBuilder body, string label, double battCapa, double totalCurrent)
        {
            // 稼働日数計算
            double battDaysN = battCapa / totalCurrent * 0.9;
            double battDaysC = battCapa / totalCurrent * 0.6;

            // パネル最低容量計算
            double minPanelCapa = totalCurrent * 17 / 1000;

            body.AppendFormat("◆）{0}", label);
            // The capacity is divided by 1000 only for display, with one decimal place. The
            // run-day figures use the undivided value.
            body.AppendFormat("（バッテリー：{0:F1}AH）", battCapa / 1000);
            body.AppendLine();
            body.AppendLine();
            body.Append($"\tバッテリー稼働可能日数");
            body.AppendLine();
            body.AppendFormat($"\t= {battDaysN:F1}日（常温環境時）");
            body.AppendFormat($"、{battDaysC:F1}日（低温環境時）");
            body.AppendLine();
            body.AppendLine();

            body.Append("\tソーラーパネル最低必要容量");
            body.AppendLine();
            body.AppendFormat($"\t= {minPanelCapa:F1}W 以上");
            body.AppendLine();
            body.AppendLine();
            body.AppendLine();

        }

    }

}
