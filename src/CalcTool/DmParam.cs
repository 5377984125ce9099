/*
 * Estimates the device's own daily charge by simulating one day minute by minute. The constructor
 * copies the interval settings, builds a ChParam for every input channel, then fixes the current
 * and duration constants. CalcTotalCurrentPerDay steps a nested EventManager through the day and
 * adds boot and operating seconds for each minute that has a periodic, data or remote event. It
 * then averages the three currents over 86400 seconds. The per-channel ChParam totals are not read
 * here.
 */
using System;
using System.Collections.ObjectModel;

namespace DM2S.CalcTool
{
    public class DmParam
    {
        // メール送信失敗からのリトライは度外視

        public ObservableCollection<ChParam> ChList;

        /// <summary>
        /// Set to 1440 minutes in the constructor, so the periodic send fires once per simulated
        /// day.
        /// </summary>
        public readonly int TeikiInterval;

        public readonly int TeikiHour;

        public DmParam(CalcToolInputVM vm)
        {
            DataInterval = vm.Dm.DataInterval;
            DataBaseHour = vm.Dm.DataBaseHour;
            RemoteInterval = vm.Dm.RemoteInterval;
            RemoteBaseHour = vm.Dm.RemoteBaseHour;
            BattCapa = vm.Dm.BattCapa * 1000;   // 表示はAHなのでmAHに変換
            ChList = new ObservableCollection<ChParam>();
            foreach (var item in vm.ChList)
            {
                ChList.Add(new ChParam(item));
            }

            TeikiInterval = 1440;   // 定周期は24Hで決め打ち
            TeikiHour = 9;          // 定周期送信時間は9時で決め打ち

            StandbyCurrent = 1.0;   // 待機時1mA
            BootingCurrent = 80.0;  // 起動処理時80mA
            OperatingCurrent = 150.0;   // 動作時150mA
            BootingTime = 45.0;     // 起動処理時間45[sec]
            MailSendTime = 2.0;     // メール送信処理時間2[sec]
            MailRecvTime = 2.0;     // メール受信処理時間2[sec]
            Rs485Time = 5.0;        // RS485計測時間5[sec] 注 : 温度WIDEは測定時0.8[sec]だが起動時に長くかかるので、これを込みの平均時間とする
        }

        public DataInterval DataInterval { get; }

        public int DataBaseHour { get; }

        public RemoteInterval RemoteInterval { get; }

        public int RemoteBaseHour { get; }

        public double BattCapa { get; }     // mAH

        /// <summary>
        /// mA averaged over the day, multiplied by 24. Stays 0 until CalcTotalCurrentPerDay runs.
        /// </summary>
        public double TotalCurrentPerDay { get; private set; }

        public readonly double StandbyCurrent;      // mA

        public readonly double BootingCurrent;      // mA

        public readonly double OperatingCurrent;    // mA

        public readonly double BootingTime;         // 秒

        public readonly double MailSendTime;        // 秒

        public readonly double MailRecvTime;        // 秒

        public readonly double Rs485Time;           // 秒

        public void CalcTotalCurrentPerDay()
        {
            var em = new EventManager(this);

            double bootingSecTotal = 0;     // 起動処理秒数合計
            double operatingSecTotal = 0;    // 動作処理秒数合計

            // Ticks run from 1 to 1440, because IsEnabled is checked before FastForward increments
            // Tick.
            while (em.IsEnabled)
            {
                em.FastForward();
                if (em.IsEvent)
                {
                    // どのイベントでも起動はする
                    bootingSecTotal += BootingTime;

                    // Events that land on the same minute share one boot: BootingTime is added
                    // once, then each set flag adds its own operating seconds.
                    if (em.IsTeiki)
                    {
                        // 定周期送信はメール送信のみ
                        operatingSecTotal += MailSendTime;
                    }

                    // Rs485Time is added once per entry in ChList, pulse-input channels included,
                    // so 3 channels add 15 seconds per data event.
                    if (em.IsData)
                    {
                        // データ送信はRS485計測 + メール送信
                        foreach (var ch in ChList)
                        {
                            // CHの種類に関わらず全CH分を加算する
                            operatingSecTotal += Rs485Time;
                        }
                        operatingSecTotal += MailSendTime;
                    }

                    if (em.IsRemote)
                    {
                        // リモートはメール受信のみ
                        operatingSecTotal += MailRecvTime;
                    }
                }
            }

            // If only the 9:00 periodic send fires, boot is 45 s, operating is 2 s and standby is
            // 86353 s. That gives (1.0×86353 + 80×45 + 150×2)/86400 × 24 ≈ 25.07.
            double standbySecTotal = 86400 - bootingSecTotal - operatingSecTotal;

            TotalCurrentPerDay = (StandbyCurrent * (standbySecTotal / 86400)
                + BootingCurrent * (bootingSecTotal / 86400) + OperatingCurrent * (operatingSecTotal / 86400)) * 24;
        }

        /// <summary>
        /// Each FastForward moves Tick forward one minute and recomputes the three event flags for
        /// that minute.
        /// </summary>
        class EventManager
        {
            private readonly DmParam parent;

            public EventManager(DmParam parent)
            {
                this.parent = parent; Tick = 0;
            }

            public int Tick { get; private set; }

            public bool IsTeiki { get; private set; }

            public bool IsData { get; private set; }

            public bool IsRemote { get; private set; }

            public bool IsEvent => IsTeiki || IsData || IsRemote;

            public bool IsEnabled => Tick < 24 * 60;

            // 時刻単位を超える処理は面倒なので1分単位とする
            public void FastForward()
            {
                Tick++;

                Func<int, int, int, bool> posFunc = (tick, interval, baseHour) =>
                {
                    // An event fires when the minute, shifted so that baseHour lands on 0, is a
                    // multiple of the interval. For the periodic send, (540 + 1440 - 540) % 1440 =
                    // 0, so it fires only at tick 540. An interval of 60 fires at ticks 60, 120,
                    // …, 1440. An interval of 0 throws DivideByZeroException.
                    return (tick + 24 * 60 - baseHour * 60) % interval == 0;
                };

                IsTeiki = posFunc(Tick, parent.TeikiInterval, parent.TeikiHour);
                IsData = posFunc(Tick, (int)parent.DataInterval, parent.DataBaseHour);
                IsRemote = posFunc(Tick, (int)parent.RemoteInterval, parent.RemoteBaseHour);

                // RS485接続CHが無い場合はデータ送信定周期のタイミングでもイベントには判定しない
                bool hasRs485Ch = false;
                // The scan repeats on every tick, so it follows the current contents of the
                // parent's public ChList.
                foreach (var ch in parent.ChList)
                {
                    if (ch.ChType == ChType.Rs485)
                    {
                        hasRs485Ch = true;
                        break;
                    }
                }

                if (hasRs485Ch == false)
                {
                    IsData = false;
                }
            }
        }
    }
}
