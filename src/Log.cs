/*
 * Models device log entries and the observable collections that hold them for a WPF view.
 * LogEventExt gives each LogEvent a Japanese label and a background brush, and two dictionaries
 * precompute both per member. A Log is built with a level and an event and then filled through its
 * Set methods; LogTm adds TM command fields and marks its Type. LogList collects entries, and
 * DeviceChList is refilled with four channel items by Clear. Both collections raise
 * PropertyChanged for LastUpdate and SerialNum and set IsModified on any collection change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DM2S
{
    public static class LogEventExt
    {
        public static string GetText(this LogEvent value)
        {
            // Unlisted values, including integers cast to LogEvent, get an empty label, and
            // LogEventTextDictionary stores that label as it is.
            switch (value)
            {
                case LogEvent.System: return "システム";
                case LogEvent.ActOn: return "稼働開始";
                case LogEvent.ActOff: return "稼働停止";
                case LogEvent.Teiki: return "定期通知";
                case LogEvent.Tuho: return "警報通報";
                case LogEvent.Data: return "データ送信";
                case LogEvent.Remote: return "遠隔制御";
                case LogEvent.Tm: return "TM通信";
                default: return "";
            }
        }

        public static System.Windows.Media.SolidColorBrush GetColor(this LogEvent value)
        {
            // Each case reads one of the brush properties below, and each read builds a new
            // SolidColorBrush. Two calls therefore never return the same object, even for ActOn
            // and ActOff, which share LemonChiffon.
            switch (value)
            {
                case LogEvent.System: return brushSystem;
                case LogEvent.ActOn: return brushActOn;
                case LogEvent.ActOff: return brushActOff;
                case LogEvent.Teiki: return brushTeiki;
                case LogEvent.Tuho: return brushTuho;
                case LogEvent.Data: return brushData;
                case LogEvent.Remote: return brushRemote;
                case LogEvent.Tm: return brushTm;
                default: return brushUnknown;
            }
        }

        public static LogEvent GetEnum(int value)
        {
            return EnumUtil.GetEnum<LogEvent>(value);
        }

        public static LogEvent GetEnum(string value)
        {
            return EnumUtil.GetEnum<LogEvent>(value);
        }

        public static bool IsDefined(object value)
        {
            return EnumUtil.IsDefined<LogEvent>(value);
        }

        /// <summary>
        /// These are expression-bodied getters, not cached fields: every access allocates a new
        /// brush, so a caller that changes one does not affect other entries.
        /// </summary>
        private static System.Windows.Media.SolidColorBrush brushSystem => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Lavender);
        private static System.Windows.Media.SolidColorBrush brushActOn => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LemonChiffon);
        private static System.Windows.Media.SolidColorBrush brushActOff => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LemonChiffon);
        private static System.Windows.Media.SolidColorBrush brushTeiki => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.PaleGreen);
        private static System.Windows.Media.SolidColorBrush brushTuho => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.MistyRose);
        private static System.Windows.Media.SolidColorBrush brushData => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightCyan);
        private static System.Windows.Media.SolidColorBrush brushRemote => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Moccasin);
        private static System.Windows.Media.SolidColorBrush brushTm => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Beige);
        /// <summary>
        /// Transparent leaves unknown events without a background tint.
        /// </summary>
        private static System.Windows.Media.SolidColorBrush brushUnknown => new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
    }

    public class LogEventTextDictionary : Dictionary<LogEvent, string>
    {
        public LogEventTextDictionary()
        {
            foreach (LogEvent type in Enum.GetValues(typeof(LogEvent)))
            {
                Add(type, type.GetText());
            }
        }
    }

    public class LogEventColorDictionary : Dictionary<LogEvent, System.Windows.Media.SolidColorBrush>
    {
        public LogEventColorDictionary()
        {
            // GetColor runs once per member here, so this instance creates its brushes at
            // construction and reuses them for every lookup.
            foreach (LogEvent type in Enum.GetValues(typeof(LogEvent)))
            {
                Add(type, type.GetColor());
            }
        }
    }

    /// <summary>
    /// Holds per-channel items that start as four placeholders indexed 0 to 3, and tracks when and
    /// for which serial number they were last loaded.
    /// </summary>
    public class DeviceChList : ObservableCollection<DeviceCh>
    {
        private DateTime? lastUpdate;
        private string serialNum;

        public DeviceChList()
        {
            // Clear runs before the CollectionChanged handler is attached, so the four initial
            // placeholders do not set IsModified.
            Clear();
            CollectionChanged += (sender, e) => EventCollectionChanged(e);
        }

        /// <summary>
        /// Number of channel slots Clear creates; Replace rejects any item whose Index is at or
        /// beyond the current Count.
        /// </summary>
        private readonly int size = 4;

        /// <summary>
        /// Swaps in the item at newItem.Index and keeps Count unchanged. With four items and Index
        /// 2, the insert makes five items and pushes the old one to 3, and RemoveAt(3) brings the
        /// list back to four. The two steps raise an Add and a Remove notification, and each one
        /// sets IsModified.
        /// </summary>
        public void Replace(DeviceCh newItem)
        {
            if (newItem.Index >= Count)
            {
                return;
            }

            InsertItem(newItem.Index, newItem);
            RemoveAt(newItem.Index + 1);
        }

        /// <summary>
        /// Resets the metadata first, then rebuilds the four placeholders. Once the handler is
        /// attached, this raises one Reset and four Add notifications, so IsModified becomes true.
        /// </summary>
        public void Clear()
        {
            LastUpdate = null;
            SerialNum = "";

            base.Clear();
            for (int i = 0; i < size; i++)
            {
                Add(new DeviceCh(i));
            }
        }

        public DateTime? LastUpdate
        {
            get
            {
                return lastUpdate;
            }
            set
            {
                // Equal values return early, so assigning the same timestamp or null again raises
                // no PropertyChanged.
                if (lastUpdate == value)
                {
                    return;
                }

                lastUpdate = value;
                OnPropertyChanged();
            }
        }

        public string SerialNum
        {
            get
            {
                return serialNum;
            }
            set
            {
                if (serialNum == value)
                {
                    return;
                }

                serialNum = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so LastUpdate and SerialNum
        /// notify under their own names through the PropertyChanged event that ObservableCollection
        /// already exposes.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Every collection change sets this to true, and nothing in this class clears it; only the
        /// public setter can reset it.
        /// </summary>
        public bool IsModified { get; set; } = false;

        private void EventCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsModified = true;
        }

    }

    /// <summary>
    /// One log entry. The constructor fixes the level and event, leaves every optional field null
    /// and sets Type to None. The Set methods fill in the rest afterwards, since the property
    /// setters are private.
    /// </summary>
    public class Log
    {
        public Log(LogLv logLv, LogEvent logEvent)
        {
            Type = LogType.None;
            Level = logLv;
            Event = logEvent;
            Timestamp = null;
            Content = null;
            Detail = null;
            Ch = null;
            AntLv = null;
            BattValue = null;
        }

        public DateTime? Timestamp { get; private set; }

        /// <summary>
        /// The protected setter lets LogTm mark its entries as Tm; plain Log instances stay None.
        /// </summary>
        public LogType Type { get; protected set; }

        public LogLv Level { get; private set; }

        public LogEvent Event { get; private set; }

        public LogContent? Content { get; private set; }

        public LogDetail? Detail { get; private set; }

        public int? Ch { get; private set; }

        public int? AntLv { get; private set; }

        public double? BattValue { get; private set; }

        public void SetTimestamp(DateTime? d) 
        {
            Timestamp = d;
        }

        /// <summary>
        /// Channel-specific contact-input entries arrive as the channel 1 member plus a zero-based
        /// channel: SetContent(CInDetect1, 2) stores CInDetect3, and CInIgnore1 maps the same way.
        /// With ch null, the value is stored as given. Ch itself is not set here, so SetCh has to
        /// be called separately.
        /// </summary>
        public void SetContent(LogContent? logContent, int? ch)
        {
            if (logContent == LogContent.CInDetect1 && ch != null)
            {
                switch (ch)
                {
                    case 0:
                        Content = LogContent.CInDetect1;
                        break;
                    case 1:
                        Content = LogContent.CInDetect2;
                        break;
                    case 2:
                        Content = LogContent.CInDetect3;
                        break;
                    case 3:
                        Content = LogContent.CInDetect4;
                        break;
                    // A channel outside 0 to 3 leaves Content as it was, which is null if no
                    // earlier call set it.
                    default:
                        break;
                }
            }
            else if (logContent == LogContent.CInIgnore1 && ch != null)
            {
                switch (ch)
                {
                    case 0:
                        Content = LogContent.CInIgnore1;
                        break;
                    case 1:
                        Content = LogContent.CInIgnore2;
                        break;
                    case 2:
                        Content = LogContent.CInIgnore3;
                        break;
                    case 3:
                        Content = LogContent.CInIgnore4;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Every other content, including null and the two base members without a channel,
                // is stored unchanged.
                Content = logContent;
            }
        }

        public void SetDetail(LogDetail? logDetail)
        {
            Detail = logDetail;
        }

        public void SetCh(int? ch)
        {
            Ch = ch;
        }

        public void SetAntLv(int? antLv)
        {
            AntLv = antLv;
        }

        public void SetBattValue(double? battValue)
        {
            BattValue = battValue;
        }
    }

    /// <summary>
    /// Observable list of log entries with the same LastUpdate, SerialNum and IsModified tracking
    /// as DeviceChList. It starts empty, and SerialNum stays null until Clear sets it to an empty
    /// string.
    /// </summary>
    public class LogList : ObservableCollection<Log>
    {
        public LogList()
        {
            CollectionChanged += (sender, e) => EventCollectionChanged(e);
        }

        /// <summary>
        /// The new modifier hides ObservableCollection.Clear so that this version also resets the
        /// metadata. The Reset notification from base.Clear sets IsModified before the properties
        /// change.
        /// </summary>
        new public void Clear()
        {
            base.Clear();

            LastUpdate = null;
            SerialNum = "";
        }

        public bool IsModified { get; set; } = false;

        private void EventCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsModified = true;
        }

        private DateTime? lastUpdate;
        private string serialNum;

        public DateTime? LastUpdate
        {
            get
            {
                return lastUpdate;
            }
            set
            {
                if (lastUpdate == value)
                {
                    return;
                }

                lastUpdate = value;
                OnPropertyChanged();
            }
        }

        public string SerialNum
        {
            get
            {
                return serialNum;
            }
            set
            {
                if (serialNum == value)
                {
                    return;
                }

                serialNum = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Log for TM communication entries, adding a command index and two interval values that stay
    /// null until their setters run.
    /// </summary>
    public class LogTm : Log
    {
        public LogTm(LogLv logLv, LogEvent logEvent) : base(logLv, logEvent)
        {
            // Runs after the base constructor, which first writes None.
            Type = LogType.Tm;
            CmdIndex = null;
            IntervalA = null;
            IntervalB = null;
        }

        public int? CmdIndex { get;private set; }

        public TmInterval? IntervalA { get; private set; }

        public TmInterval? IntervalB { get; private set; }

        public void SetCmdIndex(int? index) 
        {
            CmdIndex = index;
        }

        public void SetIntervalA(TmInterval? value) 
        {
            IntervalA = value;
        }

        public void SetIntervalB(TmInterval? value) 
        {
            IntervalB = value;
        }
    }


}
