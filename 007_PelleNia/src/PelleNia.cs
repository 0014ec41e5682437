/*
 * Declares the managed side of a COM component: a creatable class, two dispatch interfaces with
 * identical member lists, and a helper that receives the component's outgoing calls. Calls on
 * EptReadingClass go straight to the COM object through the runtime, matched by DispId. The
 * component's callbacks GetNextBadge and GetNextBadgeNo arrive on __EptReading_SinkHelper, which
 * hands each one to whatever handler delegate is stored in its fields. Those handlers can write
 * back through their ref parameter, so data flows both ways on each callback.
 */
namespace PelleNia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Receives callbacks from the COM object for the __EptReading source interface and forwards
    /// each one to the matching delegate field, so managed code can subscribe by setting those
    /// fields.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class __EptReading_SinkHelper : __EptReading
    {
        /// <summary>
        /// Handler for GetNextBadge; when null, that callback is ignored.
        /// </summary>
        public __EptReading_GetNextBadgeEventHandler m_GetNextBadgeDelegate;
        public __EptReading_GetNextBadgeNoEventHandler m_GetNextBadgeNoDelegate;
        /// <summary>
        /// Starts at zero in the constructor; nothing shown here assigns it any other value.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Passes the caller's string by reference, so a handler that assigns to it sends the new
        /// value back to the COM caller; with no handler set, the string comes back unchanged.
        /// </summary>
        public void GetNextBadge(ref string a)
        {
            if (this.m_GetNextBadgeDelegate != null)
            {
                this.m_GetNextBadgeDelegate(ref a);
            }
        }

        /// <summary>
        /// Same forwarding as GetNextBadge, but for an int, so a handler can return a number to the
        /// COM object by assigning to a.
        /// </summary>
        public void GetNextBadgeNo(ref int a)
        {
            if (this.m_GetNextBadgeNoDelegate != null)
            {
                this.m_GetNextBadgeNoDelegate(ref a);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create sinks; both handlers start null, so
        /// callbacks are dropped until a delegate is assigned.
        /// </summary>
        internal __EptReading_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_GetNextBadgeDelegate = null;
            this.m_GetNextBadgeNoDelegate = null;
        }
    }

    /// <summary>
    /// Runtime-backed class for the COM component: instances are created and called through COM,
    /// and ComSourceInterfaces names __EptReading as the event source, in the null-separated,
    /// double-terminated form that attribute expects.
    /// </summary>
    [Guid("1D9836B4-8BA6-11D1-893A-000000000000"), TypeLibType((short) 32), ClassInterface((short) 0), ComSourceInterfaces("PelleNia.__EptReading\0\0"), ComImport]
    public class EptReadingClass : _EptReading, EptReading, __EptReading_Event
    {
        /// <summary>
        /// Each extern member has no managed body; the runtime routes the call to the COM object by
        /// its DispId, so that number must not change.
        /// </summary>
        [DispId(0x6003001a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern short StartComm();
        [DispId(0x6003001c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StopComm();
        /// <summary>
        /// In and Out make the int travel both ways, so the COM object may replace the caller's
        /// iMessageNumber when the call returns.
        /// </summary>
        [DispId(0x6003003c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Spool([In, Out] ref int iMessageNumber);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003d)]
        public virtual extern void GetMessage([In, Out] ref int iMessageNumber);
        /// <summary>
        /// The return value comes back as a COM VARIANT and is unwrapped into whatever managed type
        /// it holds, so callers must check its type before casting.
        /// </summary>
        [DispId(0x6003005c), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ClearMem();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003005d)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object SetClock();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003007e)]
        public virtual extern void GetStatusFromMTR();
        [DispId(0x6003007f), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MTRNewSession();
        /// <summary>
        /// Adding a handler to these events hooks it to the matching callback of the __EptReading
        /// source interface.
        /// </summary>
        public virtual extern event __EptReading_GetNextBadgeEventHandler GetNextBadge;
        public virtual extern event __EptReading_GetNextBadgeNoEventHandler GetNextBadgeNo;
    }

    /// <summary>
    /// Dispatch interface whose member order is part of its binary layout: with no InterfaceType
    /// given it is dual, so moving a member would shift the slots that early-bound calls use.
    /// </summary>
    [Guid("1D9836B3-8BA6-11D1-893A-000000000000"), TypeLibType((short) 16), ComImport]
    public interface EptReading___v0
    {
        /// <summary>
        /// Getter and setter share one DispId; COM tells them apart by the kind of invoke, not by
        /// the number.
        /// </summary>
        [DispId(0x68030013)]
        short Unit { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030013)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030013)] [param: In] set; }
        [DispId(0x68030012)]
        short modus { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030012)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030012)] [param: In] set; }
        [DispId(0x68030011)]
        string LogFile { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030011)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030011)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// DateTime crosses COM as an automation date, so values outside the range that format can
        /// hold cannot be sent.
        /// </summary>
        [DispId(0x68030010)]
        DateTime RTR2Start { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030010)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030010)] [param: In] set; }
        [DispId(0x6003001a), MethodImpl(MethodImplOptions.InternalCall)]
        short StartComm();
        [DispId(0x6003001c), MethodImpl(MethodImplOptions.InternalCall)]
        void StopComm();
        [DispId(0x6803000f)]
        short ComPrt { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000f)] [param: In] set; }
        /// <summary>
        /// Unlike the other properties, its accessors carry an extra TypeLibFunc flag; the value is
        /// still read and written like any other short property.
        /// </summary>
        [DispId(0x6803001d)]
        short iComStarted { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x400), DispId(0x6803001d)] get; [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x400), DispId(0x6803001d)] [param: In] set; }
        [DispId(0x6003003c), MethodImpl(MethodImplOptions.InternalCall)]
        void Spool([In, Out] ref int iMessageNumber);
        /// <summary>
        /// Holds an int, where most other status properties here hold a short; callers should not
        /// narrow it.
        /// </summary>
        [DispId(0x6803001f)]
        int iSpool { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001f)] [param: In] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003d)]
        void GetMessage([In, Out] ref int iMessageNumber);
        [DispId(0x6803001e)]
        int iGetMessage { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001e)] [param: In] set; }
        [DispId(0x6803003f)]
        short iSetClock { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003f)] [param: In] set; }
        [DispId(0x6803003e)]
        short iClearMem { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003e)] [param: In] set; }
        [DispId(0x6003005c), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ClearMem();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003005d)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetClock();
        [DispId(0x6803005f)]
        short iGetStatus { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005f)] [param: In] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003007e)]
        void GetStatusFromMTR();
        [DispId(0x6803005e)]
        short iNewSession { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005e)] [param: In] set; }
        [DispId(0x6003007f), MethodImpl(MethodImplOptions.InternalCall)]
        void MTRNewSession();
    }

    /// <summary>
    /// Same members and DispIds as EptReading___v0 under a different GUID, so late-bound calls by
    /// DispId behave alike on either one, while early binding depends on which GUID the COM object
    /// answers to.
    /// </summary>
    [Guid("00AE0AB1-4F30-11D2-88B9-000000000000"), TypeLibType((short) 16), ComImport]
    public interface EptReading___v1
    {
        [DispId(0x68030013)]
        short Unit { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030013)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030013)] [param: In] set; }
        [DispId(0x68030012)]
        short modus { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030012)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030012)] [param: In] set; }
        [DispId(0x68030011)]
        string LogFile { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030011)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030011)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x68030010)]
        DateTime RTR2Start { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030010)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030010)] [param: In] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001a)]
        short StartComm();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001c)]
        void StopComm();
        [DispId(0x6803000f)]
        short ComPrt { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000f)] [param: In] set; }
        [DispId(0x6803001d)]
        short iComStarted { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x400), DispId(0x6803001d)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001d), TypeLibFunc((short) 0x400)] [param: In] set; }
        /// <summary>
        /// Same [In, Out] ref contract as in EptReading___v0: the COM object may rewrite
        /// iMessageNumber before the call returns.
        /// </summary>
        [DispId(0x6003003c), MethodImpl(MethodImplOptions.InternalCall)]
        void Spool([In, Out] ref int iMessageNumber);
        [DispId(0x6803001f)]
        int iSpool { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001f)] [param: In] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003d)]
        void GetMessage([In, Out] ref int iMessageNumber);
        [DispId(0x6803001e)]
        int iGetMessage { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001e)] [param: In] set; }
        [DispId(0x6803003f)]
        short iSetClock { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003f)] [param: In] set; }
        [DispId(0x6803003e)]
        short iClearMem { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003e)] [param: In] set; }
        /// <summary>
        /// Returns a VARIANT unwrapped to object, as in EptReadingClass.ClearMem.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003005c)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ClearMem();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003005d)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SetClock();
        [DispId(0x6803005f)]
        short iGetStatus { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005f)] [param: In] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003007e)]
        void GetStatusFromMTR();
        [DispId(0x6803005e)]
        short iNewSession { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005e)] [param: In] set; }
        /// <summary>
        /// Last slot of this interface; new members can only be added below it without moving
        /// existing slots.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003007f)]
        void MTRNewSession();
    }
}
