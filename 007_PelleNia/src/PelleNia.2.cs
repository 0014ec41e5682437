/*
 * Declares managed views of a COM automation component so .NET code can call it through the
 * runtime's interop layer. None of the members has a body, and the runtime forwards each call to
 * the native object. __EptReading is an IDispatch-only interface with two callbacks, and the two
 * delegates repeat those signatures so managed handlers can have matching shapes. _EptReading
 * lists eight methods. EptReading___v3 and EptReading___v2 list the same eight methods with the
 * same DispIds, add properties, and differ from each other only in their GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelleNia
{

	#region "__EptReading"

	/// <summary>
	/// Because this interface is IDispatch-only, every call goes through IDispatch::Invoke using
	/// the DispId attribute. The DispIds, not the member order, must match the component's type
	/// library. The GUID identifies the interface to COM and must stay exact.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("DF7DE3E7-B875-4AB9-B888-98F6407BA6B5")]
	public interface __EptReading
	{

		/// <summary>
		/// BadgeData is passed by reference as a BSTR in both directions, so a string the callee
		/// assigns is marshaled back into the caller's variable. A null string is sent as a null
		/// BSTR.
		/// </summary>
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1)]
		void GetNextBadge(
			[In, Out, MarshalAs(UnmanagedType.BStr)]
			ref string BadgeData);

		/// <summary>
		/// BadgeNo is an in/out 32-bit int, so after the call it holds whatever the callee left in
		/// it. For example, 0 passed in stays 0 unless the callee writes a new number.
		/// </summary>
		[PreserveSig]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		void GetNextBadgeNo(
			[In, Out]
			ref int BadgeNo);
	}

	#endregion

	#region "__EptReading_GetNextBadgeEventHandler"

	/// <summary>
	/// Mirrors GetNextBadge's signature, including the by-reference BSTR, so a method with this
	/// shape can serve as that callback. ComVisible(false) keeps the delegate type out of what COM
	/// sees.
	/// </summary>
	[ComVisible(false)]
	public delegate void __EptReading_GetNextBadgeEventHandler([In, Out, MarshalAs(UnmanagedType.BStr)] ref string BadgeData);

	#endregion

	#region "__EptReading_GetNextBadgeNoEventHandler"

	/// <summary>
	/// Mirrors GetNextBadgeNo, so a handler can change the number in place through the ref
	/// parameter.
	/// </summary>
	[ComVisible(false)]
	public delegate void __EptReading_GetNextBadgeNoEventHandler([In, Out] ref int BadgeNo);

	#endregion

	#region "_EptReading"

	/// <summary>
	/// With no InterfaceType attribute, the runtime treats this ComImport interface as dual.
	/// Early-bound calls therefore use vtable slots assigned in declaration order after the
	/// IDispatch methods. Inserting, removing or reordering members shifts every later slot and
	/// sends calls to a different native method.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("6B6B232B-1A26-48F1-BE4D-34FFAA3A4E1C")]
	public interface _EptReading
	{

		/// <summary>
		/// The short result comes straight from the component, and nothing here interprets it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809370)]
		short StartComm();

		/// <summary>
		/// A failed HRESULT from a method declared without PreserveSig, like this one, surfaces in
		/// managed code as an exception instead of a return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809372)]
		void StopComm();

		/// <summary>
		/// Spool and GetMessage take the message number by reference, so the component can read the
		/// caller's value and replace it. Callers must pass a variable, not a constant.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809404)]
		void Spool([In, Out] ref int iMessageNumber);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809405)]
		void GetMessage([In, Out] ref int iMessageNumber);

		/// <summary>
		/// MarshalAs Struct marshals the result as a VARIANT, which arrives as an object whose
		/// runtime type depends on what the component stored. An empty VARIANT arrives as null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809436)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object ClearMem();

		/// <summary>
		/// SetClock returns a VARIANT just as ClearMem does, so callers should test the object's
		/// type before casting it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809437)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object SetClock();

		/// <summary>
		/// GetStatusFromMTR and MTRNewSession take no arguments and return nothing. Any outcome
		/// must therefore come through other members or through an exception raised for a failed
		/// HRESULT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809470)]
		void GetStatusFromMTR();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809471)]
		void MTRNewSession();
	}

	#endregion

	#region "eModus"

	/// <summary>
	/// The GUID attribute only tags the enum for the type library and does not change the int
	/// values.
	/// </summary>
	[Guid("4266BAE3-8B86-11D1-893A-000000000000")]
	public enum eModus
	{
		/// <summary>
		/// ALLDATA is 1, not 0, so a default-initialised eModus variable holds 0, which matches no
		/// named member.
		/// </summary>
		ALLDATA = 1,

		BADGE = 2,
	}

	#endregion

	#region "eUnit"

	/// <summary>
	/// Numbered 1 to 4 with no zero member. Assigning these int values to a short property needs an
	/// explicit cast.
	/// </summary>
	[Guid("BC5EB3B8-861C-11D1-8935-000000000000")]
	public enum eUnit
	{
		RTR2 = 1,

		READUNIT = 2,

		RTR2LOW = 3,

		/// <summary>
		/// MTR is the highest value, 4. Casting a larger int to eUnit still compiles and yields an
		/// unnamed value.
		/// </summary>
		MTR = 4,
	}

	#endregion

	#region "EptReading___v3"

	/// <summary>EptReading</summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[Guid("9DA81B80-0652-11D3-86B5-00104BF1E852")]
	public interface EptReading___v3
	{
		/// <summary>Unit</summary>
		[DispId(1745027091)]
		short Unit
		{
			// Each property here is a getter and setter sharing one DispId. COM tells them apart
			// as property-get and property-put, and in a dual interface each accessor also takes
			// its own vtable slot in declaration order. EptReading___v2 declares identical
			// members, so an edit here leaves the two interfaces unequal unless it is repeated
			// there.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027091)]
			get;
			// [param: In] marks the value as flowing only toward the component.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027091)]
			[param: In]
			set;
		}

		/// <summary>Modus</summary>
		[DispId(1745027090)]
		short modus
		{
			// modus is a short, so an int enum value must be narrowed with a cast before it is
			// assigned.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027090)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027090)]
			[param: In]
			set;
		}

		/// <summary>LogFile</summary>
		[DispId(1745027089)]
		string LogFile
		{
			// LogFile is marshaled as a BSTR in both directions.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027089)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027089)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>RTR2Start</summary>
		[DispId(1745027088)]
		DateTime RTR2Start
		{
			// DateTime is marshaled as an OLE Automation DATE, a double counting fractional days.
			// Values outside that format's range cannot be converted.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027088)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027088)]
			[param: In]
			set;
		}

		/// <summary>StartComm</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809370)]
		short StartComm();

		/// <summary>StopComm</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809372)]
		void StopComm();

		/// <summary>ComPrt</summary>
		[DispId(1745027087)]
		short ComPrt
		{
			// ComPrt is a 16-bit short. An int value outside -32768 to 32767 must be checked
			// before the cast, or it wraps silently in unchecked code.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027087)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027087)]
			[param: In]
			set;
		}

		/// <summary>iComStarted</summary>
		[DispId(1745027101)]
		short iComStarted
		{
			// FNonBrowsable hides iComStarted from object browsers but does not block calls, so it
			// is still read and written like the other properties.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
			[DispId(1745027101)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027101)]
			[TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
			[param: In]
			set;
		}

		/// <summary>Spool</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809404)]
		void Spool([In, Out] ref int iMessageNumber);

		/// <summary>iSpool</summary>
		[DispId(1745027103)]
		int iSpool
		{
			// iSpool and iGetMessage are 32-bit ints, the same width as the message numbers passed
			// to Spool and GetMessage, unlike the short properties around them.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027103)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027103)]
			[param: In]
			set;
		}

		/// <summary>GetMessage</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809405)]
		void GetMessage([In, Out] ref int iMessageNumber);

		/// <summary>iGetMessage</summary>
		[DispId(1745027102)]
		int iGetMessage
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027102)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027102)]
			[param: In]
			set;
		}

		/// <summary>iSetClock</summary>
		[DispId(1745027135)]
		short iSetClock
		{
			// iSetClock and iClearMem are plain short properties, separate from the SetClock and
			// ClearMem methods, which return VARIANTs.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027135)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027135)]
			[param: In]
			set;
		}

		/// <summary>iClearMem</summary>
		[DispId(1745027134)]
		short iClearMem
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027134)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027134)]
			[param: In]
			set;
		}

		/// <summary>ClearMem</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809436)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object ClearMem();

		/// <summary>SetClock</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809437)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object SetClock();

		/// <summary>iGetStatus</summary>
		[DispId(1745027167)]
		short iGetStatus
		{
			// iGetStatus and iNewSession are read and written like any other property. Nothing in
			// the interface ties them to GetStatusFromMTR or MTRNewSession.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027167)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027167)]
			[param: In]
			set;
		}

		/// <summary>GetStatusFromMTR</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809470)]
		void GetStatusFromMTR();

		/// <summary>iNewSession</summary>
		[DispId(1745027166)]
		short iNewSession
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027166)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027166)]
			[param: In]
			set;
		}

		/// <summary>MTRNewSession</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809471)]
		void MTRNewSession();
	}

	#endregion

	#region "EptReading___v2"

	/// <summary>EptReading</summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[Guid("B99D65E6-026C-11D3-86B5-00104BF1E852")]
	public interface EptReading___v2
	{
		/// <summary>Unit</summary>
		[DispId(1745027091)]
		short Unit
		{
			// Same members, order and DispIds as EptReading___v3; only the GUID differs. Casting a
			// COM object to an interface queries by GUID, so the runtime treats the two as
			// unrelated, and success with one does not imply success with the other.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027091)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027091)]
			[param: In]
			set;
		}

		/// <summary>Modus</summary>
		[DispId(1745027090)]
		short modus
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027090)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027090)]
			[param: In]
			set;
		}

		/// <summary>LogFile</summary>
		[DispId(1745027089)]
		string LogFile
		{
			// As in the other version, the getter's BSTR return is marshaled as a managed string.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027089)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027089)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>RTR2Start</summary>
		[DispId(1745027088)]
		DateTime RTR2Start
		{
			// RTR2Start again crosses as a DATE, so a DateTime with no time part arrives as a
			// whole number of days.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027088)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027088)]
			[param: In]
			set;
		}

		/// <summary>StartComm</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809370)]
		short StartComm();

		/// <summary>StopComm</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809372)]
		void StopComm();

		/// <summary>ComPrt</summary>
		[DispId(1745027087)]
		short ComPrt
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027087)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027087)]
			[param: In]
			set;
		}

		/// <summary>iComStarted</summary>
		[DispId(1745027101)]
		short iComStarted
		{
			// The getter and setter each repeat FNonBrowsable, because the flag applies per
			// accessor.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
			[DispId(1745027101)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027101)]
			[TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
			[param: In]
			set;
		}

		/// <summary>Spool</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809404)]
		void Spool([In, Out] ref int iMessageNumber);

		/// <summary>iSpool</summary>
		[DispId(1745027103)]
		int iSpool
		{
			// For a dual interface, an int getter becomes a native method with an out int
			// parameter and an HRESULT return.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027103)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027103)]
			[param: In]
			set;
		}

		/// <summary>GetMessage</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809405)]
		void GetMessage([In, Out] ref int iMessageNumber);

		/// <summary>iGetMessage</summary>
		[DispId(1745027102)]
		int iGetMessage
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027102)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027102)]
			[param: In]
			set;
		}

		/// <summary>iSetClock</summary>
		[DispId(1745027135)]
		short iSetClock
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027135)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027135)]
			[param: In]
			set;
		}

		/// <summary>iClearMem</summary>
		[DispId(1745027134)]
		short iClearMem
		{
			// iClearMem is a short property with its own DispId, distinct from the ClearMem
			// method's DispId.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027134)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027134)]
			[param: In]
			set;
		}

		/// <summary>ClearMem</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809436)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object ClearMem();

		/// <summary>SetClock</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809437)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object SetClock();

		/// <summary>iGetStatus</summary>
		[DispId(1745027167)]
		short iGetStatus
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027167)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027167)]
			[param: In]
			set;
		}

		/// <summary>GetStatusFromMTR</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809470)]
		void GetStatusFromMTR();

		/// <summary>iNewSession</summary>
		[DispId(1745027166)]
		short iNewSession
		{
			// iNewSession closes this property list. In a dual interface its two accessor slots
			// come right before MTRNewSession's, so adding a member after them keeps the earlier
			// slots unchanged.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027166)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1745027166)]
			[param: In]
			set;
		}

		/// <summary>MTRNewSession</summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(1610809471)]
		void MTRNewSession();
	}

	#endregion
}
