/*
 * Baud choices stored as the indexes 0 and 1, not as the rates.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalriVia
{
    [Guid("03B64AE8-FB1F-40FE-8231-5A9FC041B647")]
    public enum Set_Baud
    {
        set_4800 = 0,
        set_34800 = 1
    }
}
