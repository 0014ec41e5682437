/*
 * Command modes; value 1 is not used, so Character is 2.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalriVia
{
    [Guid("9ACCF4DC-24E8-42B9-BC74-F6885480E3E0")]
    public enum Command_Type
    {
        SI_Standard = 0,
        Character = 2
    }
}
