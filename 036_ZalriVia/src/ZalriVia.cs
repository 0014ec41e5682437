/*
 * Declares the types a COM event source would use with this library. The sealed sink helper
 * implements the __ZalriVia interface and forwards each ReceiveComplete or Error call to the
 * matching public delegate field, if one is set, and ignores the call otherwise. Its attributes
 * hide the class from type libraries and stop a class interface from being generated for it. The
 * enums give fixed integer codes for the library's options, and Conv_STRUC is a packed two-byte
 * structure.
 */
namespace ZalriVia {
    using System;


    /// <summary>__ZalriVia_SinkHelper</summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __ZalriVia_SinkHelper : __ZalriVia {
        
        /// <summary>Delegate ReceiveCompleteEventHandler for ReceiveComplete.</summary>
        public __ZalriVia_ReceiveCompleteEventHandler m_ReceiveCompleteDelegate;
        
        /// <summary>Delegate ErrorEventHandler for Error.</summary>
        public __ZalriVia_ErrorEventHandler m_ErrorDelegate;
        
        /// <summary>Connection point cookie.</summary>
        public int m_dwCookie;
        
        /// <summary>Event Handler for ReceiveComplete.</summary>
        /// <param name="a">System::String&amp;</param>
        public void ReceiveComplete(ref string a) {
            // With no handler assigned, the method returns without doing anything, so the caller's
            // string is left exactly as it was passed in.
            if ((this.m_ReceiveCompleteDelegate != null)) {
                // The string is passed by reference, so if the handler assigns a new value to a,
                // that value reaches the code that raised ReceiveComplete.
                this.m_ReceiveCompleteDelegate(ref a);
                return;
            }
        }
        
        /// <summary>Event Handler for Error.</summary>
        /// <param name="a">System::String&amp;</param>
        /// <param name="b">System::String&amp;</param>
        public void Error(ref string a, ref string b) {
            // The Error event uses the same null check as ReceiveComplete: with m_ErrorDelegate
            // unset, both strings go back to the caller unchanged.
            if ((this.m_ErrorDelegate != null)) {
                // Both a and b are passed by reference, so a handler may replace either one or
                // both. Each replacement flows back to the caller of Error.
                this.m_ErrorDelegate(ref a, ref b);
                return;
            }
        }
        
