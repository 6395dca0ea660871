/*
 * Defines the device configuration as nested structs with sequential layout, so that the marshaler
 * can copy the whole configuration to or from a flat block of memory whose field order and fixed
 * array sizes set every offset. The static cfg instance holds one shared copy with every
 * fixed-size array already allocated. The three static fields alongside it are shared state for
 * the form.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IxsaNor
{
    public partial class CAN_Record : System.Windows.Forms.Form
    {
        public static bool getDevClock = false;
        public static int time = 0;
        public static int com_send_flag = 0;
        #region Type_Structs
        /// <summary>
        /// Sequential layout packs the four 8-element arrays back to back: 8 + 8 + 32 + 32 = 80
        /// bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct filter_t
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] en;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] type;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public uint[] id_acp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public uint[] id_mask;
        }

        /// <summary>
        /// The four single bytes fill offsets 0 to 3, so baud sits aligned at offset 4 and ft
        /// starts at offset 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct can_params_t
        {
            public Byte enable;
            public Byte type;
            public Byte errFrame;
            public Byte nc;

            public UInt32 baud;
            public filter_t ft;
        }

        /// <summary>
        /// Each item takes 24 bytes: four bytes, id at 4, time at 8, cnt at 12 and data from 16 to
        /// 24. timing_params_t embeds 32 of them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct timing_t
        {
            public Byte ch;
            public Byte format;
            public Byte type;
            public Byte dlc;

            /* extern id or std id */
            public UInt32 id;

            public UInt32 time;
            public Int32 cnt;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] data;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct timing_params_t
        {
            public byte enable;
            /// <summary>
            /// enable is one byte and is followed by a UInt16, so default packing inserts one
            /// padding byte and timeout lands at offset 2. Reordering these fields or changing the
            /// packing moves every item.
            /// </summary>
            public UInt16 timeout;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public timing_t[] item;
        }

        /// <summary>
        /// Each condition takes 28 bytes: four bytes, s_id at 4, e_id at 8, data_acp from 12 and
        /// data_mask from 20. The same layout serves record rct and rtt and check rule.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct condition_t
        {
            public Byte ch;
            public Byte sign;
            public Byte type;
            public Byte len;
            public UInt32 s_id;
            public UInt32 e_id;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] data_acp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] data_mask;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct record_t
        {
            public Byte status;
            public Byte type;
            public Byte mode;
            public Byte size;

            public Byte merge;

            /// <summary>
            /// The three nc bytes pad the header after merge to 8 bytes, so frameCnt lands at
            /// offset 8 and rct at 12.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] nc;
            public UInt16 frameCnt;
            public UInt16 timeCnt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public condition_t[] rct;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public condition_t[] rtt;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct check_t
        {
            public Byte enable;
            public Byte type;
            public Byte func;
            public Byte level;
            public UInt16 time;
            public UInt16 nc;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public condition_t[] rule;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct device_t
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public Byte[] name;
            public Int32 curTime;
            public Byte DI_enable;
            public Byte DI_func;
            public Byte DI_time;
            public Byte DO_enable;
            public Byte DO_func;
            public Byte DO_type;
            public Byte nc0;
            public Byte nc1;
        }

        /// <summary>
        /// The field order dev, record, can, tim, check is the memory order of the whole block.
        /// Resizing or moving any field shifts every offset after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct config_params_t
        {
            public device_t dev;
            public record_t record;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public can_params_t[] can;
            public timing_params_t tim;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public check_t[] check;
        }
        #endregion
        /// <summary>
        /// ByValArray fields need arrays of their declared length when marshaled, or marshaling
        /// throws. This instance therefore allocates name with 32 bytes and fills each other array
        /// with counts matching SizeConst: 2 and 32 conditions, two CAN entries with filters, 32
        /// timing items and two checks with 32 rules each.
        /// </summary>
        public static config_params_t cfg = new config_params_t
        {
            dev = new device_t { name = new Byte[32] },
            record = new record_t { rct = CreateConditionArray(2), rtt = CreateConditionArray(32) },
            can = new can_params_t[] { new can_params_t { ft = CreateDefaultFilter() }, new can_params_t { ft = CreateDefaultFilter() } },
            tim = new timing_params_t { item = CreateTimingArray(32) },
            check = new check_t[] { new check_t { rule = CreateConditionArray(32) }, new check_t { rule = CreateConditionArray(32) } }
        };
    }
}
