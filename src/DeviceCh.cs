/*
 * Holds one device channel as an immutable value: a zero-based index, a one-based number, the
 * channel type, detail text and two memory positions. Three public constructors, for a blank
 * channel, a channel restored from a file and a channel set by command, all pass through one
 * private constructor, which alone decides IsEmpty.
 */
using System;

namespace DM2S
{
    /// <summary>
    /// DeviceClass
    /// チャンネルデータクラス
    /// </summary>
    public class DeviceCh
    {
        /// <summary>プロパティで初期化する場合のコンストラクタ</summary>
        public DeviceCh ( int index ) : this ( true, index, ChType.CInA, "", 0, 0 )
        {
        }

        /// <summary>ファイルから設定を復帰する場合のコンストラクタ</summary>
        public DeviceCh ( int index, ChType chType, string detail ) : this ( false, index, chType, detail, 0, 0 )
        {
        }

        /// <summary>setコマンドから設定する場合のコンストラクタ</summary>
        public DeviceCh ( int index, ChType chType, int memPosA, int memPosB ) : this ( false, index, chType, "", memPosA, memPosB )
        {
        }

        /// <summary>コンストラクタ</summary>
        private DeviceCh ( bool isEmpty, int index, ChType chType, string detail, int memPosA, int memPosB )
        {
            // Only the index-only constructor passes true, and it pairs that with ChType.CInA, an
            // empty detail and zero memory positions.
            IsEmpty = isEmpty;
            Index = index;
            // Number is always Index plus one, so index 0 shows as channel 1.
            Number = index + 1;
            ChType = chType;
            Detail = detail;
            MemPosA = memPosA;
            MemPosB = memPosB;
        }

        /// <summary>設定を初期化する場合は true</summary>
        public bool IsEmpty { get; }

        /// <summary>チャンネル番号 - 1 (内部で使用)</summary>
        public int Index { get; }

        /// <summary>チャンネル番号</summary>
        public int Number { get; }

        /// <summary>チャンネルタイプ</summary>
        public ChType ChType { get; }

        /// <summary>チャンネルの詳細設定</summary>
        public string Detail { get; }

        /// <summary>Aバンク最大値・最小値のメモリ位置</summary>
        public int MemPosA { get; }

        /// <summary>Bバンク最大値・最小値のメモリ位置</summary>
        public int MemPosB { get; }
    }
}
