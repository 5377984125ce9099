/*
 * View model for two numeric fields edited as text: a time and a span. Each setter stores the text
 * and notifies, then rejects empty, unparsable or out-of-range input by setting an error under its
 * own name. Only on success does it clear the error and update the matching numeric property.
 * Limits and the time step come from SettingsBasicTuho.
 */
using System;

namespace DM2S
{
    public class EditTuhoOtherVM : BindableBase
    {
        private string cinTimeText;
        private string cinSpanText;

        /// <summary>
        /// Both values are formatted with the current culture and go through the setters, so
        /// initial values are validated like typed ones.
        /// </summary>
        public EditTuhoOtherVM(double cinTime, int cinSpan)
        {
            CInTimeText = cinTime.ToString();
            CInSpanText = cinSpan.ToString();
        }

        public string CInTimeText
        {
            get
            {
                return cinTimeText;
            }

            set
            {
                if (cinTimeText == value)
                {
                    return;
                }

                cinTimeText = value;
                OnPropertyChanged("CInTimeText");

                double v;
                string key = "CInTimeText";
                if (value == "")
                {
                    SetError(key, "値が入力されていません");
                    return;
                }

                if (!double.TryParse(value, out v))
                {
                    SetError(key, "数値として認識できません");
                    return;
                }
                else
                {
                    if (v < CInTimeMin || CInTimeMax < v)
                    {
                        SetError(key, "数値が入力範囲を超えています");
                        return;
                    }
                }

                ClearError(key);
                // Snaps the value to the nearest multiple of CInTimeUnit, with halves rounding
                // away from zero. With a unit of 0.5, input 1.25 gives 2.5 steps, rounded to 3, so
                // CInTime is 1.5.
                CInTime = Math.Round(v / CInTimeUnit, 0, MidpointRounding.AwayFromZero) * CInTimeUnit;
            }
        }

        /// <summary>
        /// Keeps its last accepted value while CInTimeText holds invalid text.
        /// </summary>
        public double CInTime { get; private set; }

        public double CInTimeMax
        {
            get { return SettingsBasicTuho.CInTimeMax; }
        }

        public double CInTimeMin
        {
            get { return SettingsBasicTuho.CInTimeMin; }
        }

        public double CInTimeUnit
        {
            get { return SettingsBasicTuho.CInTimeUnit; }
        }

        public string CInSpanText
        {
            get
            {
                return cinSpanText;
            }

            set
            {
                if (cinSpanText == value)
                {
                    return;
                }

                cinSpanText = value;
                OnPropertyChanged("CInSpanText");

                int v;
                string key = "CInSpanText";
                // Unlike the time field, this check treats null as missing as well as the empty
                // string.
                if (string.IsNullOrEmpty(value))
                {
                    SetError(key, "値が入力されていません");
                    return;
                }

                if (!int.TryParse(value, out v))
                {
                    SetError(key, "数値として認識できません");
                    return;
                }
                else
                {
                    if (v < CInSpanMin || CInSpanMax < v)
                    {
                        SetError(key, "数値が入力範囲を超えています");
                        return;
                    }
                }

                ClearError(key);
                // The span is stored as parsed, with no rounding.
                CInSpan = v;
            }
        }

        public int CInSpan { get; private set; }

        public int CInSpanMax
        {
            get { return SettingsBasicTuho.CInSpanMax; }
        }

        public int CInSpanMin
        {
            get { return SettingsBasicTuho.CInSpanMin; }
        }
    }
}
