/*
 * Yes/no switch for reader settings: no is 0, yes is 1.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalriVia
{
    [Guid("FC29CBAF-C0A0-465D-89D2-C729CF53B78B")]
    public enum Set_Type
    {
        set_no = 0,
        set_yes = 1
    }
}
