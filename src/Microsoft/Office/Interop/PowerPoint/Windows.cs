/*
 * Declares dispatch interfaces for PowerPoint's editing windows and running slide shows, with each
 * member bound to a DispId that the runtime sends through IDispatch. The editing path starts at
 * DocumentWindows and picks a DocumentWindow. From the window it reads the Selection, View, Panes,
 * and the window's position and handle. The show path starts at SlideShowSettings.Run or
 * SlideShowWindows and reaches a SlideShowWindow, whose SlideShowView moves through slides and
 * hands out media Players. Nothing is cached, so two reads of a position or state can differ.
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
    [Guid("91493455-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface DocumentWindows : Collection
    {
        /// <summary>
        /// Takes an int index rather than the VARIANT that Slides uses, so only a position can be
        /// passed, and the first window is 1.
        /// </summary>
        [DispId(0)]
        DocumentWindow this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
    }

    [Guid("91493457-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface DocumentWindow
    {
        /// <summary>
        /// Selection is what the user has picked in this window, View is what the window shows, and
        /// Presentation (2005) leads back to the open file.
        /// </summary>
        [DispId(2003)]
        Selection Selection { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2004)]
        View View { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
        [DispId(2005)]
        Presentation Presentation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2005)] get; }
        /// <summary>
        /// ViewType can be written to switch the window's view. Selection, View and ActivePane read
        /// afterwards reflect the new view, so read them after the switch.
        /// </summary>
        [DispId(2006)]
        PpViewType ViewType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] [param: In] set; }
        [DispId(2009)]
        PpWindowState WindowState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] [param: In] set; }
        /// <summary>
        /// Left, Top, Width and Height are read-only floats measured in points, not pixels.
        /// </summary>
        [DispId(2010)]
        float Left { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2010)] get; }
        [DispId(2011)]
        float Top { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2011)] get; }
        [DispId(2012)]
        float Width { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2012)] get; }
        [DispId(2013)]
        float Height { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2013)] get; }
        [DispId(2015)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Activate();
        /// <summary>
        /// HWND arrives as a 32-bit int. To hand it to a Win32 call, wrap it with new
        /// IntPtr(value).
        /// </summary>
        [DispId(2020)]
        int HWND { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2020)] get; }
        /// <summary>
        /// ActivePane is the pane with focus. Panes (2022) lists every pane in the window, and
        /// SplitHorizontal (2024) is read-only here.
        /// </summary>
        [DispId(2021)]
        Pane ActivePane { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2021)] get; }
        [DispId(2022)]
        Panes Panes { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2022)] get; }
        [DispId(2024)]
        int SplitHorizontal { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2024)] get; }
        /// <summary>
        /// PointsToScreenPixelsX and PointsToScreenPixelsY convert a point value to screen pixels
        /// for this window. The two axes are separate calls and can scale differently. Each returns
        /// an int, so any fraction of a pixel is dropped.
        /// </summary>
        [DispId(2026)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PointsToScreenPixelsX([In] float Points);
        [DispId(2027)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int PointsToScreenPixelsY([In] float Points);
    }

    /// <summary>
    /// PowerPoint's window selection. It shares its simple name with the Word Selection interface,
    /// so qualify the name when both namespaces are imported.
    /// </summary>
    [Guid("91493454-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Selection
    {
        [DispId(2006)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Unselect();
        /// <summary>
        /// Type tells which kind of range the selection holds. Read it first, and then ask only for
        /// the SlideRange or ShapeRange that matches it.
        /// </summary>
        [DispId(2007)]
        PpSelectionType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2007)] get; }
        [DispId(2008)]
        SlideRange SlideRange { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2008)] get; }
        [DispId(2009)]
        ShapeRange ShapeRange { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2009)] get; }
    }

    [Guid("91493458-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface View
    {
        /// <summary>
        /// Slide is typed object and marshaled as a VARIANT, so the caller casts it. A cast to an
        /// interface the object does not implement throws InvalidCastException.
        /// </summary>
        [DispId(2006)]
        object Slide { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] [DispId(2006)] get; }
    }

    [Guid("914934CB-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Panes : Collection
    {
        /// <summary>
        /// Takes an int index starting at 1, like DocumentWindows.
        /// </summary>
        [DispId(0)]
        Pane this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
    }

    [Guid("914934CC-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Pane
    {
        [DispId(2001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Activate();
        /// <summary>
        /// ViewType is read-only here, unlike DocumentWindow.ViewType. It tells which kind of view
        /// this pane shows before the pane is activated.
        /// </summary>
        [DispId(2004)]
        PpViewType ViewType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2004)] get; }
    }

    [Guid("BA72E55A-4FF5-48F4-8215-5505F990966F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ProtectedViewWindow
    {
        /// <summary>
        /// Active is an MsoTriState rather than a bool, so compare it with msoTrue.
        /// </summary>
        [DispId(2004)]
        MsoTriState Active { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2004)] get; }
    }

    [Guid("91493456-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface SlideShowWindows : Collection
    {
        /// <summary>
        /// Count is 0 when no show is running. Check it before indexing, since the int index starts
        /// at 1.
        /// </summary>
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        [DispId(0)]
        SlideShowWindow this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
    }

    [Guid("91493453-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface SlideShowWindow
    {
        /// <summary>
        /// View is the SlideShowView that moves through the show, and Presentation (2004) is the
        /// file being shown.
        /// </summary>
        [DispId(2003)]
        SlideShowView View { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2004)]
        Presentation Presentation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
        /// <summary>
        /// Left, Top, Width and Height are floats in points. HWND (2010) is a 32-bit int, like
        /// DocumentWindow.HWND.
        /// </summary>
        [DispId(2006)]
        float Left { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; }
        [DispId(2007)]
        float Top { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2007)] get; }
        [DispId(2008)]
        float Width { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2008)] get; }
        [DispId(2009)]
        float Height { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; }
        [DispId(2010)]
        int HWND { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2010)] get; }
        [DispId(2012)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Activate();
    }

    [Guid("91493459-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface SlideShowView
    {
        /// <summary>
        /// Zoom is an int, and Slide (2004) returns the slide now on screen already typed as Slide.
        /// View.Slide, in an editing window, comes back as a VARIANT instead.
        /// </summary>
        [DispId(2003)]
        int Zoom { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2003)] get; }
        [DispId(2004)]
        Slide Slide { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
        /// <summary>
        /// PointerType can be set to change the pointer during the show. State (2006) is read-only
        /// and reports the show's current PpSlideShowState.
        /// </summary>
        [DispId(2005)]
        PpSlideShowPointerType PointerType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2005)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2005)] [param: In] set; }
        [DispId(2006)]
        PpSlideShowState State { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2006)] get; }
        /// <summary>
        /// Next and Previous step through the show one click at a time, so on a slide with builds
        /// they play or undo a build before changing slides. GetClickIndex and GetClickCount give
        /// the current click and the number of clicks on the slide.
        /// </summary>
        [DispId(2019)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Next();
        [DispId(2020)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Previous();
        /// <summary>
        /// Jumps to the slide at position Index. ResetSlide defaults to msoTrue when omitted, so
        /// the slide restarts from its first build; msoFalse keeps the builds already shown.
        /// </summary>
        [DispId(2021)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GotoSlide([In] int Index, [In] MsoTriState ResetSlide = MsoTriState.msoTrue);
        /// <summary>
        /// Ends the show that this view drives.
        /// </summary>
        [DispId(2025)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Exit();
        [DispId(2029)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetClickIndex();
        [DispId(2030)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetClickCount();
        /// <summary>
        /// ShapeId is optional and goes as a VARIANT. The returned Player controls that shape's
        /// media through Play, Pause, Stop and State.
        /// </summary>
        [DispId(2032)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Player Player([In][Optional][MarshalAs(UnmanagedType.Struct)] object ShapeId);
    }

    [Guid("9149345A-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface SlideShowSettings
    {
        /// <summary>
        /// StartingSlide and RangeType shape the show that Run starts, so set them before calling
        /// Run. Run returns the SlideShowWindow of the new show.
        /// </summary>
        [DispId(2005)]
        int StartingSlide { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2005)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2005)] [param: In] set; }
        [DispId(2008)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SlideShowWindow Run();
        [DispId(2014)]
        PpSlideShowRangeType RangeType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2014)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2014)] [param: In] set; }
    }

    [Guid("BA72E552-4FF5-48F4-8215-5505F990966F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Player
    {
        /// <summary>
        /// Play, Pause and Stop act on the media. State (2009) reads the resulting PpPlayerState
        /// back from PowerPoint.
        /// </summary>
        [DispId(2003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Play();
        [DispId(2004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Pause();
        [DispId(2005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Stop();
        [DispId(2009)]
        PpPlayerState State { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2009)] get; }
    }

    /// <summary>
    /// Effect declares no members, so an Effect reference can be held, compared or cast to another
    /// interface, but no call goes through it.
    /// </summary>
    [Guid("914934DF-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Effect
    {
    }
}
