/*
 * Holds one channel's settings, copied from its view model. For RS485 channels it also holds fixed
 * per-model currents and times, and from these it estimates the channel's daily charge. The
 * constructor fills in the model constants. CalcTotalCurrentPerDay must then run before
 * TotalCurrentPerDay is read. It picks the single-interval or two-interval formula from the
 * model's multi-mode value. Both formulas weight the currents by the share of each interval spent
 * measuring and multiply by 24.
 */
using System;

namespace DM2S.CalcTool
{
    public class ChParam
    {
        public ChParam(CalcToolInputVM.ChParamVM vm)
        {
            Index = vm.Index;
            Number = vm.Number;
            ChType = vm.ChType;
            TmModel = vm.TmModel;
            ChNumsA = vm.ChNumsA;
            ChNumsB = vm.ChNumsB;
            IntervalA = vm.IntervalA;
            IntervalB = vm.IntervalB;
            BattCapa = vm.BattCapa * 1000;  // 表示はAHなのでmAHに変換
            IsUseDmBatt = vm.IsUseDmBatt;

            // Only RS485 channels get model constants. Pulse-input channels and unlisted models
            // keep every current and time at 0, so their daily total comes out as 0 whenever the
            // interval is nonzero.
            if (ChType == ChType.Rs485)
            {
                switch (TmModel)
                {
                    case TmModel.SD1M: InitForSD1M(); break;
                    case TmModel.SD4M: InitForSD4M(); break;
                    case TmModel.SD4MLV4A: InitForSD4MLV4A(); break;
                    case TmModel.SD31M: InitForSD31M(); break;
                    case TmModel.SD32MW: InitForSD32MW(); break;
                    case TmModel.SD32MW4: InitForSD32MW4(); break;
                    case TmModel.SD32MW6: InitForSD32MW6(); break;
                    default: break;
                }
            }
        }

        public int Index { get; }

        public int Number { get; }

        public ChType ChType { get; }

        public TmModel TmModel { get; }

        public int ChNumsA { get; }

        public int ChNumsB { get; }

        public TmInterval IntervalA { get; }

        public TmInterval IntervalB { get; }

        public double BattCapa { get; }     // mAH

        public bool IsUseDmBatt { get; }

        public double StandbyCurrent { get; private set; }  // uA

        public double OperatingCurrent { get; private set; }    // uA

        public double PreHeatTimeA { get; private set; }  // 分

        /// <summary>
        /// Read only by CalcForMulti, and only when A's interval is longer and extra B runs are
        /// counted. Models without a B block leave this and MeasureTimeB at 0.
        /// </summary>
        public double PreHeatTimeB { get; private set; }    // 独自分母 分

        public double MeasureTimeA { get; private set; }  // 分

        public double MeasureTimeB { get; private set; }  // 独自分母 分

        private void InitForSD1M()
        {
            StandbyCurrent = 0;
            OperatingCurrent = 180;
            PreHeatTimeA = 5;
            MeasureTimeA = 3;
        }

        private void InitForSD4M()
        {
            StandbyCurrent = 0;
            OperatingCurrent = 300;
            PreHeatTimeA = 5;
            MeasureTimeA = 5;
        }

        private void InitForSD4MLV4A()
        {
            StandbyCurrent = 1.5;
            OperatingCurrent = 180;
            PreHeatTimeA = 0;
            MeasureTimeA = 1;
        }

        private void InitForSD31M()
        {
            StandbyCurrent = 0;
            OperatingCurrent = 180;
            PreHeatTimeA = 5;
            PreHeatTimeB = 5;
            MeasureTimeA = 0.8;
            MeasureTimeB = 2;
        }

        private void InitForSD32MW()
        {
            StandbyCurrent = 0;
            OperatingCurrent = 200;
            PreHeatTimeA = 5;
            PreHeatTimeB = 6;
            MeasureTimeA = 1.5;
            MeasureTimeB = 3;
        }

        private void InitForSD32MW4()
        {
            StandbyCurrent = 0;
            OperatingCurrent = 200;
            PreHeatTimeA = 5;
            PreHeatTimeB = 6;
            MeasureTimeA = 3;
            MeasureTimeB = 3;
        }

        private void InitForSD32MW6()
        {
            StandbyCurrent = 0;
            OperatingCurrent = 200;
            PreHeatTimeA = 5;
            PreHeatTimeB = 6;
            MeasureTimeA = 1.5;
            MeasureTimeB = 3;
        }

        /// <summary>
        /// Average µA over one interval, multiplied by 24. Stays 0 until CalcTotalCurrentPerDay
        /// runs.
        /// </summary>
        public double TotalCurrentPerDay { get; private set; } // uA

