/*
 * Declares Word's _Document as a ComImport IDispatch interface, so managed code can read a
 * document's name, paragraphs, content, window, encoding, final flag and Open XML, toggle its
 * spelling flags, and close or save it. Each call is routed through IDispatch::Invoke using the
 * DISPID on the member, so those numbers, not the order of declaration, pick the Word member.
 * MethodImpl InternalCall marks each accessor and method as supplied by the runtime rather than by
 * managed code. Optional ref object parameters travel as VARIANTs, so a caller passes only the
 * arguments it needs.
 */
namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The GUID is the interface ID the runtime queries Word for. InterfaceIsIDispatch makes every
    /// member late-bound by DISPID. DefaultMember names Name, which matches Name's DISPID 0, the
    /// IDispatch default-value slot, so default-member access reaches the same property.
    /// </summary>
    [System.Reflection.DefaultMemberAttribute("Name")]
    [System.Runtime.InteropServices.GuidAttribute("0002096B-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface _Document
    {
        /// <summary>
        /// Read-only here: only a getter is declared, so assigning Name does not compile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        string Name
        {
            // The getter repeats DISPID 0 because the accessor is the method the runtime invokes.
            // BStr tells the marshaller to turn the returned BSTR into a managed string and
            // release the native copy.
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// DISPID 16. Each read is a fresh Invoke into Word, so code that walks paragraphs in a
        /// loop should read this once and keep the result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        Paragraphs Paragraphs
        {
            // UnmanagedType.Interface returns a COM interface pointer, which the runtime wraps in
            // a callable wrapper typed as Paragraphs.
            [System.Runtime.InteropServices.DispIdAttribute(16)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// DISPID 41 returns a Range object through the same interface-pointer marshalling as
        /// Paragraphs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        Range Content
        {
            // Like the other object getters, this one yields a new runtime wrapper around the
            // pointer Word returns.
            [System.Runtime.InteropServices.DispIdAttribute(41)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// DISPID 42 hands back a Window interface pointer wrapped as Window.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        Window ActiveWindow
        {
            // Getter only, so the window cannot be replaced through this property.
            [System.Runtime.InteropServices.DispIdAttribute(42)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Getter and setter share DISPID 71; IDispatch tells them apart by invoke kind (property
        /// get versus property put), so both accessors must keep the same number.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(71)]
        bool SpellingChecked
        {
            // The bool comes back from Word and is converted to a managed bool by the marshaller.
            [System.Runtime.InteropServices.DispIdAttribute(71)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // [param: In] marks the new value as passed into Word only.
            [System.Runtime.InteropServices.DispIdAttribute(71)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Same get and put pattern as SpellingChecked, under DISPID 73; changing one accessor's
        /// DISPID without the other splits them onto different Word members.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(73)]
        bool ShowSpellingErrors
        {
            // Returns Word's current setting as a managed bool.
            [System.Runtime.InteropServices.DispIdAttribute(73)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Writes the flag into Word by a property-put Invoke on DISPID 73.
            [System.Runtime.InteropServices.DispIdAttribute(73)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// All three parameters are [Optional] ref object sent as VARIANTs (UnmanagedType.Struct).
        /// Because this is a ComImport interface, C# lets a caller omit them, passing Type.Missing,
        /// and drop the ref keyword, so doc.Close() is a valid call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1105)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Close([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object SaveChanges,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object OriginalFormat,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object RouteDocument);
        
        /// <summary>
        /// Start and End are both optional VARIANTs; a caller may give either, both or neither. The
        /// result is an interface pointer wrapped as Range. The method shares its name with the
        /// Range type, which C# allows because the name is not the enclosing type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2000)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Range Range([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object Start,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object End);
        
        /// <summary>
        /// Typed as the Office core MsoEncoding enum; the enum travels to and from Word as its
        /// integer value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(357)]
        Microsoft.Office.Core.MsoEncoding TextEncoding
        {
            // Getter at DISPID 357, reading the encoding value from Word.
            [System.Runtime.InteropServices.DispIdAttribute(357)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Setter at the same DISPID 357 with an inbound value, so get and put stay paired.
            [System.Runtime.InteropServices.DispIdAttribute(357)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// DISPID 376 takes 16 optional VARIANT parameters. IDispatch binds them by position, so
        /// their order here must not change. Callers usually use C# named arguments, for example
        /// FileName and FileFormat only, and the compiler fills every other slot with Type.Missing.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(376)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SaveAs([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object FileName,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object FileFormat,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object LockComments,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object Password,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object AddToRecentFiles,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object WritePassword,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object ReadOnlyRecommended,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object EmbedTrueTypeFonts,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object SaveNativePictureFormat,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object SaveFormsData,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object SaveAsAOCELetter,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object Encoding,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object InsertLineBreaks,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object AllowSubstitutions,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object LineEnding,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object AddBiDiMarks);
        
        /// <summary>
        /// DISPID 527 with both accessors, following the same get and put pairing as the spelling
        /// flags.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(527)]
        bool Final
        {
            // Reads the flag through a property-get Invoke.
            [System.Runtime.InteropServices.DispIdAttribute(527)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // Writes the flag inward to Word through a property-put Invoke.
            [System.Runtime.InteropServices.DispIdAttribute(527)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// DISPID 542; read-only here, returning the document's Open XML as one string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(542)]
        string WordOpenXML
        {
            // Marshalled as a BSTR, so the whole XML arrives as a single managed string; large
            // documents give large strings.
            [System.Runtime.InteropServices.DispIdAttribute(542)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// DISPID 568 takes the same 16 parameters in the same order as SaveAs, then adds
        /// CompatibilityMode as a 17th. Because the new parameter is last and optional, a call
        /// written with SaveAs's arguments compiles unchanged against SaveAs2.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(568)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SaveAs2([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object FileName,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object FileFormat,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object LockComments,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object Password,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object AddToRecentFiles,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object WritePassword,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object ReadOnlyRecommended,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object EmbedTrueTypeFonts,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object SaveNativePictureFormat,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object SaveFormsData,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object SaveAsAOCELetter,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object Encoding,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object InsertLineBreaks,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object AllowSubstitutions,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object LineEnding,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object AddBiDiMarks,  [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref  object CompatibilityMode);
    }
}
