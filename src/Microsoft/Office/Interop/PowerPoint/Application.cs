/*
 * Declares the PowerPoint application and presentation objects as the add-in sees them.
 * _Application gives the entry points: open presentations, the active window and presentation,
 * slide show windows, language settings and the main window handle. EApplication lists the events
 * that PowerPoint fires, and one delegate per event together with EApplication_Event turns those
 * into .NET events. Application joins the two sides in one type, so a single COM reference serves
 * both for reading state and for attaching handlers. Presentations opens or creates documents, and
 * each one comes back as a Presentation, which can be read, changed, copied to a file and closed.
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
    /// The copies below are dispatch interfaces: calls go by DispId, so the members that the add-in
    /// does not call are left out; the members that are here keep the order of the type library.
    /// </summary>
    [DefaultMember("Name")]
    [Guid("91493442-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _Application
    {
        /// <summary>
        /// Presentations is the collection of open documents; Add and Open both put a new
        /// Presentation into it.
        /// </summary>
        [DispId(2001)]
        Presentations Presentations { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2001)] get; }
        [DispId(2004)]
        DocumentWindow ActiveWindow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2004)] get; }
        [DispId(2005)]
        Presentation ActivePresentation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2005)] get; }
        /// <summary>
        /// SlideShowWindows holds one window for each slide show that is running.
        /// </summary>
        [DispId(2006)]
        SlideShowWindows SlideShowWindows { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2006)] get; }
        [DispId(2008)]
        string Path { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2008)] get; }
        [DispId(2014)]
        string Version { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2014)] get; }
        /// <summary>
        /// HWND is the main window handle as a 32-bit int. To use it as an owner for Win32 or
        /// WinForms calls, wrap it, for example new IntPtr(app.HWND).
        /// </summary>
        [DispId(2031)]
        int HWND { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2031)] get; }
        /// <summary>
        /// Activate brings the PowerPoint application window to the front.
        /// </summary>
        [DispId(2033)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Activate();
        /// <summary>
        /// Used together with the indexer of LanguageSettings, for example
        /// app.LanguageSettings[MsoAppLanguageID.msoLanguageIDUI] for the locale of the user
        /// interface.
        /// </summary>
        [DispId(2038)]
        LanguageSettings LanguageSettings { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2038)] get; }
        /// <summary>
        /// A file opened in Protected View is shown in a ProtectedViewWindow rather than a
        /// DocumentWindow, so this property is how that window is reached.
        /// </summary>
        [DispId(2064)]
        ProtectedViewWindow ActiveProtectedViewWindow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2064)] get; }
    }

    /// <summary>
    /// The events that PowerPoint raises on the application; the add-in handles these.
    /// </summary>
    [Guid("914934C2-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface EApplication
    {
        /// <summary>
        /// These DispIds number the methods of the event interface and are separate from those of
        /// _Application: 2001 is Presentations there and WindowSelectionChange here.
        /// </summary>
        [DispId(2001)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void WindowSelectionChange([In][MarshalAs(UnmanagedType.Interface)] Selection Sel);
        [DispId(2004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PresentationClose([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres);
        [DispId(2007)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void NewPresentation([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres);
        [DispId(2009)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void WindowActivate([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres, [In][MarshalAs(UnmanagedType.Interface)] DocumentWindow Wn);
        /// <summary>
        /// SlideShowBegin and SlideShowNextSlide pass the SlideShowWindow, while SlideShowEnd
        /// passes the Presentation.
        /// </summary>
        [DispId(2011)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SlideShowBegin([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);
        [DispId(2013)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SlideShowNextSlide([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);
        [DispId(2014)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SlideShowEnd([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres);
        [DispId(2016)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SlideSelectionChanged([In][MarshalAs(UnmanagedType.Interface)] SlideRange SldRange);
        /// <summary>
        /// SlideShowNextClick passes the Effect that the click triggers together with the show
        /// window.
        /// </summary>
        [DispId(2019)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SlideShowNextClick([In][MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn, [In][MarshalAs(UnmanagedType.Interface)] Effect nEffect);
        /// <summary>
        /// NewPresentation (2007) and AfterNewPresentation (2020) are separate events for a new
        /// document, each with its own handler.
        /// </summary>
        [DispId(2020)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AfterNewPresentation([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres);
        [DispId(2021)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AfterPresentationOpen([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres);
        /// <summary>
        /// Cancel is passed by reference, so a handler that sets it to true asks PowerPoint to keep
        /// the presentation open.
        /// </summary>
        [DispId(2025)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PresentationBeforeClose([In][MarshalAs(UnmanagedType.Interface)] Presentation Pres, [In] ref bool Cancel);
    }

    /// <summary>
    /// Each delegate mirrors the EApplication method of the same name, parameter for parameter; a
    /// change to one signature has to be made in the other as well, or the event and its source
    /// method no longer line up.
    /// </summary>
    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_NewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_SlideShowBeginEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowNextSlideEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowEndEventHandler(Presentation Pres);
    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);
    public delegate void EApplication_SlideShowNextClickEventHandler(SlideShowWindow Wn, Effect nEffect);
    public delegate void EApplication_AfterNewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_AfterPresentationOpenEventHandler(Presentation Pres);
    /// <summary>
    /// This is the one delegate with a ref parameter, so that a handler's write to Cancel reaches
    /// back to PowerPoint.
    /// </summary>
    public delegate void EApplication_PresentationBeforeCloseEventHandler(Presentation Pres, ref bool Cancel);

    /// <summary>
    /// ComEventInterface links this .NET event view to the EApplication source interface, so
    /// attaching a handler with += on these events is how the add-in hears from PowerPoint.
    /// ComVisible(false) keeps this view out of what is exposed to COM.
    /// </summary>
    [ComEventInterface(typeof(EApplication), typeof(EApplication))]
    [ComVisible(false)]
    public interface EApplication_Event
    {
        /// <summary>
        /// Each event has the name of its EApplication method, which ties it to that method's
        /// DispId.
        /// </summary>
        event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        event EApplication_PresentationCloseEventHandler PresentationClose;
        event EApplication_NewPresentationEventHandler NewPresentation;
        event EApplication_WindowActivateEventHandler WindowActivate;
        event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        event EApplication_SlideShowEndEventHandler SlideShowEnd;
        event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;
        event EApplication_SlideShowNextClickEventHandler SlideShowNextClick;
        event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        event EApplication_AfterPresentationOpenEventHandler AfterPresentationOpen;
        event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;
    }

    /// <summary>
    /// The application object: its properties and methods come from _Application, its events from
    /// EApplication_Event.
    /// </summary>
    [Guid("91493442-5A91-11CF-8700-00AA0060263B")]
    [ComImport]
    public interface Application : _Application, EApplication_Event
    {
    }

    [Guid("91493462-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Presentations : Collection
    {
        /// <summary>
        /// Count is the number of presentations that are open right now, and 0 when none is.
        /// </summary>
        [DispId(11)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        /// <summary>
        /// With no argument WithWindow is msoTrue, so the new presentation opens in a window;
        /// passing msoFalse creates it without one.
        /// </summary>
        [DispId(2003)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Presentation Add([In] MsoTriState WithWindow = MsoTriState.msoTrue);
        /// <summary>
        /// Open(path) alone means Open(path, msoFalse, msoFalse, msoTrue): editable, keeping its
        /// own file name and shown in a window. Passing msoTrue for Untitled opens it as an
        /// untitled copy. C# places these defaults into the calling code when it compiles, so
        /// changing them here only affects callers that are recompiled.
        /// </summary>
        [DispId(2005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Presentation Open([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] MsoTriState ReadOnly = MsoTriState.msoFalse, [In] MsoTriState Untitled = MsoTriState.msoFalse, [In] MsoTriState WithWindow = MsoTriState.msoTrue);
    }

    /// <summary>
    /// _Presentation holds the members; Presentation below shares its Guid and adds nothing, the
    /// same pairing as Application and _Application.
    /// </summary>
    [Guid("9149349D-5A91-11CF-8700-00AA0060263B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _Presentation
    {
        /// <summary>
        /// Application leads back from a document to the PowerPoint instance that holds it.
        /// </summary>
        [DispId(2001)]
        Application Application { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2001)] get; }
        [DispId(2003)]
        Master SlideMaster { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2003)] get; }
        [DispId(2011)]
        Slides Slides { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2011)] get; }
        [DispId(2012)]
        PageSetup PageSetup { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2012)] get; }
        [DispId(2015)]
        SlideShowSettings SlideShowSettings { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2015)] get; }
        /// <summary>
        /// Windows lists the document windows that show this presentation.
        /// </summary>
        [DispId(2017)]
        DocumentWindows Windows { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2017)] get; }
        [DispId(2023)]
        MsoTriState ReadOnly { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2023)] get; }
        /// <summary>
        /// For a saved file, FullName carries the folder path and file name, while Name holds only
        /// the file name, for example talk.pptx.
        /// </summary>
        [DispId(2024)]
        string FullName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2024)] get; }
        [DispId(2025)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(2025)] get; }
        /// <summary>
        /// Saved can be written: setting msoTrue marks the document as unchanged, so PowerPoint
        /// does not prompt to save it when it closes.
        /// </summary>
        [DispId(2027)]
        MsoTriState Saved { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2027)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2027)] [param: In] set; }
        /// <summary>
        /// SaveCopyAs writes the copy to FileName while the open presentation keeps its own path.
        /// By default the format is ppSaveAsDefault and font embedding is msoTriStateMixed.
        /// </summary>
        [DispId(2037)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SaveCopyAs([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, [In] MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        /// <summary>
        /// Close takes no save option, so unsaved edits must be dealt with before the call, for
        /// example through SaveCopyAs or the Saved flag.
        /// </summary>
        [DispId(2039)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Close();
        /// <summary>
        /// SlideShowWindow is the window of a slide show of this presentation that is running.
        /// </summary>
        [DispId(2047)]
        SlideShowWindow SlideShowWindow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2047)] get; }
        /// <summary>
        /// PublishSlides is declared before Final although its DispId is higher, and both overwrite
        /// flags default to false.
        /// </summary>
        [DispId(2108)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PublishSlides([In][MarshalAs(UnmanagedType.BStr)] string SlideLibraryUrl, [In] bool Overwrite = false, [In] bool UseSlideOrder = false);
        /// <summary>
        /// Final can be read and written; setting it to true marks the document as final.
        /// </summary>
        [DispId(2104)]
        bool Final { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2104)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2104)] [param: In] set; }
    }

    [Guid("9149349D-5A91-11CF-8700-00AA0060263B")]
    [ComImport]
    public interface Presentation : _Presentation
    {
    }
}
