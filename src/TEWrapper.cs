/*
 * Declares COM interop types for a native text-formatting component: a creatable class with
 * formatting and link calls, and one event that asks for a toolbar update. Method calls go to the
 * native object by DispId through the dual interface ILMTE. The CoClass attribute on CLMTE lets
 * managed code write new CLMTE() and get a CLMTEClass. Events travel the other way: the native
 * side calls the _ILMTeEvents dispinterface, and the sink helper forwards each call to a managed
 * delegate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TEWrapper
{
    /// <summary>
    /// Receives the native event callback and passes it to the managed delegate; m_dwCookie starts
    /// at 0 until a connection value is stored in it.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _ILMTeEvents_SinkHelper : _ILMTeEvents
    {
        public _ILMTeEvents_EventUpdateTextToolBarEventHandler m_EventUpdateTextToolBarDelegate;
        public int m_dwCookie;
        public void EventUpdateTextToolBar()
        {
            // With no handler attached, the callback is ignored instead of throwing a
            // NullReferenceException.
            if (m_EventUpdateTextToolBarDelegate != null)
            {
                m_EventUpdateTextToolBarDelegate();
            }
        }

        internal _ILMTeEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_EventUpdateTextToolBarDelegate = null;
        }
    }

    /// <summary>
    /// The ComSourceInterfaces string is a null-separated list of source interface names ending in
    /// a double null, and here it names only _ILMTeEvents.
    /// </summary>
    [ComImport, Guid("259B3B66-C363-4185-BD21-CFE5D44D1C69"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("TEWrapper._ILMTeEvents\0\0")]
    public class CLMTEClass : ILMTE, CLMTE, _ILMTeEvents_Event
    {
        /// <summary>
        /// InternalCall externs have no managed body: the runtime forwards each call to the COM
        /// object, so DispIds must match the native type library.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Init([In, MarshalAs(UnmanagedType.Struct)] ref object pvar, [In, MarshalAs(UnmanagedType.BStr)] string bstrfontname);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Close();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ToggleBold();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void ToggleItalic();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ToggleUnderline();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern void SetLink([In, MarshalAs(UnmanagedType.BStr)] string bstrLink);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern string GetLink();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern bool IsTextSelect();
        /// <summary>
        /// Returns all three style flags in one call rather than three separate queries.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetStyleState(out bool pBold, out bool pItalic, out bool pUnderline);
        /// <summary>
        /// The runtime supplies add and remove for this extern event through the provider named on
        /// _ILMTeEvents_Event.
        /// </summary>
        public virtual extern event _ILMTeEvents_EventUpdateTextToolBarEventHandler EventUpdateTextToolBar;
    }

    /// <summary>
    /// FDual allows both vtable and IDispatch calls; the same Guid is reused by CLMTE.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("0A6F9E4F-B233-4AB8-95FE-1A28D8EB6142"), ComImport]
    public interface ILMTE
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void Init([In, MarshalAs(UnmanagedType.Struct)] ref object pvar, [In, MarshalAs(UnmanagedType.BStr)] string bstrfontname);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void Close();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void ToggleBold();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void ToggleItalic();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void ToggleUnderline();
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        void SetLink([In, MarshalAs(UnmanagedType.BStr)] string bstrLink);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLink();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        bool IsTextSelect();
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        void GetStyleState(out bool pBold, out bool pItalic, out bool pUnderline);
    }

    [ComImport, Guid("0A6F9E4F-B233-4AB8-95FE-1A28D8EB6142"), CoClass(typeof(CLMTEClass))]
    public interface CLMTE : ILMTE, _ILMTeEvents_Event
    {
    }

    /// <summary>
    /// InterfaceIsIDispatch makes this a dispinterface, so the native side raises the event through
    /// IDispatch by DispId 1.
    /// </summary>
    [Guid("58062186-0A06-4E81-8E1E-A7C19A1FE030"), TypeLibType(TypeLibTypeFlags.FDispatchable), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ILMTeEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void EventUpdateTextToolBar();
    }

    /// <summary>
    /// Maps the managed event onto the COM source interface and the provider type that connects
    /// handlers; ComVisible(false) keeps it out of COM exports.
    /// </summary>
    [ComEventInterface(typeof(_ILMTeEvents), typeof(_ILMTeEvents_EventProvider)), ComVisible(false)]
    public interface _ILMTeEvents_Event
    {
        event _ILMTeEvents_EventUpdateTextToolBarEventHandler EventUpdateTextToolBar;
    }

    /// <summary>
    /// Takes no arguments, so handlers learn only that an update was requested.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ILMTeEvents_EventUpdateTextToolBarEventHandler();
}
