using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// The dispatch base of the Office objects; it declares no member of its own here.
    /// </summary>
    [Guid("000C0300-0000-0000-C000-000000000046")]
    [ComImport]
    public interface _IMsoDispObj
    {
    }

    /// <summary>
    /// The ribbon that Office hands to the add-in; Invalidate asks it to read every callback again.
    /// </summary>
    [Guid("000C03A7-0000-0000-C000-000000000046")]
    [ComImport]
    public interface IRibbonUI
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Invalidate();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InvalidateControl([In][MarshalAs(UnmanagedType.BStr)] string ControlID);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InvalidateControlMso([In][MarshalAs(UnmanagedType.BStr)] string ControlID);

        /// <summary>
        /// Brings the tab with this id to the front of the ribbon.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ActivateTab([In][MarshalAs(UnmanagedType.BStr)] string ControlID);
    }

    public enum MsoEncoding
    {
        msoEncodingUTF8 = 65001
    }

    public enum MsoCTPDockPosition
    {
        msoCTPDockPositionLeft = 0,
        msoCTPDockPositionTop = 1,
        msoCTPDockPositionRight = 2,
        msoCTPDockPositionBottom = 3,
        msoCTPDockPositionFloating = 4
    }

    public enum RibbonControlSize
    {
        RibbonControlSizeRegular = 0,
        RibbonControlSizeLarge = 1
    }
}
