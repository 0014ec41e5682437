// Source (event) interface of the reader library and its two event delegates, written from the sink helper and the AxZalriVia multicaster that implement them.
namespace ZalriVia {
    using System.Runtime.InteropServices;


    /// <summary>
    /// Events the reader raises: ReceiveComplete with the received text, Error with number and
    /// description. All arguments go by ref, so a handler's changes flow back to the caller.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface __ZalriVia {
        
        /// <summary>ReceiveComplete</summary>
        void ReceiveComplete([In, Out, MarshalAs(UnmanagedType.BStr)] ref string command);
        
        /// <summary>Error</summary>
        void Error([In, Out, MarshalAs(UnmanagedType.BStr)] ref string no, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string description);
    }

    /// <summary>Delegate for __ZalriVia.ReceiveComplete.</summary>
    [ComVisible(false)]
    public delegate void __ZalriVia_ReceiveCompleteEventHandler([In, Out, MarshalAs(UnmanagedType.BStr)] ref string command);

    /// <summary>Delegate for __ZalriVia.Error.</summary>
    [ComVisible(false)]
    public delegate void __ZalriVia_ErrorEventHandler([In, Out, MarshalAs(UnmanagedType.BStr)] ref string no, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string description);
}
