/*
 * Describes PowerPoint's chart formatting objects as late-bound COM interfaces, so .NET code can
 * read a chart element's border, fill and color settings and the drop lines and high-low lines it
 * carries. Every member here is a read-only getter called through IDispatch by its DispId. The
 * Guid is used when the runtime casts a returned object to one of these types. Control runs from
 * DropLines or HiLoLines either to ChartBorder, whose values come back as VARIANTs, or to
 * ChartFormat, which hands off to the shape formatting interfaces such as FillFormat and
 * LineFormat.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Dispatch copies of the chart parts, as in Application.cs: calls go by DispId, so only the
    /// members that the add-in calls are declared, in the order of the type library.
    /// </summary>
    [Guid("92D41A56-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ChartBorder
    {
        /// <summary>
        /// Declared as object because the getter returns a VARIANT (UnmanagedType.Struct), and the
        /// boxed value has whatever type PowerPoint puts in it. Callers test or convert it before
        /// use, and the same holds for LineStyle and Weight below.
        /// </summary>
        [DispId(2001)]
        object Color { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(2001)] get; }
        [DispId(2003)]
        object LineStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(2003)] get; }
        [DispId(2004)]
        object Weight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(2004)] get; }
    }

    [Guid("92D41A59-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ChartColorFormat
    {
        /// <summary>
        /// Read-only and reached through DispId 2002, unlike ColorFormat.RGB in Shapes.cs, which is
        /// the settable default member at DispId 0, so the two color interfaces cannot stand in for
        /// each other.
        /// </summary>
        [DispId(2002)]
        int RGB { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2002)] get; }
    }

    [Guid("92D41A5B-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ChartFillFormat
    {
        /// <summary>
        /// ChartFillFormat repeats the member names of FillFormat in Shapes.cs but with DispIds
        /// from 2003 upward instead of 100 upward, so a call moved between the two must take its id
        /// along; BackColor and ForeColor return ChartColorFormat, not ColorFormat.
        /// </summary>
        [DispId(2003)]
        ChartColorFormat BackColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2004)]
        ChartColorFormat ForeColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
        [DispId(2009)]
        MsoGradientColorType GradientColorType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; }
        [DispId(2010)]
        MsoGradientStyle GradientStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2010)] get; }
        [DispId(2011)]
        int GradientVariant { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2011)] get; }
        [DispId(2012)]
        MsoPatternType Pattern { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2012)] get; }
        [DispId(2015)]
        MsoPresetGradientType PresetGradientType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2015)] get; }
        [DispId(2016)]
        MsoPresetTexture PresetTexture { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2016)] get; }
        [DispId(2018)]
        MsoTextureType TextureType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2018)] get; }
        [DispId(2020)]
        MsoFillType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2020)] get; }
        /// <summary>
        /// MsoTriState rather than bool: test for msoTrue instead of treating any nonzero value as
        /// visible.
        /// </summary>
        [DispId(2022)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2022)] get; }
    }

    [Guid("92D41A5C-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ChartFormat
    {
        /// <summary>
        /// Fill, Line, Shadow and TextFrame2 return the interfaces declared in Shapes.cs, so a
        /// chart element's format is read through the same types as a shape's. The runtime casts
        /// each returned IDispatch to that type by QueryInterface on its Guid.
        /// </summary>
        [DispId(2001)]
        FillFormat Fill { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2001)] get; }
        [DispId(2002)]
        GlowFormat Glow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2002)] get; }
        [DispId(2003)]
        LineFormat Line { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2006)]
        ShadowFormat Shadow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2006)] get; }
        [DispId(2007)]
        SoftEdgeFormat SoftEdge { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2007)] get; }
        [DispId(2008)]
        TextFrame2 TextFrame2 { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2008)] get; }
        [DispId(2009)]
        ThreeDFormat ThreeD { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2009)] get; }
        /// <summary>
        /// DispId 1685 lies outside the 2001 to 2009 run of the other members; dispatch goes by the
        /// id, not by where the member is declared.
        /// </summary>
        [DispId(1685)]
        MsoAutoShapeType AutoShapeType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1685)] get; }
    }

    [Guid("92D41A66-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface DropLines
    {
        /// <summary>
        /// Name is DispId 2001 here but 2002 in HiLoLines, while Border and Format use 2003 and
        /// 2004 in both, so these look-alike declarations are not interchangeable.
        /// </summary>
        [DispId(2001)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2001)] get; }
        /// <summary>
        /// Border gives the VARIANT-typed ChartBorder view of the line and Format the typed
        /// ChartFormat view; both are read from the same object.
        /// </summary>
        [DispId(2003)]
        ChartBorder Border { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2004)]
        ChartFormat Format { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
    }

    [Guid("92D41A6B-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface HiLoLines
    {
        /// <summary>
        /// Name is marshaled as a BSTR and arrives as a .NET string; the other two getters return
        /// wrapped interface pointers.
        /// </summary>
        [DispId(2002)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2002)] get; }
        [DispId(2003)]
        ChartBorder Border { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2004)]
        ChartFormat Format { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
    }
}
