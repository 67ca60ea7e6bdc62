using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Dispatch copies: calls go by DispId, so only the members that the add-in calls are declared, in
    /// the order of the type library.
    /// </summary>
    [Guid("000C0353-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface LanguageSettings : _IMsoDispObj
    {
        [IndexerName("LanguageID")]
        [DispId(1)]
        int this[[In] MsoAppLanguageID Id] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1)] get; }
    }

    [Guid("000C03BD-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface GlowFormat : _IMsoDispObj
    {
        [DispId(2)]
        float Radius { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
        [DispId(4)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(4)] get; }
    }

    [Guid("000C03BE-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ReflectionFormat : _IMsoDispObj
    {
        [DispId(1)]
        MsoReflectionType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1)] get; }
        [DispId(2)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
        [DispId(4)]
        float Offset { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(4)] get; }
    }
}
