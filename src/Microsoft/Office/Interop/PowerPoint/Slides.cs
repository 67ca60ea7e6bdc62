/*
 * Declares dispatch interfaces through which the runtime calls PowerPoint's slide, master, layout,
 * page setup, tag and transition objects. Each member is bound to its DispId, and the runtime
 * turns each call into an IDispatch invoke on the live PowerPoint object. A Slides collection
 * hands out Slide objects by position or by SlideID, and adds new ones from a CustomLayout. A
 * slide reaches its Master, whose CustomLayouts collection yields further layouts and creates new
 * ones. No state is held here, so every property read asks PowerPoint at the moment of the call.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Dispatch copies, as in Application.cs: calls go by DispId, so only the members that the add-in
    /// calls are declared, in the order of the type library.
    /// </summary>
    [Guid("91493469-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Slides : Collection
    {
        /// <summary>
        /// DispId -4 is the standard dispatch id for an enumerator. The custom marshaler wraps the
        /// IEnumVARIANT that PowerPoint returns as an IEnumerator, so foreach works. Each element
        /// comes back as an object that the caller casts to Slide.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
        /// <summary>
        /// DispId 11 serves as Count on Slides, SlideRange, CustomLayouts, Tags and
        /// SlideShowWindows alike. The value is fetched from PowerPoint on every read, so it
        /// follows slides as they are added or deleted.
        /// </summary>
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        /// <summary>
        /// DispId 0 makes this the default member. Index travels as a VARIANT, so whatever boxed
        /// value the caller passes reaches PowerPoint unchanged and PowerPoint decides how to read
        /// it. PowerPoint collections count from 1, so slides[1] is the first slide and
        /// slides[Count] the last.
        /// </summary>
        [DispId(0)]
        Slide this[[In][MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
        /// <summary>
        /// Looks up a slide by the value that _Slide.SlideID returns, not by position. Unlike
        /// SlideIndex, that id stays with the slide when slides are moved, so it is the handle to
        /// keep across edits.
        /// </summary>
        [DispId(2003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Slide FindBySlideID([In] int SlideID);
        /// <summary>
        /// Inserts a slide at position Index, built on pCustomLayout, and returns it. Slides at and
        /// after that position shift up by one, so SlideIndex values read before the call no longer
        /// match, while SlideID values stay valid.
        /// </summary>
        [DispId(2008)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Slide AddSlide([In] int Index, [In][MarshalAs(UnmanagedType.Interface)] CustomLayout pCustomLayout);
    }

    /// <summary>
    /// _Slide carries the members, and Slide below reuses its GUID without adding any. DispIds
    /// count only within their own interface: 2003 is Shapes here but FindBySlideID on Slides and
    /// Add on CustomLayouts.
    /// </summary>
    [Guid("9149346A-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _Slide
    {
        /// <summary>
        /// Parent comes back as a VARIANT-typed object, so the caller must cast it to the interface
        /// it expects, and a mismatched cast fails at that point.
        /// </summary>
        [DispId(2002)]
        object Parent { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(2002)] get; }
        [DispId(2003)]
        Shapes Shapes { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2005)]
        SlideShowTransition SlideShowTransition { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2005)] get; }
        /// <summary>
        /// Background is DispId 2007 here, but 2006 on _Master and 2005 on CustomLayout. Moving a
        /// member between these interfaces therefore means changing its DispId as well.
        /// </summary>
        [DispId(2007)]
        ShapeRange Background { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2007)] get; }
        /// <summary>
        /// SlideID is the stable id that Slides.FindBySlideID takes. SlideIndex (2018) is the
        /// 1-based position, which shifts when slides before it are added, removed or moved.
        /// </summary>
        [DispId(2009)]
        int SlideID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; }
        [DispId(2011)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Select();
        /// <summary>
        /// Layout reads and writes the predefined layout kind as a PpSlideLayout value.
        /// CustomLayout (2034) exchanges the layout object itself, the same type that
        /// Slides.AddSlide takes.
        /// </summary>
        [DispId(2014)]
        PpSlideLayout Layout { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2014)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2014)] [param: In] set; }
        [DispId(2016)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Delete();
        /// <summary>
        /// Tags gives the slide's name-value store described by the Tags interface below; tag
        /// values are saved with the presentation.
        /// </summary>
        [DispId(2017)]
        Tags Tags { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2017)] get; }
        [DispId(2018)]
        int SlideIndex { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2018)] get; }
        /// <summary>
        /// DisplayMasterShapes and FollowMasterBackground are MsoTriState, not bool, so they are
        /// written with msoTrue or msoFalse from Microsoft.Office.Core and compared with those
        /// values when read.
        /// </summary>
        [DispId(2020)]
        MsoTriState DisplayMasterShapes { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2020)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2020)] [param: In] set; }
        [DispId(2021)]
        MsoTriState FollowMasterBackground { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2021)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2021)] [param: In] set; }
        [DispId(2023)]
        Master Master { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2023)] get; }
        /// <summary>
        /// Writes the slide to FileName through the graphics filter named by FilterName. ScaleWidth
        /// and ScaleHeight default to 0, and that 0 is what PowerPoint receives when a caller
        /// leaves them out.
        /// </summary>
        [DispId(2025)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Export([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In][MarshalAs(UnmanagedType.BStr)] string FilterName, [In] int ScaleWidth = 0, [In] int ScaleHeight = 0);
        [DispId(2034)]
        CustomLayout CustomLayout { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2034)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2034)] [param: In] set; }
    }

    /// <summary>
    /// Slide shares the GUID of _Slide and declares nothing, so a slide object cast to Slide is
    /// called through the DispIds listed on _Slide.
    /// </summary>
    [Guid("9149346A-5A91-11CF-8700-00AA0060263B")]
    [ComImport]
    public interface Slide : _Slide
    {
    }

    /// <summary>
    /// SlideRange is what a window Selection returns for selected slides. Count is the number of
    /// slides in it. SlideIndex reuses the _Slide id 2018 and gives a position in the presentation,
    /// not within the range.
    /// </summary>
    [Guid("9149346B-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface SlideRange : Collection
    {
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        [DispId(2018)]
        int SlideIndex { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2018)] get; }
    }

    /// <summary>
    /// _Master provides a master's Shapes, Background and CustomLayouts. Master below pairs with it
    /// the way Slide pairs with _Slide, and _Slide.Master returns one.
    /// </summary>
    [Guid("9149346C-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _Master
    {
        [DispId(2003)]
        Shapes Shapes { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2006)]
        ShapeRange Background { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2006)] get; }
        [DispId(2017)]
        CustomLayouts CustomLayouts { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2017)] get; }
    }

    [Guid("9149346C-5A91-11CF-8700-00AA0060263B")]
    [ComImport]
    public interface Master : _Master
    {
    }

    /// <summary>
    /// Enumerates with the same -4 marshaler as Slides, so foreach yields objects to cast to
    /// CustomLayout. The indexer takes a VARIANT index, as the one on Slides does.
    /// </summary>
    [Guid("914934F2-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface CustomLayouts : Collection
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        [DispId(0)]
        CustomLayout this[[In][MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
        /// <summary>
        /// Inserts a new custom layout at position Index in the master's list and returns it. The
        /// result can be handed straight to Slides.AddSlide.
        /// </summary>
        [DispId(2003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CustomLayout Add([In] int Index);
    }

    [Guid("914934F3-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface CustomLayout
    {
        [DispId(2003)]
        Shapes Shapes { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2005)]
        ShapeRange Background { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2005)] get; }
        /// <summary>
        /// Name is read and written as a BSTR. Assigning it renames the layout inside PowerPoint.
        /// </summary>
        [DispId(2006)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2006)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2007)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Delete();
        /// <summary>
        /// Height and Width are read-only floats in points, the same unit as PageSetup.SlideHeight
        /// and SlideWidth.
        /// </summary>
        [DispId(2008)]
        float Height { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] get; }
        [DispId(2009)]
        float Width { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; }
        [DispId(2022)]
        MsoTriState DisplayMasterShapes { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2022)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2022)] [param: In] set; }
        [DispId(2023)]
        MsoTriState FollowMasterBackground { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2023)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2023)] [param: In] set; }
    }

    /// <summary>
    /// PageSetup sizes are floats in points, at 72 per inch, so a 10-inch-wide slide reads as 720.
    /// Writing SlideWidth or SlideHeight resizes the slides of the whole presentation, not one
    /// slide.
    /// </summary>
    [Guid("91493466-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface PageSetup
    {
        [DispId(2004)]
        float SlideHeight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2004)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2004)] [param: In] set; }
        [DispId(2005)]
        float SlideWidth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2005)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2005)] [param: In] set; }
        /// <summary>
        /// SlideSize picks a preset through PpSlideSizeType. SlideOrientation (2008) is an
        /// MsoOrientation from Microsoft.Office.Core, not a PowerPoint enum.
        /// </summary>
        [DispId(2006)]
        PpSlideSizeType SlideSize { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] [param: In] set; }
        [DispId(2008)]
        MsoOrientation SlideOrientation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] [param: In] set; }
    }

    /// <summary>
    /// Tags is a string-to-string store. The default indexer (DispId 0) reads a value by name, Add
    /// writes one and Delete removes one.
    /// </summary>
    [Guid("914934B9-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Tags : Collection
    {
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        [DispId(0)]
        string this[[In][MarshalAs(UnmanagedType.BStr)] string Name] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; }
        /// <summary>
        /// Name and Value both travel as BSTRs, and a null C# string is marshaled as a null BSTR.
        /// </summary>
        [DispId(2003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Add([In][MarshalAs(UnmanagedType.BStr)] string Name, [In][MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(2004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Delete([In][MarshalAs(UnmanagedType.BStr)] string Name);
    }

    /// <summary>
    /// Holds how a slide enters during a show. EntryEffect picks the effect and Duration is its
    /// length in seconds as a float. Hidden is an MsoTriState; set to msoTrue, it keeps the slide
    /// out of the show.
    /// </summary>
    [Guid("91493471-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface SlideShowTransition
    {
        [DispId(2006)]
        PpEntryEffect EntryEffect { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] [param: In] set; }
        [DispId(2007)]
        MsoTriState Hidden { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2007)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2007)] [param: In] set; }
        [DispId(2011)]
        float Duration { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2011)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2011)] [param: In] set; }
    }
}
