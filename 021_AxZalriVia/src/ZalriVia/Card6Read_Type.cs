/*
 * Card read modes. The two negative values are punch modes, 0 to 7 select a single block, and 8 is
 * auto-send.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalriVia
{
    [Guid("FC3FA38F-EE08-4A4F-955B-F434F1A5E036")]
    public enum Card6Read_Type
    {
        Punch_0_blocks = -2,
        Punch_1_blocks = -1,
        block_0 = 0,
        block_1 = 1,
        block_2 = 2,
        block_3 = 3,
        block_4 = 4,
        block_5 = 5,
        block_6 = 6,
        block_7 = 7,
        AutoSend_Blocks = 8
    }
}
