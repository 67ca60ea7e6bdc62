/*
 * Declares dispatch interfaces for Word's application, documents and ranges, and for the objects
 * found inside a range, with each member bound to a DispId and sent through IDispatch at call
 * time. A caller creates Word with new Application() and opens or adds a Document through
 * Documents. It then works on Range objects: their Tables, InlineShapes, OMaths and SpellingErrors
 * collections are enumerated with foreach. Find.Execute searches or replaces text, and Copy, Paste
 * and Selection.Copy move content through the clipboard. Most parameters are optional VARIANTs
 * passed by ref, and the enums at the end supply the integer values those VARIANTs carry.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Dispatch copies of the Word interfaces that the import from a Word file calls; calls go by
    /// DispId, so the members that are not called are left out.
    /// </summary>
    [DefaultMember("Item")]
    [Guid("00020958-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Paragraphs
    {
        /// <summary>
        /// First returns the first paragraph of the collection, and its Range property leads to the
        /// text.
        /// </summary>
        [DispId(3)]
        Paragraph First { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(3)] get; }
        /// <summary>
        /// Range is an optional VARIANT passed by ref. C# lets a call on a COM interface leave it
        /// out, and it then sends Type.Missing, so Word places the new paragraph by its own
        /// default.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Paragraph Add([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Range);
    }

    [DefaultMember("Text")]
    [Guid("0002095E-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Range
    {
        /// <summary>
        /// Text is the default member (DispId 0). Reading it returns the range's characters as a
        /// BSTR, and assigning it replaces the whole range's content with the new string.
        /// </summary>
        [DispId(0)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(0)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Tables, InlineShapes, OMaths and SpellingErrors are collections limited to this range,
        /// and each is enumerated through DispId -4.
        /// </summary>
        [DispId(50)]
        Tables Tables { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(50)] get; }
        [DispId(68)]
        ListFormat ListFormat { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(68)] get; }
        /// <summary>
        /// Copy puts this range on the clipboard, and Paste replaces this range with the clipboard
        /// content. A Copy on one range followed by Paste on another moves content without touching
        /// the Selection.
        /// </summary>
        [DispId(120)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Copy();
        [DispId(121)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Paste();
        /// <summary>
        /// Unit and Count are optional VARIANTs by ref; with both omitted, Delete removes the
        /// range's content. The int result is the number of units deleted.
        /// </summary>
        [DispId(127)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int Delete([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Unit, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Count);
        /// <summary>
        /// Find is scoped to this range, so Find.Execute searches within it.
        /// </summary>
        [DispId(262)]
        Find Find { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(262)] get; }
        [DispId(316)]
        ProofreadingErrors SpellingErrors { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(316)] get; }
        [DispId(319)]
        InlineShapes InlineShapes { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(319)] get; }
        /// <summary>
        /// NoProofing is an int, not a bool. Word's true is -1, so test for non-zero rather than
        /// for 1, and a range with mixed settings reports yet another value.
        /// </summary>
        [DispId(323)]
        int NoProofing { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(323)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(323)] [param: In] set; }
        [DispId(346)]
        OMaths OMaths { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(346)] get; }
    }

    [DefaultMember("Caption")]
    [Guid("00020962-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Window
    {
        /// <summary>
        /// The window's Selection. Calling WholeStory and then Copy on it puts the whole story on
        /// the clipboard.
        /// </summary>
        [DispId(4)]
        Selection Selection { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(4)] get; }
    }

    [DefaultMember("Name")]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _Application
    {
        /// <summary>
        /// Documents and Quit are declared twice, here and on ApplicationClass, with the same
        /// DispIds. A change to one must be made to the other, or calls through the class and
        /// through the interface would diverge.
        /// </summary>
        [DispId(6)]
        Documents Documents { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(6)] get; }
        /// <summary>
        /// All three arguments are optional VARIANTs by ref. Passing
        /// WdSaveOptions.wdDoNotSaveChanges as SaveChanges closes Word without saving or prompting
        /// for changed documents.
        /// </summary>
        [DispId(1105)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Quit([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
    }

    /// <summary>
    /// The CoClass lets new Application() create Word's application object.
    /// </summary>
    [CoClass(typeof(ApplicationClass))]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Application : _Application
    {
    }

    /// <summary>
    /// The coclass that new Application() instantiates through the CoClass attribute. Its Guid is
    /// the class id used to create Word's COM object, and ClassInterface None means the runtime
    /// builds no class interface for it. Its extern members have no body; the runtime routes them
    /// to the COM object.
    /// </summary>
    [Guid("000209FF-0000-0000-C000-000000000046")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class ApplicationClass : _Application, Application
    {
        [DispId(6)]
        public virtual extern Documents Documents { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(6)] get; }
        [DispId(1105)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Quit([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object SaveChanges, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OriginalFormat, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object RouteDocument);
    }

    [Guid("0002096C-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Documents
    {
        /// <summary>
        /// Creates a new document. All four arguments are optional VARIANTs, so a call may leave
        /// any of them out and Word applies its defaults.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document Add([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Template, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object NewTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object DocumentType, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Visible);
        /// <summary>
        /// Takes sixteen optional VARIANTs by ref, in Word's order. Positional arguments must line
        /// up with that order, so named arguments such as ReadOnly: or Visible: keep each value in
        /// its intended slot.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Document Open([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object FileName, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Revert, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Format, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Visible, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
    }

    /// <summary>
    /// Document adds nothing of its own, so every call on it uses the members of _Document.
    /// </summary>
    [Guid("0002096B-0000-0000-C000-000000000046")]
    [ComImport]
    public interface Document : _Document
    {
    }

    [DefaultMember("Range")]
    [Guid("00020957-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Paragraph
    {
        /// <summary>
        /// Range is the default member (DispId 0) and the way to reach a paragraph's text, as in
        /// paragraphs.First.Range.Text.
        /// </summary>
        [DispId(0)]
        Range Range { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(0)] get; }
    }

    [DefaultMember("Text")]
    [Guid("00020975-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Selection
    {
        /// <summary>
        /// Copy (120) puts the selection on the clipboard and uses the same DispId as Range.Copy.
        /// </summary>
        [DispId(120)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Copy();
        /// <summary>
        /// WholeStory extends the selection over the entire story it lies in. Calling it before
        /// Copy puts that whole story on the clipboard.
        /// </summary>
        [DispId(524)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void WholeStory();
    }

    [Guid("000209A9-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface InlineShapes
    {
        /// <summary>
        /// foreach over the collection yields objects that the caller casts to InlineShape.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    [Guid("000209A8-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface InlineShape
    {
        /// <summary>
        /// Range is the text position the shape occupies, and Type (6) is compared with
        /// WdInlineShapeType.wdInlineShapePicture to pick out pictures.
        /// </summary>
        [DispId(2)]
        Range Range { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2)] get; }
        [DispId(6)]
        WdInlineShapeType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(6)] get; }
        /// <summary>
        /// Removes the shape from the document.
        /// </summary>
        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Delete();
    }

    [Guid("873E774B-926A-4CB1-878D-635A45187595")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface OMaths
    {
        /// <summary>
        /// Enumerates the equations in a range. Each element is cast to OMath, whose Range (DispId
        /// 103) gives the equation's span of text.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    [Guid("E4442A83-F623-459C-8E95-8BFB44DCF23A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface OMath
    {
        [DispId(103)]
        Range Range { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(103)] get; }
    }

    [Guid("000209B0-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Find
    {
        /// <summary>
        /// Takes fifteen optional VARIANTs by ref and returns whether a match was found. With
        /// ReplaceWith set and Replace given WdReplace.wdReplaceAll, one call replaces every match,
        /// and the bool says whether anything matched.
        /// </summary>
        [DispId(444)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool Execute([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object FindText, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchCase, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchWholeWord, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchWildcards, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchSoundsLike, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchAllWordForms, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Forward, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Wrap, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Format, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object ReplaceWith, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Replace, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchKashida, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchDiacritics, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchAlefHamza, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object MatchControl);
    }

    [Guid("000209C0-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ListFormat
    {
        /// <summary>
        /// Turns the automatic list numbers or bullets in the range into ordinary characters, so
        /// they then appear in Text and survive a copy. NumberType is an optional VARIANT that
        /// selects which kinds of numbers to convert.
        /// </summary>
        [DispId(186)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ConvertNumbersToText([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object NumberType);
    }

    [Guid("0002094D-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Tables
    {
        /// <summary>
        /// foreach over the collection yields objects that the caller casts to Table.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    [Guid("00020951-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Table
    {
        /// <summary>
        /// Replaces the table with text, with cells divided by Separator, and returns the Range of
        /// that text. NestedTables decides whether tables nested inside are converted as well.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Range ConvertToText([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Separator, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object NestedTables);
    }

    [Guid("000209BB-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ProofreadingErrors
    {
        /// <summary>
        /// Each element of SpellingErrors is a Word Range covering one misspelled span, so it is
        /// cast to Range.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Each enum value is sent to Word as a plain int inside a VARIANT, so it must equal Word's own
    /// constant for that name.
    /// </summary>
    public enum WdInlineShapeType
    {
        wdInlineShapePicture = 3,
    }

    public enum WdReplace
    {
        /// <summary>
        /// Passed as the Replace argument of Find.Execute to replace every match in one call.
        /// </summary>
        wdReplaceAll = 2,
    }

    public enum WdSaveFormat
    {
        wdFormatFilteredHTML = 10,
    }

    public enum WdSaveOptions
    {
        /// <summary>
        /// Passed as the SaveChanges argument of _Application.Quit.
        /// </summary>
        wdDoNotSaveChanges = 0,
    }
}
