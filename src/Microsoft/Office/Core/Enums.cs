/*
 * Names the Office core values that the dispatch properties in this namespace return, so a caller
 * can compare FillFormat.Type, TextFrame2.VerticalAnchor or MsoTriState results against a constant
 * instead of a raw number. Each enum keeps the default int base type, and a value read through COM
 * is that integer taken as the enum. An enum that names nothing here still types its property, and
 * a value read through it prints as a bare number.
 */
namespace Microsoft.Office.Core
{
    public enum MsoAppLanguageID
    {
        msoLanguageIDUI = 2,
    }

    public enum MsoArrowheadLength
    {
    }

    public enum MsoArrowheadStyle
    {
    }

    public enum MsoArrowheadWidth
    {
    }

    public enum MsoAutoShapeType
    {
        /// <summary>
        /// These numbers must equal the type library's values, because dispatch hands over only the
        /// integer; a changed value would no longer match what Office returns.
        /// </summary>
        msoShapeRectangle = 1,
        msoShapeRoundedRectangle = 5,
        msoShapeOval = 9,
    }

    public enum MsoAutoSize
    {
    }

    public enum MsoBevelType
    {
    }

    public enum MsoBulletType
    {
    }

    public enum MsoExtrusionColorType
    {
    }

    public enum MsoFillType
    {
        msoFillSolid = 1,
        msoFillPicture = 6,
    }

    public enum MsoGradientColorType
    {
    }

    public enum MsoGradientStyle
    {
    }

    public enum MsoHorizontalAnchor
    {
        msoAnchorNone = 1,
        msoAnchorCenter = 2,
    }

    public enum MsoLightRigType
    {
    }

    public enum MsoLineDashStyle
    {
    }

    public enum MsoLineStyle
    {
    }

    public enum MsoNumberedBulletStyle
    {
    }

    public enum MsoOrientation
    {
        msoOrientationVertical = 2,
    }

    public enum MsoParagraphAlignment
    {
    }

    public enum MsoPatternType
    {
    }

    public enum MsoPresetCamera
    {
    }

    public enum MsoPresetExtrusionDirection
    {
    }

    public enum MsoPresetGradientType
    {
    }

    public enum MsoPresetLightingDirection
    {
    }

    public enum MsoPresetMaterial
    {
    }

    public enum MsoPresetTexture
    {
    }

    public enum MsoPresetThreeDFormat
    {
    }

    public enum MsoReflectionType
    {
        msoReflectionTypeNone = 0,
    }

    public enum MsoShadowType
    {
    }

    public enum MsoShapeType
    {
        /// <summary>
        /// A value that falls between the named numbers, for example 8 or 9, still arrives as an
        /// int cast to MsoShapeType and matches none of these names.
        /// </summary>
        msoChart = 3,
        msoFreeform = 5,
        msoGroup = 6,
        msoEmbeddedOLEObject = 7,
        msoLinkedOLEObject = 10,
        msoOLEControlObject = 12,
        msoPicture = 13,
        msoPlaceholder = 14,
        msoMedia = 16,
        msoSmartArt = 24,
    }

    public enum MsoShadowStyle
    {
        msoShadowStyleMixed = -2,
    }

    public enum MsoSoftEdgeType
    {
    }

    public enum MsoTextCaps
    {
    }

    public enum MsoTextDirection
    {
    }

    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1,
    }

    public enum MsoTextUnderlineType
    {
    }

    public enum MsoTextureType
    {
    }

    public enum MsoTriState
    {
        /// <summary>
        /// Office booleans follow the COM convention: true is -1 (all bits set), not 1, and -2
        /// reports a range whose parts differ. Test with == msoTrue rather than != msoFalse, so
        /// that a mixed result is not read as true.
        /// </summary>
        msoTriStateMixed = -2,
        msoTrue = -1,
        msoFalse = 0,
    }

    public enum MsoVerticalAnchor
    {
        msoAnchorTop = 1,
        msoAnchorMiddle = 3,
    }

    public enum MsoZOrderCmd
    {
        msoBringToFront = 0,
        msoSendToBack = 1,
    }
}