        public void CalcTotalCurrentPerDay()
        {
            // TmModel毎にパターンがあるので
            // TmModelからMultiMode・SingleMode判定は拡張メソッドで継ぐ
            
            switch (TmModel.GetMultiMode())
            {
                case TmMultiMode.Normal: TotalCurrentPerDay = CalcForNormal(); break;
                default: TotalCurrentPerDay = CalcForMulti(); break;
            }
        }

        private double CalcForNormal()
        {
            // ※A間隔が24時間で測定が終わる前にB間隔の測定を始めようとする
            // パターンは除く

            double interval = (int)IntervalA * 60;
            // The interval enum's integer value times 60 is compared against these minute times.
            // One cycle is one pre-heat plus one measurement per A channel, e.g. SD1M with 2
            // channels gives 5 + 3×2 = 11 minutes.
            double measureTime = PreHeatTimeA + MeasureTimeA * ChNumsA;
            double standbyTime = interval - measureTime;
            // With a 60-minute interval this gives 180 × 11/60 = 33 µA and 0 × 49/60 = 0, so the
            // result is 33 × 24 = 792. The division is floating point, so an interval of 0 yields
            // infinity or NaN instead of throwing.
            double activeA = OperatingCurrent * (measureTime / interval);
            double standbyA = StandbyCurrent * (standbyTime / interval);
            return (activeA + standbyA) * 24;
        }

        /// <summary>
        /// マルチではA・Bどちらのインターバルが長いケースがある　でも時間配列はAを前提に考察
        /// </summary>
        /// <returns></returns>
        private double CalcForMulti() 
        {
            double interval, measureTime, standbyTime;
            double activeA, standbyA;

            // The longer interval becomes the averaging window. Runs of the shorter block that
            // fall inside it are counted on top of one combined run.
            double intervalA = (int)IntervalA * 60;
            double intervalB = (int)IntervalB * 60;

            // ※24時間以内では直前の消費電流は未測定なので考慮しない

            if (intervalA > intervalB)
            {
                // A間隔基準　A[on] Bは見かけ上の停止動作がある
                interval = intervalA;
                // In the combined run, A costs a pre-heat plus its channels, while B adds only its
                // channels' measure time with no pre-heat.
                double measureTimeA = PreHeatTimeA + MeasureTimeA * ChNumsA;
                double measureTimeB = MeasureTimeB * ChNumsB;
                measureTime = measureTimeA + measureTimeB;
                activeA = OperatingCurrent * (measureTime / interval);
                standbyTime = PreHeatTimeB + MeasureTimeB * ChNumsB;
                // intervalA / intervalB is a double division, so a ratio that is not a whole
                // number counts a fractional extra run. These extra B runs are charged at
                // OperatingCurrent, not StandbyCurrent.
                standbyTime = standbyTime * (intervalA / intervalB - 1);
                // Example with SD31M, 2 A channels, 1 B channel, and windows of 120 and 60
                // minutes. The combined run is 6.6 + 2 = 8.6, giving 180×8.6/120 = 12.9. The extra
                // run is 7 × 1, giving 180×7/120 = 10.5. The total is (12.9 + 10.5) × 24 = 561.6.
                standbyA = OperatingCurrent * (standbyTime / interval);
            }
            else if (intervalB > intervalA)
            {
                // B間隔基準　B[on] Aは見かけ上の停止動作がある
                interval = intervalB;
                double measureTimeA = PreHeatTimeA + MeasureTimeA * ChNumsA;
                double measureTimeB = MeasureTimeB * ChNumsB;
                measureTime = measureTimeA + measureTimeB;
                activeA = OperatingCurrent * (measureTime / interval);
                standbyTime = PreHeatTimeA + MeasureTimeA * ChNumsA;
                // This mirrors the A-longer branch: extra A runs (pre-heat plus A channels) fill
                // the B window, at a ratio of intervalB / intervalA - 1.
                standbyTime = standbyTime * (intervalB / intervalA - 1);
                standbyA = OperatingCurrent * (standbyTime / interval);
            }
            else
            {
                // AB同じ周期

                interval = intervalA;
                double measureTimeA = PreHeatTimeA + MeasureTimeA * ChNumsA;
                double measureTimeB = MeasureTimeB * ChNumsB;
                measureTime = measureTimeA + measureTimeB;
                activeA = OperatingCurrent * (measureTime / interval);
                // Equal intervals mean one combined run per window and no extra runs.
                // StandbyCurrent is never used in this method.
                standbyTime = 0;
                standbyA = 0;
            }

            return (activeA + standbyA) * 24;
        }
    }
}
