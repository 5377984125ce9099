/*
 * Holds the calculator's input state: one DmParamVM and four ChParamVM channel entries, each
 * checking its own text fields through SetError and ClearError. The Next command reads their error
 * state and shows one error message in a dialog. If there is no error, it navigates to the result
 * page and passes itself to CalcToolResultVM.Calc, which reads the values entered here. ChParamVM
 * changes its interval list and channel-count lists when the logger model changes, and it resets
 * the dependent selections each time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace DM2S
{
    public class CalcToolInputVM : BindableBase
    {
        public CalcToolInputVM()
        {
            Dm = new DmParamVM();
            ChList = new ObservableCollection<ChParamVM>();
            // The list always holds exactly four channels. Each gets its index 0 to 3 and shows
            // the number index + 1.
            for (int i = 0; i < 4; i++)
            {
                ChList.Add(new ChParamVM(i));
            }

            BackToPrevCommand = CreateCommand(BackToPrev);
            NextCommand = CreateCommand(Next);
        }

        public DmParamVM Dm { get; }

        public ObservableCollection<ChParamVM> ChList { get; }

        #region BackToPrevCommand ICommand プロパティ
        public ICommand BackToPrevCommand { get; private set; }

        private void BackToPrev(object parameter)
        {
            Sys.PageManager.BackToPrev();
        }
        #endregion

        #region NextCommand ICommand プロパティ
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// Stops at the first error found and shows only that one message. The Dm entry is checked
        /// first, then the channels in list order. For example, if the Dm entry and channel 2 both
        /// have errors, only the Dm entry's LastError is shown.
        /// </summary>
        private void Next(object parameter)
        {
            string lastError = null;
            bool hasError = this.Dm.HasErrors;
            if (hasError)
            {
                lastError = this.Dm.LastError;
            }
            else
            {
                foreach (ChParamVM item in this.ChList)
                {
                    if (item.HasErrors)
                    {
                        hasError = true;
                        lastError = item.LastError;
                        break;
                    }
                }
            }

            // Navigation happens before Calc runs, so the result page is shown and then its Result
            // text is filled from the values entered here.
            if (!hasError)
            {
                // 画面遷移
                Sys.PageManager.Navigate(Sys.PageBuf.CalcToolResult);
                (Sys.PageBuf.CalcToolResult.DataContext as CalcToolResultVM).Calc(this);
                return;
            }

            var dlg = new MsgBoxEx(Sys.MainWindow, lastError, MessageBoxButton.OK, MessageBoxImage.Error);
            dlg.ShowDialog();
        }
        #endregion

        #region 子クラス

        /// <summary>
        /// One channel's settings. Its model choice decides which interval dictionary and which A/B
        /// channel-count dictionaries are offered, through the IntervalSource, ChsASource and
        /// ChsBSource getters.
        /// </summary>
        public class ChParamVM : BindableBase
        {
            public ChParamVM(int index)
            {
                this.Index = index;
                this.Number = index + 1;
                // The tmModel field starts as SD32MW6, so assigning SD1M here always runs the full
                // TmModel setter. That resets the intervals, sets ChNumsA to 1 and raises every
                // dependent notification.
                this.ChType = ChType.CInA;
                this.TmModel = TmModel.SD1M;
                // The battCapaText field is still null, so "" counts as a change. The setter then
                // stores the shared-battery text and sets IsUseDmBatt to true, so every channel
                // starts out sharing the Dm battery.
                this.BattCapaText = "";
            }

            public ChTypeDictionary ChTypeSource { get; } = new ChTypeDictionary();

            public TmModelDictionary TmModelSource { get; } = new TmModelDictionary();

            /// <summary>
            /// These dictionaries are built once per channel and never changed. The getters below
            /// only choose which instance to return.
            /// </summary>
            readonly TmNormalIntervalDictionary normalIntervalSource = new TmNormalIntervalDictionary();

            readonly TmMultiIntervalDictionary multiIntervalSource = new TmMultiIntervalDictionary();

            readonly SD1MChsDictionary sd1mChsSource = new SD1MChsDictionary();

            readonly SD4MChsDictionary sd4mChsSource = new SD4MChsDictionary();

            readonly SD31MChsADictionary sd31mChsASource = new SD31MChsADictionary();

            readonly SD31MChsBDictionary sd31mChsBSource = new SD31MChsBDictionary();

            readonly SD32MChsADictionary sd32mChsASource = new SD32MChsADictionary();

            readonly SD32MChsBDictionary sd32mChsBSource = new SD32MChsBDictionary();

            readonly SD32MW6ChsADictionary sd32mw6ChsASource = new SD32MW6ChsADictionary();

            public int Index { get; }

            public int Number { get; }

            #region ChType 変更通知プロパティ
            private ChType chType;

            public ChType ChType
            {
                get { return this.chType; }
                // Raises the notification only on a real change, so assigning the same value again
                // does nothing.
                set
                {
                    if (this.chType == value)
                    {
                        return;
                    }
                    this.chType = value;
                    OnPropertyChanged(nameof(ChType));
                }
            }
            #endregion

            #region TmModel 変更通知プロパティ

            private TmModel tmModel = TmModel.SD32MW6;

            public TmModel TmModel
            {
                get { return this.tmModel; }
                set
                {
                    if (this.tmModel == value)
                    {
                        return;
                    }
                    this.tmModel = value;
                    OnPropertyChanged(nameof(TmModel));

                    // 計測モード変更
                    OnPropertyChanged(nameof(MultiMode));
                    // Both intervals go back to H001 because IntervalSource may now return the
                    // other dictionary, normal or multi, and the previous choice belongs to the
                    // old list.
                    IntervalA = TmInterval.H001;
                    IntervalB = TmInterval.H001;
                    OnPropertyChanged(nameof(IntervalSource));
                    OnPropertyChanged(nameof(IntervalA));
                    OnPropertyChanged(nameof(IntervalB));

                    // 計測点数変更
                    switch (TmModel)
                    {
                    case TmModel.SD1M:
                        this.ChNumsA = 1;
                        break;

                    case TmModel.SD4M:
                        this.ChNumsA = 4;
                        break;

                    case TmModel.SD4MLV4A:
                        this.ChNumsA = 4;
                        break;

                    case TmModel.SD31M:
                        this.ChNumsA = 30;
                        this.ChNumsB = 1;
                        break;

                    case TmModel.SD32MW:
                        this.ChNumsA = 30;
                        this.ChNumsB = 2;
                        break;

                    case TmModel.SD32MW4:
                        this.ChNumsA = 30;
                        this.ChNumsB = 2;
                        break;

                    case TmModel.SD32MW6:
                        this.ChNumsA = 60;
                        this.ChNumsB = 2;
                        break;
                    }

                    OnPropertyChanged(nameof(ChsASource));
                    OnPropertyChanged(nameof(ChsBSource));
                    OnPropertyChanged(nameof(ChNumsA));
                    OnPropertyChanged(nameof(ChNumsB));
                }
            }
            #endregion

            public TmMultiMode MultiMode => this.TmModel.GetMultiMode();

            #region BattCapaText 変更通知プロパティ
            private string battCapaText;

            public string BattCapaText
            {
                get { return this.battCapaText; }
                set
                {
                    if (this.battCapaText == value)
                    {
                        return;
                    }

                    // The error key is the property name, so ClearError in the shared-battery
                    // branch removes any parse error left from an earlier entry.
                    const string key = nameof(BattCapaText);
                    const string useDmBatt = "DM-2と共有";

                    // An empty entry or the shared text both mean "share the Dm battery". The
                    // field is set to the shared text so the box shows it. BattCapa is left as it
                    // was, and the result page is expected to check IsUseDmBatt.
                    if (value == "" || value == useDmBatt)
                    {
                        this.battCapaText = useDmBatt;
                        this.IsUseDmBatt = true;
                        OnPropertyChanged(nameof(BattCapaText));
                        OnPropertyChanged(nameof(IsUseDmBatt));
                        ClearError(key);
                        return;
                    }
                    this.battCapaText = value;
                    this.IsUseDmBatt = false;
                    OnPropertyChanged(nameof(BattCapaText));
                    OnPropertyChanged(nameof(IsUseDmBatt));

                    double battCapa;
                    // Parsing uses the current culture. On failure, BattCapa keeps its last parsed
                    // value and only the error marks the entry as invalid. For example, "3.6" sets
                    // BattCapa to 3.6 and IsUseDmBatt to false, while "abc" sets an error and
                    // changes nothing else.
                    if (!double.TryParse(value, out battCapa))
                    {
                        SetError(key, "数値として認識できない項目があります。");
                        return;
                    }
                    ClearError(key);
                    this.BattCapa = battCapa;
                }
            }
            #endregion

            public double BattCapa { get; private set; }

            public bool IsUseDmBatt { get; private set; }

            public int ChNumsA { get; set; }

            public int ChNumsB { get; set; }

            public TmInterval IntervalA { get; set; }

            public TmInterval IntervalB { get; set; }

            public TmIntervalDictionary IntervalSource
            {
                get
                {
                    // Only TmMultiMode.Normal uses the normal interval list; every other mode gets
                    // the multi list.
                    switch (this.MultiMode)
                    {
                    case TmMultiMode.Normal:
                        return this.normalIntervalSource;

                    default:
                        return this.multiIntervalSource;
                    }

                }
            }

            public Dictionary<int, string> ChsASource
            {
                get
                {
                    // SD4M and SD4MLV4A share one dictionary, and so do SD32MW and SD32MW4. Any
                    // model not listed gets null.
                    switch (this.TmModel)
                    {
                    case TmModel.SD1M:
                        return this.sd1mChsSource;

                    case TmModel.SD4M:
                        return this.sd4mChsSource;

                    case TmModel.SD4MLV4A:
                        return this.sd4mChsSource;

                    case TmModel.SD31M:
                        return this.sd31mChsASource;

                    case TmModel.SD32MW:
                        return this.sd32mChsASource;

                    case TmModel.SD32MW4:
                        return this.sd32mChsASource;

                    case TmModel.SD32MW6:
                        return this.sd32mw6ChsASource;

                    default:
                        return null;
                    }
                }
            }

            public Dictionary<int, string> ChsBSource
            {
                get
                {
                    // Only models with a second group return a list. SD31M gets {1}, and the three
                    // SD32MW variants get {2}.
                    switch (this.TmModel)
                    {
                    case TmModel.SD31M:
                        return this.sd31mChsBSource;

                    case TmModel.SD32MW:
                        return this.sd32mChsBSource;

                    case TmModel.SD32MW4:
                        return this.sd32mChsBSource;

                    case TmModel.SD32MW6:
                        return this.sd32mChsBSource;

                    default:
                        return null;
                    }
                }
            }

            /// <summary>
            /// Each count dictionary maps an integer to its own decimal text. Here the loop runs
            /// once and gives {1: "1"}.
            /// </summary>
            public class SD1MChsDictionary : Dictionary<int, string>
            {
                public SD1MChsDictionary()
                {
                    for (int i = 1; i <= 1; i++)
                    {
                        Add(i, i.ToString());
                    }
                }
            }

            public class SD4MChsDictionary : Dictionary<int, string>
            {
                public SD4MChsDictionary()
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        Add(i, i.ToString());
                    }
                }
            }

            public class SD31MChsADictionary : Dictionary<int, string>
            {
                public SD31MChsADictionary()
                {
                    // The loop covers only 30, so SD31M's A list holds the single entry {30:
                    // "30"}.
                    for (int i = 30; i <= 30; i++)
                    {
                        Add(i, i.ToString());
                    }
                }
            }

            public class SD31MChsBDictionary : Dictionary<int, string>
            {
                public SD31MChsBDictionary()
                {
                    for (int i = 1; i <= 1; i++)
                    {
                        Add(i, i.ToString());
                    }
                }
            }

            public class SD32MChsADictionary : Dictionary<int, string>
            {
                public SD32MChsADictionary()
                {
                    // Keys run from 1 to 30, so SD32MW and SD32MW4 can choose any A count in that
                    // range.
                    for (int i = 1; i <= 30; i++)
                    {
                        Add(i, i.ToString());
                    }
                }
            }

            public class SD32MChsBDictionary : Dictionary<int, string>
            {
                public SD32MChsBDictionary()
                {
                    for (int i = 2; i <= 2; i++)
                    {
                        Add(i, i.ToString());
                    }
                }
            }

            public class SD32MW6ChsADictionary : Dictionary<int, string>
            {
                public SD32MW6ChsADictionary()
                {
                    for (int i = 60; i <= 60; i++)
                    {
                        Add(i, i.ToString());
                    }
                }
            }

        }

        /// <summary>
        /// Settings for the DM-2 unit itself: data and remote intervals with their base hours, and
        /// the battery capacity, which shared-battery channels also use.
        /// </summary>
        public class DmParamVM : BindableBase
        {
            public DmParamVM()
            {
                DataInterval = DataInterval.H001;
                DataBaseHour = 0;
                RemoteInterval = RemoteInterval.H001;
                RemoteBaseHour = 0;
                // Passes through the validating setter, so BattCapa starts at 7.2 with no error
                // set.
                BattCapaText = "7.2";
            }

            public DataIntervalDictionary DataIntervalSource { get; } = new DataIntervalDictionary();

            public RemoteIntervalDictionary RemoteIntervalSource { get; } = new RemoteIntervalDictionary();

            public BaseHourDictionary BaseHourSource { get; } = new BaseHourDictionary();

            public DataInterval DataInterval { get; set; }

            public int DataBaseHour { get; set; }

            public RemoteInterval RemoteInterval { get; set; }

            public int RemoteBaseHour { get; set; }

            #region BattCapaText 変更通知プロパティ
            private string battCapaText;

            public string BattCapaText
            {
                get { return this.battCapaText; }
                set
                {
                    if (this.battCapaText == value)
                    {
                        return;
                    }
                    this.battCapaText = value;
                    OnPropertyChanged(nameof(BattCapaText));

                    double battCapa;
                    const string key = nameof(BattCapaText);

                    // Unlike a channel entry, the Dm battery has no fallback, so an empty entry is
                    // an error. BattCapa keeps its last parsed value in this case and when parsing
                    // fails.
                    if (value == "")
                    {
                        SetError(key, "値が入力されていない項目があります。");
                        return;
                    }

                    if (!double.TryParse(value, out battCapa))
                    {
                        SetError(key, "数値として認識できない項目があります。");
                        return;
                    }
                    ClearError(key);
                    this.BattCapa = battCapa;
                }
            }
            #endregion

            public double BattCapa { get; set; }

            public class BaseHourDictionary : Dictionary<int, string>
            {
                public BaseHourDictionary()
                {
                    // Hours 0 to 23 map to their label text. For example, 5 becomes "5時".
                    for (int i = 0; i < 24; i++)
                    {
                        Add(i, $"{i}時");
                    }
                }
            }

        }

        #endregion

    }
}
