/*
 * Declares late-bound views of the Office formatting objects that are read from shapes and text. A
 * TextFrame2 leads to its TextRange2, which yields Font2 and ParagraphFormat2; Font2 leads on to
 * ShadowFormat and ColorFormat, and ParagraphFormat2 to BulletFormat2, whose Font is again a
 * Font2. No type here returns FillFormat, GlowFormat, ReflectionFormat or SoftEdgeFormat; those
 * end in ColorFormat or plain numbers. Every member is a getter, so these types can read
 * formatting but not write it. Each call goes through IDispatch with its DispId, and the result
 * comes back as an int, float, BSTR string, enum or another of these interfaces.
 */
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
    [DefaultMember("RGB")]
    [Guid("000C0312-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ColorFormat : _IMsoDispObj
    {
        /// <summary>
        /// DispId 0 is the dispatch default value, which is why DefaultMember names RGB. The int
        /// packs red in the low byte, then green, then blue: pure red reads 255, pure green 65280
        /// (0xFF00) and pure blue 16711680 (0xFF0000).
        /// </summary>
        [DispId(0)]
        int RGB { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(0)] get; }
        /// <summary>
        /// RGB alone does not show a theme color that has been lightened or darkened. TintAndShade
        /// and Brightness carry that adjustment, so two colors with equal RGB can still differ
        /// here.
        /// </summary>
        [DispId(103)]
        float TintAndShade { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] get; }
        [DispId(105)]
        float Brightness { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] get; }
    }

    /// <summary>
    /// A fill has two colors, each read as its own ColorFormat. Type decides which of them are
    /// used: with msoFillSolid (1) the fill is ForeColor, and with msoFillPicture (6) an image
    /// fills the shape instead.
    /// </summary>
    [Guid("000C0314-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface FillFormat : _IMsoDispObj
    {
        /// <summary>
        /// Getting a color takes two dispatch calls, this getter and then ColorFormat.RGB on the
        /// object it returns.
        /// </summary>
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
        [DispId(112)]
        MsoFillType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(112)] get; }
        /// <summary>
        /// Visible is a tri-state and not a bool: msoFalse (0) means the shape has no fill, and
        /// msoTrue (-1) means a fill is drawn.
        /// </summary>
        [DispId(113)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(113)] get; }
    }

    /// <summary>
    /// Font2.Shadow returns this type, so here it describes a text shadow; OffsetX and OffsetY give
    /// how far the shadow is shifted from the text, in points.
    /// </summary>
    [Guid("000C031B-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ShadowFormat : _IMsoDispObj
    {
        [DispId(100)]
        ColorFormat ForeColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(100)] get; }
        [DispId(101)]
        MsoTriState Obscured { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(101)] get; }
        [DispId(102)]
        float OffsetX { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(102)] get; }
        [DispId(103)]
        float OffsetY { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(103)] get; }
        /// <summary>
        /// Transparency is a fraction from 0 (opaque) to 1 (fully clear), so 0.25 means the shadow
        /// lets a quarter of what lies behind it show through.
        /// </summary>
        [DispId(104)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(104)] get; }
        [DispId(105)]
        MsoShadowType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(105)] get; }
        [DispId(106)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(106)] get; }
        /// <summary>
        /// Style can come back as msoShadowStyleMixed (-2) when the text that was read has parts
        /// with different shadow styles.
        /// </summary>
        [DispId(107)]
        MsoShadowStyle Style { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(107)] get; }
        [DispId(108)]
        float Blur { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(108)] get; }
        [DispId(109)]
        float Size { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(109)] get; }
        [DispId(110)]
        MsoTriState RotateWithShape { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(110)] get; }
    }


    [Guid("000C0353-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface LanguageSettings : _IMsoDispObj
    {
        /// <summary>
        /// IndexerName gives the indexer the name LanguageID for COM, while C# still calls it as
        /// settings[MsoAppLanguageID.msoLanguageIDUI]. With msoLanguageIDUI (2) the int returned is
        /// the locale id of the user interface language, for example 1033 for English (United
        /// States).
        /// </summary>
        [IndexerName("LanguageID")]
        [DispId(1)]
        int this[[In] MsoAppLanguageID Id] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1)] get; }
    }

    /// <summary>
    /// DefaultMember("Text") matches DispId 0 on Text, so a late-bound read of the range object
    /// itself yields its text.
    /// </summary>
    [DefaultMember("Text")]
    [Guid("000C0397-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface TextRange2 : _IMsoDispObj
    {
        [DispId(0)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0)] get; }
        /// <summary>
        /// Count counts the pieces that this range was taken as, while Length counts the characters
        /// of Text.
        /// </summary>
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1)] get; }
        [DispId(10)]
        ParagraphFormat2 ParagraphFormat { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(10)] get; }
        [DispId(11)]
        Font2 Font { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(11)] get; }
        /// <summary>
        /// A range that holds "Hello" reports Length 5; an empty range reports 0 and an empty Text.
        /// </summary>
        [DispId(12)]
        int Length { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(12)] get; }
        /// <summary>
        /// BoundLeft, BoundTop, BoundWidth and BoundHeight give the rectangle that the laid-out
        /// text covers, in points. They change with font size and wrapping even when the shape's
        /// own size does not.
        /// </summary>
        [DispId(14)]
        float BoundLeft { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(14)] get; }
        [DispId(15)]
        float BoundTop { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(15)] get; }
        [DispId(16)]
        float BoundWidth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(16)] get; }
        [DispId(17)]
        float BoundHeight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(17)] get; }
    }

    /// <summary>
    /// Leads into a shape's text. The margins and anchors describe the box that the text sits in,
    /// and TextRange (DispId 114) is the one way on to the characters and their fonts and
    /// paragraphs.
    /// </summary>
    [Guid("000C0398-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface TextFrame2 : _IMsoDispObj
    {
        /// <summary>
        /// The four margins are the inset, in points, between the edge of the shape and the area
        /// where the text is laid out.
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
        /// <summary>
        /// Compare with msoAnchorTop (1) or msoAnchorMiddle (3); any other anchor arrives as an
        /// unnamed int.
        /// </summary>
        [DispId(106)]
        MsoVerticalAnchor VerticalAnchor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(106)] get; }
        /// <summary>
        /// This WordWrap belongs to the whole frame; ParagraphFormat2.WordWrap has its own DispId
        /// (19) and is read separately.
        /// </summary>
        [DispId(110)]
        MsoTriState WordWrap { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(110)] get; }
        [DispId(111)]
        MsoAutoSize AutoSize { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(111)] get; }
        [DispId(114)]
        TextRange2 TextRange { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(114)] get; }
    }

    /// <summary>
    /// Read from TextRange2.ParagraphFormat. When the range spans several paragraphs whose settings
    /// differ, the tri-state properties can return msoTriStateMixed (-2).
    /// </summary>
    [Guid("000C0399-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ParagraphFormat2 : _IMsoDispObj
    {
        [DispId(2)]
        MsoParagraphAlignment Alignment { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
        /// <summary>
        /// Bullet returns the bullet settings of the paragraphs as a BulletFormat2.
        /// </summary>
        [DispId(4)]
        BulletFormat2 Bullet { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(4)] get; }
        [DispId(7)]
        MsoTriState HangingPunctuation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(7)] get; }
        /// <summary>
        /// The three LineRule flags tell whether SpaceAfter, SpaceBefore and SpaceWithin are
        /// counted in lines (msoTrue) or in points (msoFalse). For example, SpaceWithin 1.5 with
        /// LineRuleWithin msoTrue is one-and-a-half line spacing, while the same 1.5 with msoFalse
        /// is a gap of 1.5 points.
        /// </summary>
        [DispId(10)]
        MsoTriState LineRuleAfter { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10)] get; }
        [DispId(11)]
        MsoTriState LineRuleBefore { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        [DispId(12)]
        MsoTriState LineRuleWithin { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(12)] get; }
        [DispId(14)]
        float SpaceAfter { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(14)] get; }
        [DispId(15)]
        float SpaceBefore { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(15)] get; }
        [DispId(16)]
        float SpaceWithin { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(16)] get; }
        [DispId(18)]
        MsoTextDirection TextDirection { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(18)] get; }
        [DispId(19)]
        MsoTriState WordWrap { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(19)] get; }
    }

    /// <summary>
    /// Text font settings. Bold, Italic, Subscript and Superscript are tri-states, so a range that
    /// mixes bold and plain text reads Bold as -2 and not as true or false.
    /// </summary>
    [Guid("000C039A-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface Font2 : _IMsoDispObj
    {
        [DispId(2)]
        MsoTriState Bold { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
        [DispId(3)]
        MsoTriState Italic { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(3)] get; }
        [DispId(5)]
        MsoTextCaps Caps { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(5)] get; }
        /// <summary>
        /// BaselineOffset goes with Subscript and Superscript: raised text has a positive offset
        /// and lowered text a negative one.
        /// </summary>
        [DispId(7)]
        float BaselineOffset { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(7)] get; }
        /// <summary>
        /// Size is the font size in points.
        /// </summary>
        [DispId(9)]
        float Size { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(9)] get; }
        [DispId(11)]
        MsoTextUnderlineType UnderlineStyle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        /// <summary>
        /// Shadow and UnderlineColor return further dispatch objects, each read with its own calls.
        /// </summary>
        [DispId(19)]
        ShadowFormat Shadow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(19)] get; }
        [DispId(21)]
        ColorFormat UnderlineColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(21)] get; }
        [DispId(25)]
        MsoTriState Subscript { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(25)] get; }
        [DispId(26)]
        MsoTriState Superscript { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(26)] get; }
        [DispId(28)]
        MsoTriState Embeddable { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(28)] get; }
        [DispId(29)]
        MsoTriState Embedded { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(29)] get; }
        /// <summary>
        /// A font keeps separate face names for Latin, complex-script, East Asian and other
        /// characters, so the face shown for a given character can come from a different one of
        /// these four.
        /// </summary>
        [DispId(31)]
        string NameAscii { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(31)] get; }
        [DispId(32)]
        string NameComplexScript { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(32)] get; }
        [DispId(33)]
        string NameFarEast { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(33)] get; }
        [DispId(34)]
        string NameOther { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(34)] get; }
        /// <summary>
        /// Name is declared after DispIds 31 to 34 but is still called by DispId 30, because a
        /// dispatch-only interface finds a member by its number and not by its place in the list.
        /// </summary>
        [DispId(30)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(30)] get; }
    }

    /// <summary>
    /// Reached through ParagraphFormat2.Bullet. Character holds the bullet symbol as a character
    /// code, for example 8226 for U+2022 "•".
    /// </summary>
    [Guid("000C03B9-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface BulletFormat2 : _IMsoDispObj
    {
        [DispId(2)]
        int Character { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
        [DispId(3)]
        Font2 Font { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(3)] get; }
        [DispId(4)]
        int Number { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(4)] get; }
        /// <summary>
        /// RelativeSize scales the bullet against the text: 1 is the same size and 0.5 is half.
        /// </summary>
        [DispId(6)]
        float RelativeSize { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(6)] get; }
        [DispId(7)]
        int StartValue { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(7)] get; }
        [DispId(8)]
        MsoNumberedBulletStyle Style { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(8)] get; }
        [DispId(9)]
        MsoBulletType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(9)] get; }
        /// <summary>
        /// When UseTextColor or UseTextFont is msoTrue, the bullet takes its color or font from the
        /// paragraph text instead of from its own Font.
        /// </summary>
        [DispId(10)]
        MsoTriState UseTextColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10)] get; }
        [DispId(11)]
        MsoTriState UseTextFont { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(11)] get; }
        [DispId(12)]
        MsoTriState Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(12)] get; }
    }

    /// <summary>
    /// Radius is the width of the feathered edge in points. Type has no named values here, so it
    /// reads as a plain number.
    /// </summary>
    [Guid("000C03BC-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface SoftEdgeFormat : _IMsoDispObj
    {
        [DispId(1)]
        MsoSoftEdgeType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1)] get; }
        [DispId(2)]
        float Radius { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
    }


    [Guid("000C03BD-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface GlowFormat : _IMsoDispObj
    {
        /// <summary>
        /// Color is declared before Radius although its DispId is higher; each is still called by
        /// its own DispId.
        /// </summary>
        [DispId(2)]
        ColorFormat Color { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(2)] get; }
        [DispId(1)]
        float Radius { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1)] get; }
        /// <summary>
        /// Transparency runs from 0 for an opaque glow to 1 for an invisible one.
        /// </summary>
        [DispId(3)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(3)] get; }
    }

    [Guid("000C03BE-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface ReflectionFormat : _IMsoDispObj
    {
        /// <summary>
        /// Type equal to msoReflectionTypeNone (0) means the object shows no reflection, and
        /// Transparency, Size, Offset and Blur then describe nothing visible.
        /// </summary>
        [DispId(1)]
        MsoReflectionType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1)] get; }
        [DispId(2)]
        float Transparency { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(2)] get; }
        [DispId(3)]
        float Size { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(3)] get; }
        [DispId(4)]
        float Offset { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(4)] get; }
        [DispId(5)]
        float Blur { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(5)] get; }
    }
}
