/*
 * Read modes for another card kind: three negative modes, blocks 0 and 1, and auto-send at 8.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalriVia
{
     [Guid("6DC7D799-C4BF-49E0-B2F3-84A5089B1C47")]
    public enum CardXCardRead_Type
    {
        CardX_BlocksP = -3,
        CardX_Punch_Blocks = -2,
        CardX_Punch_BlocksP = -1,
        CardX_block_0 = 0,
        CardX_block_1 = 1,
        CardX_AutoSend_Blocks = 8
    }
}
