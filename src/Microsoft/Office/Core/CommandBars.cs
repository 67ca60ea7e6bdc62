/*
 * Declares COM interop interfaces for a collection of COM add-ins and for a single add-in, bound
 * by GUID and dispatch id. Members marked InternalCall with MethodCodeType.Runtime have their
 * calls supplied by the runtime, which forwards them to the underlying COM object.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The GUID and DispIds must match the COM type library exactly.
    /// </summary>
    [Guid("000C0339-0000-0000-C000-000000000046")]
    [DefaultMember("Item")]
    [ComImport]
    public interface COMAddIns : _IMsoDispObj, IEnumerable
    {
        /// <summary>
        /// Index is passed by reference as a VARIANT, so the key goes in as a boxed object
        /// variable.
        /// </summary>
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        COMAddIn Item([In][MarshalAs(UnmanagedType.Struct)] ref object Index);

        /// <summary>
        /// Read-only count of the add-ins in the collection.
        /// </summary>
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1)] get; }
    }
    [Guid("000C033A-0000-0000-C000-000000000046")]
    [DefaultMember("Description")]
    [ComImport]
    public interface COMAddIn : _IMsoDispObj
    {
        /// <summary>
        /// DispId 0 is the default member, matching DefaultMember("Description") on the interface.
        /// </summary>
        [DispId(0)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(0)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(3)]
        string ProgId { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(3)] get; }
        /// <summary>
        /// Both the getter and the setter go through the same DispId 6.
        /// </summary>
        [DispId(6)]
        bool Connect { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(6)] [param: In] set; }
    }
}