        /// <summary>
        /// The constructor is internal, so only code in the same assembly can create a sink helper.
        /// A new instance starts with no handlers attached, and any event that arrives before the
        /// delegate fields are filled is silently dropped.
        /// </summary>
        internal __ZalriVia_SinkHelper() {
            // The cookie stays at zero until something assigns it through the public m_dwCookie
            // field.
            this.m_dwCookie = 0;
            // Both delegates start as null, which is the state the null checks in ReceiveComplete
            // and Error test for.
            this.m_ReceiveCompleteDelegate = null;
            this.m_ErrorDelegate = null;
        }
    }

    #region Enums
    /// <summary>CardX_CardSeries</summary>
    [System.Runtime.InteropServices.GuidAttribute("99ECF732-4501-4846-B5B1-1EA5E21EC698")]
    public enum CardX_CardSeries {
        
        /// <summary>Card9 = 1</summary>
        Card9 = 1,
        
        /// <summary>Card8 = 2</summary>
        Card8 = 2,
        
        /// <summary>pCard = 4</summary>
        pCard = 4,
        
        /// <summary>tCard = 6</summary>
        tCard = 6,
        
        /// <summary>SIAC = 15</summary>
        SIAC = 15,
    }
    
    /// <summary>Card6Read_Type</summary>
    [System.Runtime.InteropServices.GuidAttribute("FC3FA38F-EE08-4A4F-955B-F434F1A5E036")]
    public enum Card6Read_Type {
        
        /// <summary>Punch_0_blocks = -2</summary>
        Punch_0_blocks = -2,
        
        /// <summary>Punch_1_blocks = -1</summary>
        Punch_1_blocks = -1,
        
        /// <summary>block_0 = 0</summary>
        block_0 = 0,
        
        /// <summary>block_1 = 1</summary>
        block_1 = 1,
        
        /// <summary>block_2 = 2</summary>
        block_2 = 2,
        
        /// <summary>block_3 = 3</summary>
        block_3 = 3,
        
        /// <summary>block_4 = 4</summary>
        block_4 = 4,
        
        /// <summary>block_5 = 5</summary>
        block_5 = 5,
        
        /// <summary>block_6 = 6</summary>
        block_6 = 6,
        
        /// <summary>block_7 = 7</summary>
        block_7 = 7,
        
        /// <summary>AutoSend_Blocks = 8</summary>
        AutoSend_Blocks = 8,
    }
    
    /// <summary>CardX_CardBlocks</summary>
    [System.Runtime.InteropServices.GuidAttribute("826E6D9E-8E6A-460C-8FCE-CACCB156F8B4")]
    public enum CardX_CardBlocks {
        
        /// <summary>block0 = 0</summary>
        block0 = 0,
        
        /// <summary>block1 = 1</summary>
        block1 = 1,
    }
    
    /// <summary>CardXCardRead_Type</summary>
    [System.Runtime.InteropServices.GuidAttribute("6DC7D799-C4BF-49E0-B2F3-84A5089B1C47")]
    public enum CardXCardRead_Type {
        
        /// <summary>CardX_BlocksP = -3</summary>
        CardX_BlocksP = -3,
        
        /// <summary>CardX_Punch_Blocks = -2</summary>
        CardX_Punch_Blocks = -2,
        
        /// <summary>CardX_Punch_BlocksP = -1</summary>
        CardX_Punch_BlocksP = -1,
        
        /// <summary>CardX_block_0 = 0</summary>
        CardX_block_0 = 0,
        
        /// <summary>CardX_block_1 = 1</summary>
        CardX_block_1 = 1,
        
        /// <summary>CardX_AutoSend_Blocks = 8</summary>
        CardX_AutoSend_Blocks = 8,
    }
    
    /// <summary>Command_Type</summary>
    [System.Runtime.InteropServices.GuidAttribute("9ACCF4DC-24E8-42B9-BC74-F6885480E3E0")]
    public enum Command_Type {
        
        /// <summary>SI_Standard = 0</summary>
        SI_Standard = 0,
        
        /// <summary>Character = 2</summary>
        Character = 2,
    }
    
    /// <summary>Set_Type</summary>
    [System.Runtime.InteropServices.GuidAttribute("FC29CBAF-C0A0-465D-89D2-C729CF53B78B")]
    public enum Set_Type {
        
        /// <summary>set_no = 0</summary>
        set_no = 0,
        
        /// <summary>set_yes = 1</summary>
        set_yes = 1,
    }
    
    /// <summary>Set_Baud</summary>
    [System.Runtime.InteropServices.GuidAttribute("03B64AE8-FB1F-40FE-8231-5A9FC041B647")]
    public enum Set_Baud {
        
        /// <summary>set_4800 = 0</summary>
        set_4800 = 0,
        
        /// <summary>set_34800 = 1</summary>
        set_34800 = 1,
    }
    #endregion
    
    #region Structures
    /// <summary>Conv_STRUC</summary>
    [System.Runtime.InteropServices.GuidAttribute("D7427EB5-42D5-41FC-B563-B0A404232B67")]
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct Conv_STRUC {
        
        /// <summary>
        /// With Sequential layout and Pack=1, the two byte fields sit back to back with no padding.
        /// The structure therefore occupies exactly two bytes, with byDruck at offset 0.
        /// </summary>
        public byte byDruck;
        
        /// <summary>
        /// byAsc sits at offset 1. Reordering or adding fields would change the layout seen by any
        /// code that marshals this struct.
        /// </summary>
        public byte byAsc;
    }
    #endregion
}
