/*
 * Gives the PowerPoint constants used by the interop interfaces as typed enums. Each value is
 * passed to PowerPoint as a plain integer, so every number must equal PowerPoint's own constant,
 * and gaps such as 1, 2, 4 in PpParagraphAlignment must not be closed up.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAutoSize
    {
        /// <summary>
        /// The only negative member; a switch over AutoSize needs a case for it as well as for the
        /// two others.
        /// </summary>
        ppAutoSizeMixed = -2,
        ppAutoSizeNone = 0,
        ppAutoSizeShapeToFitText = 1,
    }

    public enum PpBulletType
    {
        ppBulletNone = 0,
    }

    public enum PpEntryEffect
    {
        ppEffectNone = 0,
    }

    public enum PpExportMode
    {
        ppRelativeToSlide = 1,
    }

    public enum PpParagraphAlignment
    {
        ppAlignLeft = 1,
        ppAlignCenter = 2,
        ppAlignJustify = 4,
    }

    public enum PpPasteDataType
    {
        ppPasteDefault = 0,
        ppPastePNG = 6,
    }

    public enum PpPlayerState
    {
        /// <summary>
        /// ppPlaying is 0, so a default-initialized PpPlayerState reads as ppPlaying, not
        /// ppStopped.
        /// </summary>
        ppPlaying = 0,
        ppPaused = 1,
        ppStopped = 2,
        ppNotReady = 3,
    }

    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11,
    }

    public enum PpSelectionType
    {
        ppSelectionNone = 0,
        ppSelectionShapes = 2,
        ppSelectionText = 3,
    }

    public enum PpShapeFormat
    {
        ppShapeFormatPNG = 2,
    }

    public enum PpSlideLayout
    {
        ppLayoutBlank = 12,
    }

    public enum PpSlideShowPointerType
    {
        ppSlideShowPointerArrow = 1,
        ppSlideShowPointerAutoArrow = 4,
    }

    public enum PpSlideShowRangeType
    {
        ppShowAll = 1,
    }

    public enum PpSlideShowState
    {
        ppSlideShowDone = 5,
    }

    public enum PpSlideSizeType
    {
        ppSlideSizeOnScreen16x10 = 16,
    }

    public enum PpViewType
    {
        ppViewSlide = 1,
        ppViewNormal = 9,
    }

    public enum PpWindowState
    {
        ppWindowMinimized = 2,
    }
}
