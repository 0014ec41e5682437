/*
 * Declares a dual COM interface for the CLR's COM interop. It takes and returns VARIANTs, BSTRs,
 * byte arrays carried as SAFEARRAYs and small integers, and it has read/write properties grouped
 * under the SiC_, SiS_ and PC_ prefixes. Managed code never implements it: a COM object is held
 * through this type, and each call is marshaled to the native implementation through the vtable,
 * while the DispIds serve late-bound IDispatch callers. Many methods return a VARIANT as object,
 * so their results carry no compile-time type. Members whose setter takes a byte array by
 * reference, or that need an index beyond the single indexer, appear as explicit get_/set_ method
 * pairs rather than C# properties.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZalriVia
{
    /// <summary>
    /// ComImport tells the runtime that COM implements this interface, and Guid is its IID, which
    /// must match the native interface exactly or the cast (QueryInterface) fails. TypeIdentifier
    /// marks it for type equivalence, so the runtime treats it as the same type as any other
    /// equivalent interface with this GUID. With no InterfaceType attribute the interface is dual,
    /// so calls use vtable slots assigned in declaration order after the IDispatch methods. Moving,
    /// adding or removing a member, or swapping a getter and setter, shifts every later slot.
    /// </summary>
    [ComImport]
    [Guid("427BFD65-3071-490E-89BA-744D4995A95C")]
    [TypeIdentifier]
    public interface _ZalriVia
    {
        /// <summary>
        /// xCommPort and xBaudrate are VARIANTs passed by reference, so the native side can write
        /// new values back into the caller's variables. C# lets callers of a ComImport method drop
        /// the ref keyword, but then the write-back lands in a hidden temporary and is lost.
        /// Leaving out xTest passes the default value of Set_Type. The returned VARIANT arrives
        /// boxed as whatever type the native code chose, so check its runtime type before casting.
        /// </summary>
        [DispId(0x6003006e)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Initialize([In, Out, MarshalAs(UnmanagedType.Struct)] ref object xCommPort, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object xBaudrate, [In] ms_Type xSprint, [In, MarshalAs(UnmanagedType.BStr)] string xAutoSendBlocks, [In, Optional] Set_Type xTest);
        /// <summary>
        /// Like the other object-returning methods, the result is a VARIANT converted to object. An
        /// empty VARIANT becomes null, a VT_NULL becomes DBNull.Value, and integer variants arrive
        /// as the matching boxed CLR type.
        /// </summary>
        [DispId(0x60030076)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetSiS_LastAdr_NewBoard();
        /// <summary>
        /// lAdr is a 32-bit signed value and byLength a byte, so one call cannot ask for more than
        /// 255. For example, an unchecked cast of 300 to byte gives 44.
        /// </summary>
        [DispId(0x60030077)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetSiS_BackUp_NewBoard([In] int lAdr, [In] byte byLength);
        /// <summary>
        /// bySet travels by value, so the native side receives only the value and cannot change the
        /// caller's variable.
        /// </summary>
        [DispId(0x60030078)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetSiS_ExtendedProtocol_NewBoard([In] Set_Type bySet);
        [DispId(0x60030079)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetSiS_Baudrate([In] Set_Baud bySet);
        [DispId(0x6003007a)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetSiS_CPC();
        [DispId(0x6003007b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetMode();
        [DispId(0x6003007c)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetModeDirect();
        [DispId(0x6003007d)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetModeRemote();
        [DispId(0x6003007e)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetTime();
        [DispId(0x6003007f)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetTime();
        [DispId(0x60030080)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetPcTimeWithStation();
        [DispId(0x60030081)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetSiS_OFF();
        /// <summary>
        /// Read_SiC_CardX and Read_SiC_6 each take a selector of their own parameter type, while
        /// Read_SiC_5 takes none. All three return nothing, so the caller gets no result through
        /// the return value.
        /// </summary>
        [DispId(0x60030082)]
        void Read_SiC_CardX([In] CardXCardRead_Type iBlocks);
        [DispId(0x60030083)]
        void Read_SiC_5();
        [DispId(0x60030084)]
        void Read_SiC_6([In] Card6Read_Type iBlocks);
        [DispId(0x60030085)]
        void Clear_CardData();
        /// <summary>
        /// vCode is a VARIANT passed by value, so unlike the ref parameters elsewhere any
        /// expression may be passed; a byte[] placed in it marshals as a SAFEARRAY of bytes.
        /// Omitting xType passes Command_Type's default value.
        /// </summary>
        [DispId(0x60030086)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Command([In, MarshalAs(UnmanagedType.Struct)] object vCode, [In, Optional] Command_Type xType);
        [DispId(0x60030087)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object BeepIfCardReady();
        /// <summary>
        /// xCount is a by-reference VARIANT that the native side may overwrite, so pass a named
        /// variable whenever the updated count matters.
        /// </summary>
        [DispId(0x60030088)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object BeepIfStationReady([In, Out, MarshalAs(UnmanagedType.Struct)] ref object xCount);
        [DispId(0x60030089)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetSiS_No_NewBoard();
        [DispId(0x6003008a)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetSiS_sdata_NewBoard();
        /// <summary>
        /// Takes six by-reference VARIANTs in the fixed order year, month, day, hour, minute,
        /// second. All are object, so a swapped pair still compiles, and only position keeps the
        /// values right.
        /// </summary>
        [DispId(0x6003008b)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetDefinedTime([In, Out, MarshalAs(UnmanagedType.Struct)] ref object xYear, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object xMonth, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object xDay, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object xHour, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object xMinute, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object xSecond);
        /// <summary>
        /// Every parameter is an optional by-reference VARIANT. An argument left out is sent as
        /// Type.Missing, which COM sees as VT_ERROR holding DISP_E_PARAMNOTFOUND, so the native
        /// side can tell an omitted field from one set to an empty string. Named arguments let a
        /// caller supply, say, only xSurName and xClub.
        /// </summary>
        [DispId(0x6003008c)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Write_Si6([In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xStartNo, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xClass, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xSurName, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xFirstName, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xCountry, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xClub, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xUserID, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xMobilePhoneNo, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xEmail, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xZip, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xCity, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xStreet, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xSex, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xDayOfBirth);
        [DispId(0x6003008d)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Clear_SiCard_NewBoard();
        /// <summary>
        /// Follows the same optional by-reference pattern as Write_Si6, but with a different field
        /// set: it has no start number, class or user ID, and it takes xYearOfBirth where Write_Si6
        /// takes xDayOfBirth. Positional calls therefore cannot be moved between the two unchanged.
        /// </summary>
        [DispId(0x6003008e)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Write_SiCardX([In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xSurName, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xFirstName, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xCountry, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xClub, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xMobilePhoneNo, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xEmail, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xZip, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xCity, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xStreet, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xSex, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object xYearOfBirth);
        /// <summary>
        /// IndexYear is a byte, so it ranges from 0 to 255, while the two values are 32-bit signed
        /// integers; all three pass by value.
        /// </summary>
        [DispId(0x6003008f)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Write_SiCardX_Bonus([In] byte IndexYear, [In] int lCourseVal, [In] int lPerformanceVal);
        /// <summary>
        /// Takes and returns BSTRs; omitting iDec passes 0, the default for short.
        /// </summary>
        [DispId(0x60030090)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string zeit([In, MarshalAs(UnmanagedType.BStr)] string sSecTime, [In, Optional] short iDec);
        /// <summary>
        /// xBinary is passed by reference and xDelimiter by value. Leaving xDelimiter out sends
        /// Type.Missing rather than an empty VARIANT, so the native side can tell an absent
        /// delimiter from an empty string.
        /// </summary>
        [DispId(0x60030091)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ViewHex([In, Out, MarshalAs(UnmanagedType.Struct)] ref object xBinary, [In, Optional, MarshalAs(UnmanagedType.Struct)] object xDelimiter);
        /// <summary>
        /// The return is marshaled as an OLE CURRENCY, a 64-bit integer scaled by 10,000, and then
        /// converted to decimal. That keeps exactly four fraction digits and a range of roughly
        /// plus or minus 922 trillion; a native result of 1.5, for example, crosses as the integer
        /// 15000.
        /// </summary>
        [DispId(0x60030092)]
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal BinToNum([In, MarshalAs(UnmanagedType.Struct)] object vZK);
        /// <summary>
        /// A byte[] with no MarshalAs in a COM interface marshals as a SAFEARRAY of bytes, and a
        /// null array arrives as null. xLen is a byte, so values above 255 cannot be passed.
        /// </summary>
        [DispId(0x60030093)]
        byte[] NumToBin([In, MarshalAs(UnmanagedType.Struct)] object vNumber, [In] byte xLen);

        /// <summary>
        /// CommPort is a 16-bit signed short, so it cannot exceed 32767. Getter and setter share
        /// one DispId, as COM property get/put pairs do.
        /// </summary>
        short CommPort { [DispId(0x68030068)] get; [DispId(0x68030068)] [param: In] set; }
        string Settings { [DispId(0x68030067)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030067)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// A bool in a COM interface marshals as VARIANT_BOOL, where true is -1 and false is 0. The
        /// marshaler converts in both directions, so managed code sees ordinary true and false.
        /// </summary>
        bool PortOpen { [DispId(0x68030066)] get; [DispId(0x68030066)] [param: In] set; }
        string ToolTip { [DispId(0x68030065)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030065)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string Version { [DispId(0x68030064)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030064)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// AES_Input is split into get_ and set_ methods because its setter takes the array by
        /// reference, which a C# property setter cannot do. Both carry the same DispId, so COM
        /// still sees a single property.
        /// </summary>
        [DispId(0x68030063)]
        byte[] get_AES_Input();
        [DispId(0x68030063)]
        void set_AES_Input([In, Out] ref byte[] value);
        /// <summary>
        /// Each plain string property marshals as a BSTR in both directions; assigning null sends a
        /// null BSTR.
        /// </summary>
        string SiC_No { [DispId(0x68030062)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030062)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_SeriesCardX { [DispId(0x68030061)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030061)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_SID2byte { [DispId(0x68030060)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030060)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_TimeToLive { [DispId(0x6803005f)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803005f)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_Mode { [DispId(0x6803005e)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803005e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_No { [DispId(0x6803005d)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803005d)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_ID { [DispId(0x6803005c)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803005c)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_OpMode { [DispId(0x6803005b)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803005b)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_ActTime { [DispId(0x6803005a)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803005a)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_BattDate { [DispId(0x68030059)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030059)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_BattValue { [DispId(0x68030058)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030058)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_Software { [DispId(0x68030057)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030057)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_NextAdr { [DispId(0x68030056)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030056)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_LastAdr { [DispId(0x68030055)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030055)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_Time { [DispId(0x68030054)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030054)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_TimeSI { [DispId(0x68030053)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030053)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Club { [DispId(0x68030052)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030052)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_SurName { [DispId(0x68030051)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030051)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_FirstName { [DispId(0x68030050)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030050)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Country { [DispId(0x6803004f)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803004f)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_UID { [DispId(0x6803004e)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803004e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Zip { [DispId(0x6803004d)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803004d)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_City { [DispId(0x6803004c)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803004c)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Street { [DispId(0x6803004b)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803004b)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Phone { [DispId(0x6803004a)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803004a)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Fax { [DispId(0x68030049)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030049)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_PhoneMobile { [DispId(0x68030048)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030048)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Email { [DispId(0x68030047)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030047)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Sex { [DispId(0x68030046)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030046)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_DayOfBirth { [DispId(0x68030045)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030045)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_StartNo { [DispId(0x68030044)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030044)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Class { [DispId(0x68030043)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030043)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_Course { [DispId(0x68030042)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030042)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_ClearTime { [DispId(0x68030041)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030041)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_CheckTime { [DispId(0x68030040)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030040)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_FinishTime { [DispId(0x6803003f)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803003f)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_StartTime { [DispId(0x6803003e)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803003e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_ClearTimeSI { [DispId(0x6803003d)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803003d)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_CheckTimeSI { [DispId(0x6803003c)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803003c)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_FinishTimeSI { [DispId(0x6803003b)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803003b)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_StartTimeSI { [DispId(0x6803003a)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803003a)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_PunchingCounter { [DispId(0x68030039)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030039)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// C# allows only one indexer per type, so only this indexed property gets indexer syntax.
        /// IndexerName gives it the name SiC_PunchingTimes, which is what other languages and
        /// reflection see. The index is a short, so it ranges from -32768 to 32767 at most; which
        /// values the native side accepts is up to the native side.
        /// </summary>
        [IndexerName("SiC_PunchingTimes")]
        string this[[In] short Index] { [DispId(0x68030038)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030038)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// The other indexed properties cannot also be indexers, so each appears as a get_/set_
        /// pair sharing one DispId. The setter takes the index first and the value last, matching
        /// the argument order of a COM parameterized property put.
        /// </summary>
        [DispId(0x68030037)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SiC_PunchingTimesSI([In] short Index);
        [DispId(0x68030037)]
        void set_SiC_PunchingTimesSI([In] short Index, [In, MarshalAs(UnmanagedType.BStr)] string value);
        /// <summary>
        /// Returns one byte SAFEARRAY per index. Its setter takes the index plus the array by
        /// reference, so the native side may write into the passed array.
        /// </summary>
        [DispId(0x68030036)]
        byte[] get_SiC_PunchingRecords([In] short Index);
        [DispId(0x68030036)]
        void set_SiC_PunchingRecords([In] short Index, [In, Out] ref byte[] value);
        [DispId(0x68030035)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SiC_CourseValue([In] short Index);
        [DispId(0x68030035)]
        void set_SiC_CourseValue([In] short Index, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [DispId(0x68030034)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SiC_PerformanceValue([In] short Index);
        [DispId(0x68030034)]
        void set_SiC_PerformanceValue([In] short Index, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [DispId(0x68030033)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SiC_PunchingCodeNumbers([In] short Index);
        [DispId(0x68030033)]
        void set_SiC_PunchingCodeNumbers([In] short Index, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [DispId(0x68030032)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SiC_PunchingSiS_IDs([In] short Index);
        [DispId(0x68030032)]
        void set_SiC_PunchingSiS_IDs([In] short Index, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [DispId(0x68030031)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SiC_PunchingDates([In] short Index);
        [DispId(0x68030031)]
        void set_SiC_PunchingDates([In] short Index, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [DispId(0x68030030)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SiC_PunchingDaysOfWeek([In] short Index);
        [DispId(0x68030030)]
        void set_SiC_PunchingDaysOfWeek([In] short Index, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [DispId(0x6803002f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SiC_PunchingWeekCounters([In] short Index);
        [DispId(0x6803002f)]
        void set_SiC_PunchingWeekCounters([In] short Index, [In, MarshalAs(UnmanagedType.BStr)] string value);
        string SiC_ClearCodeNumber { [DispId(0x6803002e)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803002e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_ClearDayOfWeek { [DispId(0x6803002d)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803002d)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_ClearWeekCounter { [DispId(0x6803002c)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803002c)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_CheckCodeNumber { [DispId(0x6803002b)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803002b)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_CheckDayOfWeek { [DispId(0x6803002a)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803002a)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_CheckWeekCounter { [DispId(0x68030029)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030029)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_StartCodeNumber { [DispId(0x68030028)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030028)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_StartDayOfWeek { [DispId(0x68030027)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030027)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_StartWeekCounter { [DispId(0x68030026)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030026)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_FinishCodeNumber { [DispId(0x68030025)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030025)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_FinishDayOfWeek { [DispId(0x68030024)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030024)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_FinishWeekCounter { [DispId(0x68030023)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030023)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_DayOfWeek { [DispId(0x68030022)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030022)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_WeekCounter { [DispId(0x68030021)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030021)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string PC_DayOfWeek { [DispId(0x68030020)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030020)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string PC_Time { [DispId(0x6803001f)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803001f)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string PC_TimeSI { [DispId(0x6803001e)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803001e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string PC_Date { [DispId(0x6803001d)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803001d)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_Date { [DispId(0x6803001c)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803001c)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        bool SiS_BackupFull_NewBoard { [DispId(0x6803001b)] get; [DispId(0x6803001b)] [param: In] set; }
        bool SiS_AutoSend { [DispId(0x6803001a)] get; [DispId(0x6803001a)] [param: In] set; }
        bool Use_BS3_6_Commands { [DispId(0x68030019)] get; [DispId(0x68030019)] [param: In] set; }
        /// <summary>
        /// The start, finish, check, clear and trigger-punch records each use a get_/set_ pair
        /// because the setter passes the byte array by reference. A caller assigning a new array
        /// should keep its own variable, since the [In, Out] marshaling lets the native side write
        /// back into it.
        /// </summary>
        [DispId(0x68030018)]
        byte[] get_SiC_StartRecord();
        [DispId(0x68030018)]
        void set_SiC_StartRecord([In, Out] ref byte[] value);
        [DispId(0x68030017)]
        byte[] get_SiC_FinishRecord();
        [DispId(0x68030017)]
        void set_SiC_FinishRecord([In, Out] ref byte[] value);
        [DispId(0x68030016)]
        byte[] get_SiC_CheckRecord();
        [DispId(0x68030016)]
        void set_SiC_CheckRecord([In, Out] ref byte[] value);
        [DispId(0x68030015)]
        byte[] get_SiC_ClearRecord();
        [DispId(0x68030015)]
        void set_SiC_ClearRecord([In, Out] ref byte[] value);
        [DispId(0x68030014)]
        byte[] get_SiC_TriggerPunchRecord();
        [DispId(0x68030014)]
        void set_SiC_TriggerPunchRecord([In, Out] ref byte[] value);
        string SiC_TriggerPunchTime { [DispId(0x68030013)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030013)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_TriggerPunchTimeSI { [DispId(0x68030012)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030012)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_TriggerPunchCodeNumber { [DispId(0x68030011)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030011)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_TriggerPunchDayOfWeek { [DispId(0x68030010)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030010)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_TriggerPunchWeekCounter { [DispId(0x6803000f)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803000f)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiC_TriggerPunchMem { [DispId(0x6803000e)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6803000e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        bool SiS_ExtendedProtocol { [DispId(0x6803000d)] get; [DispId(0x6803000d)] [param: In] set; }
        bool SiS_CommProtocolActiv { [DispId(0x6803000c)] get; [DispId(0x6803000c)] [param: In] set; }
        bool SiS_Sprint4ms { [DispId(0x6803000b)] get; [DispId(0x6803000b)] [param: In] set; }
        bool SiS_OnlyPassword { [DispId(0x6803000a)] get; [DispId(0x6803000a)] [param: In] set; }
        bool SiS_ReadOutCard { [DispId(0x68030009)] get; [DispId(0x68030009)] [param: In] set; }
        string SiS_PunchingCodeNumber { [DispId(0x68030008)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030008)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_ProductID { [DispId(0x68030007)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030007)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_PunchingCardID { [DispId(0x68030006)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030006)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_PunchingDayOfWeek { [DispId(0x68030005)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030005)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_PunchingWeekCounter { [DispId(0x68030004)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030004)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_PunchingDate { [DispId(0x68030003)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030003)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_PunchingTime { [DispId(0x68030002)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030002)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        string SiS_PunchingTimeSI { [DispId(0x68030001)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x68030001)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// SiS_BackUp follows the same by-reference byte array setter pattern, so it too is a
        /// method pair rather than a property.
        /// </summary>
        [DispId(0x68030000)]
        byte[] get_SiS_BackUp();
        [DispId(0x68030000)]
        void set_SiS_BackUp([In, Out] ref byte[] value);

        /// <summary>
        /// Both conversion methods take one BSTR and return a BSTR. The marshaler copies the
        /// returned BSTR into a managed string and frees the native one, so the caller has nothing
        /// to release.
        /// </summary>
        [DispId(0x600300a5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string reConvertPrint([In, MarshalAs(UnmanagedType.BStr)] string sCopy);
        [DispId(0x600300a6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertPrint([In, MarshalAs(UnmanagedType.BStr)] string sCopy);
        /// <summary>
        /// l_TimeSI is a 32-bit signed value passed by value; the result comes back as a BSTR.
        /// </summary>
        [DispId(0x600300a7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTimeSI([In] int l_TimeSI);
        /// <summary>
        /// AddTimeSi and DifTimeSi each take two 32-bit signed integers by value and return one.
        /// What happens when a result passes the int range is left to the native side.
        /// </summary>
        [DispId(0x600300a8)]
        int AddTimeSi([In] int lVal1, [In] int lVal2);
        [DispId(0x600300a9)]
        int DifTimeSi([In] int lVal1, [In] int lVal2);
        /// <summary>
        /// sFileName and sOutLine are required BSTRs. Omitting sHeading passes null, because an
        /// optional string parameter with no default value takes default(string).
        /// </summary>
        [DispId(0x600300aa)]
        void AppendFile([In, MarshalAs(UnmanagedType.BStr)] string sFileName, [In, MarshalAs(UnmanagedType.BStr)] string sOutLine, [In, Optional, MarshalAs(UnmanagedType.BStr)] string sHeading);
        [DispId(0x600300ad)]
        void SendArray();
        /// <summary>
        /// Index is a short and each address byte ranges from 0 to 255. Leaving out byAdr3 passes
        /// 0, so the native side cannot tell an omitted byAdr3 from an explicit 0. Leaving out vZK
        /// passes Type.Missing, which stays distinguishable.
        /// </summary>
        [DispId(0x600300ae)]
        void makeCommandArray([In] short Index, [In] byte byKZ, [In] byte byAdr1, [In] byte byAdr2, [In, Optional] byte byAdr3, [In, Optional, MarshalAs(UnmanagedType.Struct)] object vZK);
        /// <summary>
        /// vZK goes in as a VARIANT by value, and the result comes back as a byte SAFEARRAY.
        /// </summary>
        [DispId(0x600300af)]
        byte[] makeSendArray([In, MarshalAs(UnmanagedType.Struct)] object vZK);
        /// <summary>
        /// The VARIANT_BOOL result is converted to a managed bool.
        /// </summary>
        [DispId(0x600300b9)]
        bool isNoPunch([In, MarshalAs(UnmanagedType.Struct)] object vZK);
        /// <summary>
        /// byVG is a byte passed by value, so it ranges from 0 to 255; vZK is a VARIANT by value.
        /// </summary>
        [DispId(0x600300ba)]
        bool isAllBytes([In, MarshalAs(UnmanagedType.Struct)] object vZK, [In] byte byVG);
        /// <summary>
        /// Takes a VARIANT by value and returns a BSTR that the marshaler converts to a managed
        /// string.
        /// </summary>
        [DispId(0x600300bc)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string aGibSiSNr([In, MarshalAs(UnmanagedType.Struct)] object vZK);
    }
}
