/*
 * Declares PowerPoint's slide shape object model as late-bound COM interfaces: the Shapes
 * collection adds, pastes and indexes shapes, each Shape exposes geometry, formatting, text and
 * table, and ShapeRange and GroupShapes act on several shapes. Text runs from Shape.TextFrame to
 * TextRange and on to Font, ParagraphFormat and BulletFormat; tables run from Shape.Table through
 * Rows, Columns and Cell back to a Shape. Every interface is IDispatch-only, so each call reaches
 * PowerPoint by DispId, and a returned object becomes one of these types through QueryInterface on
 * its Guid. The enumerators wrap IEnumVARIANT so foreach works.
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
    [Guid("91493475-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Shapes : Collection
    {
        /// <summary>
        /// Count is DispId 2 here and in GroupShapes but 9 in ShapeRange and 11 in TextRange, so
        /// ids must come from the type library, not from a neighbouring interface.
        /// </summary>
        [DispId(2)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
        /// <summary>
        /// The default member (DispId 0), exposed as the C# indexer. Index travels as a VARIANT, so
        /// an int position or a string shape name reaches PowerPoint as given, and a bad index
        /// surfaces as an exception from the COM call.
        /// </summary>
        [DispId(0)]
        Shape this[[In][MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
        /// <summary>
        /// DispId -4 is the standard new-enum id; the custom marshaler turns PowerPoint's
        /// IEnumVARIANT into an IEnumerator so foreach can walk the shapes. Each item arrives as
        /// object and is cast to the loop variable's declared type.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
        /// <summary>
        /// FileName goes as a BSTR, and LinkToFile and SaveWithDocument are MsoTriState, not bool.
        /// Width and Height default to -1 when omitted, and that value is sent to PowerPoint
        /// unchanged.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Shape AddPicture([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] MsoTriState LinkToFile, [In] MsoTriState SaveWithDocument, [In] float Left, [In] float Top, [In] float Width = -1, [In] float Height = -1);
        /// <summary>
        /// Unlike AddPicture, all four geometry arguments are required; the returned Shape is the
        /// new shape, ready for Fill, Line and TextFrame calls.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Shape AddShape([In] MsoAutoShapeType Type, [In] float Left, [In] float Top, [In] float Width, [In] float Height);
        /// <summary>
        /// Orientation is an MsoTextOrientation from the Office core library; like AddShape, it
        /// returns the created Shape.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Shape AddTextbox([In] MsoTextOrientation Orientation, [In] float Left, [In] float Top, [In] float Width, [In] float Height);
        /// <summary>
        /// Index is [Optional] with no C# default: when a caller leaves it out, C# passes
        /// Type.Missing, which the marshaler sends as an omitted-argument VARIANT. Any value given
        /// goes through as a VARIANT unchanged.
        /// </summary>
        [DispId(2003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ShapeRange Range([In][Optional][MarshalAs(UnmanagedType.Struct)] object Index);
        /// <summary>
        /// HasTitle is tri-state; check it for msoTrue before reading Title.
        /// </summary>
        [DispId(2004)]
        MsoTriState HasTitle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2004)] get; }
        [DispId(2006)]
        Shape Title { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2006)] get; }
        /// <summary>
        /// The Placeholders collection declares only its enumerator, so placeholders are reached
        /// with foreach.
        /// </summary>
        [DispId(2007)]
        Placeholders Placeholders { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2007)] get; }
        /// <summary>
        /// Returns a ShapeRange rather than a Shape, so one paste can yield several shapes. Pairs
        /// with Shape.Copy, which fills the clipboard this reads.
        /// </summary>
        [DispId(2012)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ShapeRange Paste();
        /// <summary>
        /// NumRows and NumColumns are required; the four geometry values default to -1 and are
        /// passed through as given. The returned Shape's Table property gives the grid.
        /// </summary>
        [DispId(2013)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Shape AddTable([In] int NumRows, [In] int NumColumns, [In] float Left = -1, [In] float Top = -1, [In] float Width = -1, [In] float Height = -1);
        /// <summary>
        /// Every argument has a C# default, so PasteSpecial() alone sends ppPasteDefault with
        /// DisplayAsIcon and Link at msoFalse; passing ppPastePNG selects the PNG data type
        /// instead.
        /// </summary>
        [DispId(2014)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ShapeRange PasteSpecial([In] PpPasteDataType DataType = PpPasteDataType.ppPasteDefault, [In] MsoTriState DisplayAsIcon = MsoTriState.msoFalse, [In][MarshalAs(UnmanagedType.BStr)] string IconFileName = "", [In] int IconIndex = 0, [In][MarshalAs(UnmanagedType.BStr)] string IconLabel = "", [In] MsoTriState Link = MsoTriState.msoFalse);
    }

    [Guid("91493479-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Shape
    {
        /// <summary>
        /// Parent comes back as a VARIANT-typed object, not a concrete interface. Cast it to the
        /// expected container type; the cast does a QueryInterface and throws InvalidCastException
        /// if the object does not support that interface.
        /// </summary>
        [DispId(1)]
        object Parent { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(1)] get; }
        /// <summary>
        /// Removes the shape in PowerPoint; the .NET wrapper still exists, but any later call
        /// through it, or through a ShapeRange that held it, addresses a deleted object.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Delete();
        /// <summary>
        /// Ungroup returns the members as a ShapeRange; GroupItems, by contrast, reads them without
        /// breaking the group.
        /// </summary>
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ShapeRange Ungroup();
        /// <summary>
        /// ZOrderCmd picks the move; the resulting place can be read back from ZOrderPosition.
        /// </summary>
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ZOrder([In] MsoZOrderCmd ZOrderCmd);
        /// <summary>
        /// Settable, so an existing autoshape can be switched to another MsoAutoShapeType without
        /// recreating it; Shapes.AddShape sets the first value.
        /// </summary>
        [DispId(101)]
        MsoAutoShapeType AutoShapeType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(101)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(101)] [param: In] set; }
        /// <summary>
        /// Fill, Line, Shadow, Glow and Reflection each return a format object for this shape; a
        /// property set on it goes straight to PowerPoint, with no separate apply step.
        /// </summary>
        [DispId(107)]
        FillFormat Fill { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(107)] get; }
        /// <summary>
        /// Reads the members of a group shape through GroupShapes without ungrouping it.
        /// </summary>
        [DispId(108)]
        GroupShapes GroupItems { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(108)] get; }
        /// <summary>
        /// Height, Left, Top, Width and Rotation are single-precision floats with setters. Each set
        /// is its own IDispatch call, so moving and resizing a shape costs one round trip per
        /// property.
        /// </summary>
        [DispId(109)]
        float Height { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(109)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(109)] [param: In] set; }
        [DispId(111)]
        float Left { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] [param: In] set; }
        /// <summary>
        /// Line returns a LineFormat on which only Visible and Weight can be set; its other members
        /// are read-only in this declaration.
        /// </summary>
        [DispId(112)]
        LineFormat Line { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(112)] get; }
        /// <summary>
        /// Read and set as MsoTriState; its value affects how later Width or Height sets resize the
        /// shape, so set it before resizing.
        /// </summary>
        [DispId(113)]
        MsoTriState LockAspectRatio { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(113)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(113)] [param: In] set; }
        /// <summary>
        /// Name is a BSTR both ways; the same string can be passed to the Shapes indexer to find
        /// the shape again.
        /// </summary>
        [DispId(115)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(115)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(115)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Nodes gives ShapeNodes, whose SetPosition moves one node chosen by index.
        /// </summary>
        [DispId(116)]
        ShapeNodes Nodes { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(116)] get; }
        [DispId(117)]
        float Rotation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(117)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(117)] [param: In] set; }
        /// <summary>
        /// ShadowFormat lets OffsetX, OffsetY, Transparency and Type be set; its other members are
        /// read-only here.
        /// </summary>
        [DispId(119)]
        ShadowFormat Shadow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(119)] get; }
        /// <summary>
        /// TextFrame is the writable text interface with settable margins, anchors and PpAutoSize;
        /// TextFrame2 below gives a read-only view under other DispIds.
        /// </summary>
        [DispId(121)]
        TextFrame TextFrame { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(121)] get; }
        [DispId(123)]
        float Top { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(123)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(123)] [param: In] set; }
        /// <summary>
        /// Read-only, unlike AutoShapeType, which can be set.
        /// </summary>
        [DispId(124)]
        MsoShapeType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(124)] get; }
        /// <summary>
        /// Visible is settable; hiding a shape keeps it in the Shapes collection, so Count is
        /// unchanged.
        /// </summary>
        [DispId(127)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(127)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(127)] [param: In] set; }
        [DispId(128)]
        float Width { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(128)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(128)] [param: In] set; }
        /// <summary>
        /// ZOrderPosition is read-only; change it through ZOrder.
        /// </summary>
        [DispId(129)]
        int ZOrderPosition { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(129)] get; }
        /// <summary>
        /// Same DispId 2008 as ShapeRange.Tags.
        /// </summary>
        [DispId(2008)]
        Tags Tags { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2008)] get; }
        /// <summary>
        /// Copy puts the shape on PowerPoint's clipboard for a later Shapes.Paste or PasteSpecial;
        /// it returns nothing, so a failure shows only as an exception from the call.
        /// </summary>
        [DispId(2010)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Copy();
        /// <summary>
        /// HasTextFrame is the tri-state to test before TextFrame is read.
        /// </summary>
        [DispId(2014)]
        MsoTriState HasTextFrame { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2014)] get; }
        /// <summary>
        /// Table returns the grid behind a table shape, such as one created by Shapes.AddTable.
        /// </summary>
        [DispId(2017)]
        Table Table { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2017)] get; }
        /// <summary>
        /// Export writes the shape to PathName in the given PpShapeFormat, for example
        /// ppShapeFormatPNG. When omitted, ScaleWidth and ScaleHeight are 0 and ExportMode is
        /// ppRelativeToSlide, and these values are sent as given.
        /// </summary>
        [DispId(2018)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Export([In][MarshalAs(UnmanagedType.BStr)] string PathName, [In] PpShapeFormat Filter, [In] int ScaleWidth = 0, [In] int ScaleHeight = 0, [In] PpExportMode ExportMode = PpExportMode.ppRelativeToSlide);
        /// <summary>
        /// Id is a read-only int; unlike Name, it cannot be set.
        /// </summary>
        [DispId(139)]
        int Id { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(139)] get; }
        /// <summary>
        /// Glow and Reflection are read-only getters at DispIds 153 and 154; the returned interface
        /// pointer is wrapped and cast to the declared type by the runtime.
        /// </summary>
        [DispId(153)]
        GlowFormat Glow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(153)] get; }
        [DispId(154)]
        ReflectionFormat Reflection { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(154)] get; }
    }

    [Guid("9149347A-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ShapeRange
    {
        /// <summary>
        /// ShapeRange counts with DispId 9, not 2 as in Shapes; its indexer and enumerator match
        /// those of Shapes, so a range is walked the same way.
        /// </summary>
        [DispId(9)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(9)] get; }
        [DispId(0)]
        Shape this[[In][MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
        /// <summary>
        /// Group joins the shapes in the range and returns the result as a single Shape;
        /// Shape.Ungroup goes the other way.
        /// </summary>
        [DispId(2016)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Shape Group();
        /// <summary>
        /// Fill on a range returns one FillFormat for the range as a whole.
        /// </summary>
        [DispId(107)]
        FillFormat Fill { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(107)] get; }
        /// <summary>
        /// Height and Width are read-only on a range while Left and Top are settable, so a range
        /// can be moved as a block but not resized through these members.
        /// </summary>
        [DispId(109)]
        float Height { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(109)] get; }
        [DispId(111)]
        float Left { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] [param: In] set; }
        [DispId(123)]
        float Top { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(123)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(123)] [param: In] set; }
        /// <summary>
        /// Visible is settable on the range, so its shapes are shown or hidden in one call.
        /// </summary>
        [DispId(127)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(127)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(127)] [param: In] set; }
        [DispId(128)]
        float Width { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(128)] get; }
        /// <summary>
        /// Shares DispId 2008 with Shape.Tags.
        /// </summary>
        [DispId(2008)]
        Tags Tags { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2008)] get; }
    }

    [Guid("9149347B-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface GroupShapes
    {
        /// <summary>
        /// GroupShapes has no Collection base but offers the same Count (DispId 2), indexer and
        /// enumerator as Shapes, over the members of one group.
        /// </summary>
        [DispId(2)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
        /// <summary>
        /// Index is a VARIANT as in Shapes, so a position or a member's name can be given.
        /// </summary>
        [DispId(0)]
        Shape this[[In][MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
        /// <summary>
        /// foreach over GroupItems yields the members one by one without ungrouping.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    [Guid("91493476-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Placeholders : Collection
    {
        /// <summary>
        /// With only the enumerator declared, foreach is the way to visit placeholders; each item
        /// arrives as object and is cast to the loop's declared type.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    [Guid("91493486-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ShapeNodes
    {
        /// <summary>
        /// Moves node Index to (X1, Y1); the node is chosen by position and the coordinates are
        /// floats.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetPosition([In] int Index, [In] float X1, [In] float Y1);
    }

    [Guid("91493484-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface TextFrame
    {
        /// <summary>
        /// The margins, Orientation, anchors, AutoSize and WordWrap are all settable here, while
        /// TextFrame2 declares the same names read-only with other DispIds, so writes must go
        /// through TextFrame.
        /// </summary>
        [DispId(100)]
        float MarginBottom { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(100)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(100)] [param: In] set; }
        [DispId(101)]
        float MarginLeft { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(101)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(101)] [param: In] set; }
        [DispId(102)]
        float MarginRight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] [param: In] set; }
        [DispId(103)]
        float MarginTop { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] [param: In] set; }
        [DispId(104)]
        MsoTextOrientation Orientation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] [param: In] set; }
        /// <summary>
        /// HasText is tri-state; test it before reading TextRange.Text when empty frames need other
        /// handling.
        /// </summary>
        [DispId(2003)]
        MsoTriState HasText { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2003)] get; }
        /// <summary>
        /// TextRange is the way into text content and formatting: Font, ParagraphFormat,
        /// Paragraphs, Lines, Find and the clipboard calls all go through it.
        /// </summary>
        [DispId(2004)]
        TextRange TextRange { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
        /// <summary>
        /// HorizontalAnchor is DispId 2006 here but 105 in TextFrame2, and VerticalAnchor is 2007
        /// here but 106 there.
        /// </summary>
        [DispId(2006)]
        MsoHorizontalAnchor HorizontalAnchor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] [param: In] set; }
        [DispId(2007)]
        MsoVerticalAnchor VerticalAnchor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2007)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2007)] [param: In] set; }
        /// <summary>
        /// AutoSize here is a PpAutoSize, which includes the negative ppAutoSizeMixed;
        /// TextFrame2.AutoSize is an MsoAutoSize, so the two values cannot be compared directly.
        /// </summary>
        [DispId(2008)]
        PpAutoSize AutoSize { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] [param: In] set; }
        /// <summary>
        /// WordWrap is DispId 2009 here and 110 in TextFrame2.
        /// </summary>
        [DispId(2009)]
        MsoTriState WordWrap { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] [param: In] set; }
    }

    [Guid("914934F9-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface TextFrame2
    {
        /// <summary>
        /// Every member here has only a getter, so TextFrame2 serves for inspecting text layout,
        /// and setting goes through TextFrame.
        /// </summary>
        [DispId(100)]
        float MarginBottom { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(100)] get; }
        [DispId(101)]
        float MarginLeft { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(101)] get; }
        [DispId(102)]
        float MarginRight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] get; }
        [DispId(103)]
        float MarginTop { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] get; }
        [DispId(104)]
        MsoTextOrientation Orientation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] get; }
        [DispId(105)]
        MsoHorizontalAnchor HorizontalAnchor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] get; }
        [DispId(106)]
        MsoVerticalAnchor VerticalAnchor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(106)] get; }
        [DispId(110)]
        MsoTriState WordWrap { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(110)] get; }
        /// <summary>
        /// MsoAutoSize comes from the Office core library, not from the PpAutoSize enum of this
        /// namespace.
        /// </summary>
        [DispId(111)]
        MsoAutoSize AutoSize { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] get; }
        /// <summary>
        /// Returns TextRange2 at DispId 114, a different interface from the TextRange that
        /// TextFrame returns at DispId 2004.
        /// </summary>
        [DispId(114)]
        TextRange2 TextRange { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(114)] get; }
    }

    [Guid("9149348F-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface TextRange : Collection
    {
        /// <summary>
        /// Count is DispId 11 here; TextRange also derives from Collection, which adds no members.
        /// </summary>
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        /// <summary>
        /// BoundLeft, BoundWidth and BoundHeight are read-only floats measured by PowerPoint at the
        /// time of the call, so read them after the text and font are final.
        /// </summary>
        [DispId(2006)]
        float BoundLeft { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; }
        [DispId(2008)]
        float BoundWidth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] get; }
        [DispId(2009)]
        float BoundHeight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; }
        /// <summary>
        /// Start and Length default to -1 when omitted and are sent as given. The result is another
        /// TextRange, so calls chain, as in range.Paragraphs(2, 1).Font.Size.
        /// </summary>
        [DispId(2010)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TextRange Paragraphs([In] int Start = -1, [In] int Length = -1);
        /// <summary>
        /// Same -1 defaults as Paragraphs and also returns a TextRange, so it chains the same way.
        /// </summary>
        [DispId(2014)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TextRange Lines([In] int Start = -1, [In] int Length = -1);
        /// <summary>
        /// TrimText returns a TextRange rather than changing this wrapper, so use the result.
        /// </summary>
        [DispId(2016)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TextRange TrimText();
        /// <summary>
        /// Text is the default member (DispId 0), read and written as a BSTR; a set replaces the
        /// range's text in one call.
        /// </summary>
        [DispId(0)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(0)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Returns a TextRange for the inserted text, which can then be formatted on its own.
        /// </summary>
        [DispId(2017)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TextRange InsertAfter([In][MarshalAs(UnmanagedType.BStr)] string NewText = "");
        /// <summary>
        /// Font and ParagraphFormat return format objects for this range; set them once the text is
        /// in place.
        /// </summary>
        [DispId(2022)]
        Font Font { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2022)] get; }
        [DispId(2023)]
        ParagraphFormat ParagraphFormat { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2023)] get; }
        [DispId(2024)]
        int IndentLevel { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2024)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2024)] [param: In] set; }
        /// <summary>
        /// Select, Copy and Delete act on the range in PowerPoint and return nothing.
        /// </summary>
        [DispId(2025)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Select();
        [DispId(2027)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Copy();
        [DispId(2028)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Delete();
        /// <summary>
        /// Paste returns a TextRange for what was pasted, so formatting can follow at once; it
        /// reads the clipboard filled by Copy.
        /// </summary>
        [DispId(2029)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TextRange Paste();
        /// <summary>
        /// Find searches from After, which defaults to 0, with case and whole-word matching off
        /// unless msoTrue is passed; a hit comes back as a TextRange.
        /// </summary>
        [DispId(2033)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TextRange Find([In][MarshalAs(UnmanagedType.BStr)] string FindWhat, [In] int After = 0, [In] MsoTriState MatchCase = MsoTriState.msoFalse, [In] MsoTriState WholeWords = MsoTriState.msoFalse);
    }

    [Guid("91493495-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Font
    {
        /// <summary>
        /// Color itself is read-only, but the RGB of the ColorFormat it returns can be set.
        /// </summary>
        [DispId(2003)]
        ColorFormat Color { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        /// <summary>
        /// Bold, Italic, Shadow, Emboss and Underline are read-only here, while Subscript,
        /// Superscript, Size and every Name variant except NameComplexScript can be set.
        /// </summary>
        [DispId(2004)]
        MsoTriState Bold { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2004)] get; }
        [DispId(2005)]
        MsoTriState Italic { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2005)] get; }
        [DispId(2006)]
        MsoTriState Shadow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; }
        [DispId(2007)]
        MsoTriState Emboss { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2007)] get; }
        [DispId(2008)]
        MsoTriState Underline { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] get; }
        [DispId(2009)]
        MsoTriState Subscript { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] [param: In] set; }
        [DispId(2010)]
        MsoTriState Superscript { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2010)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2010)] [param: In] set; }
        /// <summary>
        /// BaselineOffset is read-only; Subscript and Superscript are the settable way to shift
        /// text.
        /// </summary>
        [DispId(2011)]
        float BaselineOffset { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2011)] get; }
        [DispId(2014)]
        float Size { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2014)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2014)] [param: In] set; }
        /// <summary>
        /// Name, NameFarEast, NameAscii and NameOther are set through separate DispIds, and one
        /// does not change the others; NameComplexScript below can only be read.
        /// </summary>
        [DispId(2015)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2015)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2015)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2016)]
        string NameFarEast { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2016)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2016)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2017)]
        string NameAscii { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2017)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2017)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2018)]
        MsoTriState AutoRotateNumbers { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2018)] get; }
        [DispId(2019)]
        string NameOther { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2019)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2019)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2020)]
        string NameComplexScript { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2020)] get; }
    }

    [Guid("91493496-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ParagraphFormat
    {
        /// <summary>
        /// Alignment takes a PpParagraphAlignment, of which this namespace declares left, center
        /// and justify.
        /// </summary>
        [DispId(2003)]
        PpParagraphAlignment Alignment { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2003)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2003)] [param: In] set; }
        /// <summary>
        /// Bullet returns the BulletFormat whose Type can be set, for example to ppBulletNone.
        /// </summary>
        [DispId(2004)]
        BulletFormat Bullet { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
        /// <summary>
        /// SpaceBefore, SpaceAfter and SpaceWithin are settable floats.
        /// </summary>
        [DispId(2008)]
        float SpaceBefore { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] [param: In] set; }
        [DispId(2009)]
        float SpaceAfter { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] [param: In] set; }
        [DispId(2010)]
        float SpaceWithin { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2010)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2010)] [param: In] set; }
    }

    [Guid("91493497-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface BulletFormat
    {
        [DispId(2008)]
        PpBulletType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] [param: In] set; }
    }

    /// <summary>
    /// DefaultMember and DispId 0 both make RGB the default value, so a late-bound read of the
    /// ColorFormat object itself yields RGB.
    /// </summary>
    [DefaultMember("RGB")]
    [Guid("91493452-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ColorFormat
    {
        /// <summary>
        /// RGB is an int read and written through IDispatch; settable, unlike ChartColorFormat.RGB.
        /// </summary>
        [DispId(0)]
        int RGB { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(0)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(0)] [param: In] set; }
        /// <summary>
        /// Brightness is read-only here.
        /// </summary>
        [DispId(105)]
        float Brightness { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] get; }
    }

    [Guid("9149347E-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface FillFormat
    {
        /// <summary>
        /// Solid and UserPicture choose the kind of fill; BackColor and ForeColor then give
        /// ColorFormat objects whose RGB can be set.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Solid();
        /// <summary>
        /// PictureFile goes to PowerPoint as a BSTR path.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void UserPicture([In][MarshalAs(UnmanagedType.BStr)] string PictureFile);
        [DispId(100)]
        ColorFormat BackColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(100)] get; }
        [DispId(101)]
        ColorFormat ForeColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(101)] get; }
        [DispId(102)]
        MsoGradientColorType GradientColorType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] get; }
        [DispId(104)]
        MsoGradientStyle GradientStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] get; }
        [DispId(105)]
        int GradientVariant { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] get; }
        [DispId(106)]
        MsoPatternType Pattern { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(106)] get; }
        [DispId(107)]
        MsoPresetGradientType PresetGradientType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(107)] get; }
        [DispId(108)]
        MsoPresetTexture PresetTexture { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(108)] get; }
        [DispId(110)]
        MsoTextureType TextureType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(110)] get; }
        /// <summary>
        /// Transparency and Visible are the only settable members; the gradient, pattern and
        /// texture members are read-only here.
        /// </summary>
        [DispId(111)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] [param: In] set; }
        [DispId(112)]
        MsoFillType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(112)] get; }
        [DispId(113)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(113)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(113)] [param: In] set; }
    }

    [Guid("9149347F-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface LineFormat
    {
        /// <summary>
        /// LineFormat numbers its own members from DispId 100 up, so ids mean other things than in
        /// FillFormat; 112, for example, is Visible here but Type there.
        /// </summary>
        [DispId(100)]
        ColorFormat BackColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(100)] get; }
        [DispId(101)]
        MsoArrowheadLength BeginArrowheadLength { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(101)] get; }
        [DispId(102)]
        MsoArrowheadStyle BeginArrowheadStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] get; }
        [DispId(103)]
        MsoArrowheadWidth BeginArrowheadWidth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] get; }
        [DispId(104)]
        MsoLineDashStyle DashStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] get; }
        [DispId(105)]
        MsoArrowheadLength EndArrowheadLength { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] get; }
        [DispId(106)]
        MsoArrowheadStyle EndArrowheadStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(106)] get; }
        [DispId(107)]
        MsoArrowheadWidth EndArrowheadWidth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(107)] get; }
        [DispId(108)]
        ColorFormat ForeColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(108)] get; }
        [DispId(109)]
        MsoPatternType Pattern { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(109)] get; }
        [DispId(110)]
        MsoLineStyle Style { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(110)] get; }
        [DispId(111)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] get; }
        [DispId(112)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(112)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(112)] [param: In] set; }
        /// <summary>
        /// Weight is a settable float.
        /// </summary>
        [DispId(113)]
        float Weight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(113)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(113)] [param: In] set; }
        [DispId(114)]
        MsoTriState InsetPen { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(114)] get; }
    }

    [Guid("91493480-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ShadowFormat
    {
        [DispId(100)]
        ColorFormat ForeColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(100)] get; }
        [DispId(101)]
        MsoTriState Obscured { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(101)] get; }
        /// <summary>
        /// OffsetX and OffsetY are settable floats; DispIds 102 and 103 mean other members in
        /// FillFormat and LineFormat.
        /// </summary>
        [DispId(102)]
        float OffsetX { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] [param: In] set; }
        [DispId(103)]
        float OffsetY { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] [param: In] set; }
        [DispId(104)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] [param: In] set; }
        [DispId(105)]
        MsoShadowType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] [param: In] set; }
        /// <summary>
        /// Visible is read-only on ShadowFormat, unlike on FillFormat and LineFormat.
        /// </summary>
        [DispId(106)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(106)] get; }
        [DispId(107)]
        MsoShadowStyle Style { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(107)] get; }
        [DispId(108)]
        float Blur { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(108)] get; }
        [DispId(109)]
        float Size { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(109)] get; }
        [DispId(110)]
        MsoTriState RotateWithShape { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(110)] get; }
    }

    [Guid("91493483-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ThreeDFormat
    {
        /// <summary>
        /// Every member is a read-only getter, and the DispIds are not in rising order (121, 120,
        /// 126, 112, 125, 123, 122, then 114 to 119 and 113); each id binds to its member
        /// regardless of position.
        /// </summary>
        [DispId(100)]
        float Depth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(100)] get; }
        [DispId(101)]
        ColorFormat ExtrusionColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(101)] get; }
        [DispId(102)]
        MsoExtrusionColorType ExtrusionColorType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] get; }
        [DispId(103)]
        MsoTriState Perspective { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] get; }
        [DispId(104)]
        MsoPresetExtrusionDirection PresetExtrusionDirection { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] get; }
        [DispId(105)]
        MsoPresetLightingDirection PresetLightingDirection { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] get; }
        [DispId(107)]
        MsoPresetMaterial PresetMaterial { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(107)] get; }
        [DispId(108)]
        MsoPresetThreeDFormat PresetThreeDFormat { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(108)] get; }
        [DispId(109)]
        float RotationX { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(109)] get; }
        [DispId(110)]
        float RotationY { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(110)] get; }
        [DispId(111)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] get; }
        [DispId(121)]
        float RotationZ { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(121)] get; }
        [DispId(120)]
        MsoPresetCamera PresetCamera { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(120)] get; }
        [DispId(126)]
        float LightAngle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(126)] get; }
        [DispId(112)]
        MsoLightRigType PresetLighting { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(112)] get; }
        [DispId(125)]
        MsoTriState ProjectText { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(125)] get; }
        [DispId(123)]
        ColorFormat ContourColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(123)] get; }
        [DispId(122)]
        float ContourWidth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(122)] get; }
        [DispId(114)]
        MsoBevelType BevelTopType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(114)] get; }
        [DispId(115)]
        float BevelTopInset { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(115)] get; }
        [DispId(116)]
        float BevelTopDepth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(116)] get; }
        [DispId(117)]
        MsoBevelType BevelBottomType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(117)] get; }
        [DispId(118)]
        float BevelBottomInset { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(118)] get; }
        [DispId(119)]
        float BevelBottomDepth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(119)] get; }
        /// <summary>
        /// Z is declared last, though its DispId 113 comes before the bevel members' 114 to 119.
        /// </summary>
        [DispId(113)]
        float Z { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(113)] get; }
    }

    [Guid("914934C3-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Table
    {
        /// <summary>
        /// Columns and Rows are indexed by an int, not a VARIANT, so a name cannot be used there;
        /// Column.Width and Row.Height can be set.
        /// </summary>
        [DispId(2003)]
        Columns Columns { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2004)]
        Rows Rows { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
        /// <summary>
        /// Cell takes Row first, then Column; the cell's Shape gives its TextFrame for text.
        /// </summary>
        [DispId(2005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Cell Cell([In] int Row, [In] int Column);
        /// <summary>
        /// SaveFormatting is a bool, sent through IDispatch as a VARIANT_BOOL; ApplyStyle() with no
        /// arguments passes both C# defaults.
        /// </summary>
        [DispId(2017)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ApplyStyle([In][MarshalAs(UnmanagedType.BStr)] string StyleID = "", [In] bool SaveFormatting = false);
    }

    [Guid("914934C4-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Columns : Collection
    {
        /// <summary>
        /// The int index goes as a VT_I4; an out-of-range value surfaces as an exception from the
        /// COM call.
        /// </summary>
        [DispId(0)]
        Column this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
    }

    [Guid("914934C5-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Column
    {
        /// <summary>
        /// Width shares DispId 2006 with Row.Height and is set one column at a time.
        /// </summary>
        [DispId(2006)]
        float Width { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] [param: In] set; }
    }

    [Guid("914934C6-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Rows : Collection
    {
        [DispId(0)]
        Row this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
    }

    [Guid("914934C7-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Row
    {
        /// <summary>
        /// Height is set one row at a time, as Column.Width is per column.
        /// </summary>
        [DispId(2006)]
        float Height { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] [param: In] set; }
    }

    [Guid("914934C9-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Cell
    {
        /// <summary>
        /// Cell.Shape is how a table cell's text and fill are reached: TextFrame.TextRange and Fill
        /// work on it as on any shape.
        /// </summary>
        [DispId(2003)]
        Shape Shape { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
    }
}
