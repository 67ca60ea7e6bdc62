using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Dispatch copies of the chart parts, as in Application.cs: calls go by DispId, so only the
    /// members that the add-in calls are declared, in the order of the type library.
    /// </summary>
    [Guid("92D41A5F-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ChartBorder
    {
        [DispId(99)]
        object Color { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(99)] get; }
        [DispId(119)]
        object LineStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(119)] get; }
        [DispId(120)]
        object Weight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(120)] get; }
    }

    [Guid("92D41A60-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ChartColorFormat
    {
        [DispId(1055)]
        int RGB { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1055)] get; }
    }

    [Guid("92D41A61-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ChartFillFormat
    {
        [DispId(1638)]
        ChartColorFormat BackColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1638)] get; }
        [DispId(1639)]
        ChartColorFormat ForeColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1639)] get; }
        [DispId(1640)]
        MsoGradientColorType GradientColorType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1640)] get; }
        [DispId(1642)]
        MsoGradientStyle GradientStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1642)] get; }
        [DispId(1643)]
        int GradientVariant { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1643)] get; }
        [DispId(95)]
        MsoPatternType Pattern { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(95)] get; }
        [DispId(1644)]
        MsoPresetGradientType PresetGradientType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1644)] get; }
        [DispId(1645)]
        MsoPresetTexture PresetTexture { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1645)] get; }
        [DispId(1647)]
        MsoTextureType TextureType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1647)] get; }
        [DispId(108)]
        MsoFillType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(108)] get; }
        [DispId(558)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(558)] get; }
    }

    [Guid("92D41A62-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ChartFormat
    {
        [DispId(1663)]
        FillFormat Fill { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1663)] get; }
        [DispId(1680)]
        GlowFormat Glow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1680)] get; }
        [DispId(817)]
        LineFormat Line { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(817)] get; }
        [DispId(103)]
        ShadowFormat Shadow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(103)] get; }
        [DispId(1681)]
        SoftEdgeFormat SoftEdge { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1681)] get; }
        [DispId(1682)]
        TextFrame2 TextFrame2 { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1682)] get; }
        [DispId(1683)]
        ThreeDFormat ThreeD { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1683)] get; }
        [DispId(1685)]
        MsoAutoShapeType AutoShapeType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1685)] get; }
    }

    [Guid("92D41A6C-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface DropLines
    {
        [DispId(110)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(110)] get; }
        [DispId(128)]
        ChartBorder Border { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(128)] get; }
        [DispId(1866)]
        ChartFormat Format { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1866)] get; }
    }

    [Guid("92D41A6D-F07E-4CA4-AF6F-BEF486AA4E6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface HiLoLines
    {
        [DispId(110)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(110)] get; }
        [DispId(128)]
        ChartBorder Border { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(128)] get; }
        [DispId(1866)]
        ChartFormat Format { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(1866)] get; }
    }
}
