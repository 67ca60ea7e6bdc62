/*
 * Wraps a PowerPoint interop shape as an uploadable record of its position, size, stacking order
 * and rotation, serialized with Newtonsoft while the interop objects and local path are left out.
 * The constructor copies the shape's geometry, then CalBoundary widens that box to cover glow,
 * reflection, shadow, overflowing text and a minimum line footprint. Each effect is measured in
 * its own try block, so an unreadable property only skips that effect. Export later writes the
 * shape to a PNG, zeroing the live shape's rotation for the export and then restoring the Rotation
 * captured at construction.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace Rain.PPTalk
{
    /// <summary>
    /// 形状
    /// </summary>
    public class Shape: IUploadable
    {

        public const int INDEX_INFO_HIDDEN = -1;

        /// <summary>
        /// 原始形状
        /// </summary>
        [JsonIgnore]
        public Microsoft.Office.Interop.PowerPoint.Shape PPTShape { get; set; }

        /// <summary>
        /// The slide that owns the shape; Export needs it to be non-null to paste a picture copy of
        /// semi-transparent freeforms, and otherwise exports the shape directly.
        /// </summary>
        [JsonIgnore]
        public Microsoft.Office.Interop.PowerPoint.Slide PPTSlide;
        
        /// <summary>
        /// 宽度
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// 形状左边界在页面中的位置
        /// </summary>
        public float Left { get; set; }

        /// <summary>
        /// 形状上边界在页面中的位置
        /// </summary>
        public float Top { get; set; }

        /// <summary>
        /// 形状的堆叠顺序。
        /// </summary>
        public int ZOrderPosition { get; set; }

        /// <summary>
        /// 旋转角度，顺时针为正，逆时针为负，取值在(-360, 360)之间
        /// </summary>
        public float Rotation { get; set; }

        /// <summary>
        /// 图片的URL
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// 所在幻灯片的编号
        /// </summary>
        [JsonIgnore]
        public int SlideIndex { get; set; }
        
        public Shape(Microsoft.Office.Interop.PowerPoint.Shape pptShape, Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            PPTShape = pptShape;
            PPTSlide = slide;
            Width = pptShape.Width;
            Height = pptShape.Height;
            Left = pptShape.Left;
            Top = pptShape.Top;
            Rotation = pptShape.Rotation;
            ZOrderPosition = pptShape.ZOrderPosition;
            
            // Runs after the raw geometry is copied, because CalBoundary only grows or shifts
            // these values.
            CalBoundary(pptShape);
        }

        private void CalBoundary(Microsoft.Office.Interop.PowerPoint.Shape pptShape)
        {
            try
            {
                // OLE objects and charts keep their raw size; if reading Type throws, the catch
                // lets the effect calculations run anyway.
                if (pptShape.Type == MsoShapeType.msoEmbeddedOLEObject ||
                    pptShape.Type == MsoShapeType.msoLinkedOLEObject ||
                    pptShape.Type == MsoShapeType.msoOLEControlObject ||
                    pptShape.Type == MsoShapeType.msoChart)
                {
                    return;
                }
            }
            catch { }
            
            
            // The unexpanded size; reflection and shadow are measured from it, so they do not add
            // onto growth from glow and only take effect when they are larger.
            float orgW = pptShape.Width;
            float orgH = pptShape.Height;

            #region 辉光效果计算

            try
            {
                // Placeholders are skipped; when the app version value is at least 14, glow counts
                // only if its transparency reads within 0 to 1, while WPP is accepted without that
                // check.
                if (pptShape.Type != MsoShapeType.msoPlaceholder && pptShape.Glow.Radius > 0)
                {
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP || 
                        ((int)Globals.ThisAddIn.AppVersion >= 14 && pptShape.Glow.Transparency <= 1 && pptShape.Glow.Transparency >= 0))
                    {
                        //excel/word 辉光透明值无法获取

                        Height += pptShape.Glow.Radius * 2;
                        Width += pptShape.Glow.Radius * 2;

                        // Glow spreads equally on every side: radius 5 on a 100×40 shape at
                        // (10,10) gives 110×50 at (5,5).
                        Left -= pptShape.Glow.Radius;
                        Top -= pptShape.Glow.Radius;
                    }
                }
            }
            catch
            { }
            
            #endregion

            #region 倒影效果计算

            try
            {
                if (pptShape.Type != MsoShapeType.msoPlaceholder && pptShape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone)
                {
                    //还有透明效果
                    if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP || 
                        ((int)Globals.ThisAddIn.AppVersion >= 14 && pptShape.Reflection.Transparency <= 1 && pptShape.Reflection.Transparency >= 0))
                    {
                        //excel/word 偏移量无法获取

                        float ReflectionOffset = 0;

                        //计算倒影效果的高度
                        if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP || (int)Globals.ThisAddIn.AppVersion >= 14)
                        {
                            ReflectionOffset = pptShape.Reflection.Offset;
                        }
                        // The box grows downward only, since Top is unchanged, to twice the
                        // original height plus the offset: orgH 50 with offset 4 gives 104, which
                        // is kept only if it exceeds the current Height.
                        float newH = orgH * 2 + ReflectionOffset;
                        if (newH > Height) Height = newH;
                    }
                }
            }
            catch
            { }

            #endregion

            #region 阴影效果计算

            try
            {
                // A shadow counts only when its type is non-zero and its transparency reads within
                // 0 to 1; an offset that is not above the bound checked below is ignored.
                if ((int)pptShape.Shadow.Type != 0 && pptShape.Shadow.Transparency <= 1 && pptShape.Shadow.Transparency >= 0)
                {
                    if (pptShape.Shadow.OffsetX > -2147483647)
                    {
                        float newW = orgW + Math.Abs(pptShape.Shadow.OffsetX);
                        if (newW > Width)
                        {
                            Width = newW;
                        }
                        // A negative offset places the shadow before the shape, so the box moves
                        // as well: orgW 100 with OffsetX -6 gives Width 106 and reduces Left by 6.
                        if (pptShape.Shadow.OffsetX < 0)
                        {
                            Left += pptShape.Shadow.OffsetX;
                        }
                    }
                    if (pptShape.Shadow.OffsetY > -2147483647)
                    {
                        float newH = orgH + Math.Abs(pptShape.Shadow.OffsetY);
                        if (newH > Height)
                        {
                            Height = newH;
                        }
                        if (pptShape.Shadow.OffsetY < 0)
                        {
                            Top += pptShape.Shadow.OffsetY;
                        }
                    }
                }
            }
            catch
            { }

            #endregion

            #region 文本框最小高度计算

            try
            {
                // Text frames that resize the shape to fit their text are skipped; of the rest,
                // only None and Mixed autosize are measured.
                if (pptShape.HasTextFrame == MsoTriState.msoTrue &&
                pptShape.TextFrame.HasText == MsoTriState.msoTrue &&
                pptShape.TextFrame.AutoSize != PpAutoSize.ppAutoSizeShapeToFitText)
                {
                    //Height是BoundHeight的底线

                    //确保文本高度计算时不旋转
                    try
                    {
                        // Rotation is cleared first so BoundHeight is measured unrotated, and it
                        // is restored afterwards from the Rotation captured in the constructor.
                        if (this.Rotation != 0) pptShape.Rotation = 0;
                    }
                    catch { }

                    if (pptShape.TextFrame.AutoSize == PpAutoSize.ppAutoSizeNone)
                    {
                        // Height is raised to the trimmed text's bound height only when the
                        // untrimmed text overflows the shape, and it is never lowered.
                        if (pptShape.TextFrame.TextRange.BoundHeight > pptShape.Height)
                        {
                            //文本框没有启用自动调整内部尺寸，则判断文本是否出现溢出，若溢出则计算并调整卡片高度
                            TextRange tr = pptShape.TextFrame.TextRange.TrimText();

                            if (this.Height < tr.BoundHeight)
                            {
                                this.Height = tr.BoundHeight;
                            }
                        }
                    }
                    else if (pptShape.TextFrame.AutoSize == PpAutoSize.ppAutoSizeMixed)
                    {
                        if (pptShape.TextFrame.TextRange.BoundHeight > pptShape.Height)
                        {
                            //文本框仅启用字体字串自适应，则判断文本是否出现溢出，若溢出则计算并调整卡片高度
                            TextRange tr = pptShape.TextFrame.TextRange.TrimText();

                            if (this.Height < tr.BoundHeight)
                            {
                                this.Height = tr.BoundHeight;
                            }
                        }
                    }

                    //恢复旋转，确保以后的边界计算
                    try
                    {
                        if (this.Rotation != pptShape.Rotation) pptShape.Rotation = this.Rotation;
                    }
                    catch { }
                }
            }
            catch
            { }

            #endregion

            #region 线形最小占位计算

            try
            {
                float pen = pptShape.Line.Weight;

                // A positive line weight sets a minimum box of three pen widths by four, with the
                // pen floored at 2: a weight of 0.5 gives at least 6 wide and 8 high, so a line
                // whose Height is 0 still ends up 8 high.
                if (pen > 0)
                {
                    //实际上在 WPS 中，最小可以设置为 0.25pt。为了保险起见还是写作 pen > 2。
                    if (pen < 2)
                    {
                        pen = 2;
                    }

                    if (this.Width < pen * 3)
                    {
                        this.Width = pen * 3;
                    }
                    if (this.Height < pen * 4)
                    {
                        this.Height = pen * 4;
                    }
                }
            }
            catch { }
            #endregion
        }

        /// <summary>
        /// 本地路径
        /// </summary>
        [JsonIgnore]
        public string LocalPath
        {
            get; set;
        }

        /// <summary>
        /// Writes the live shape to a PNG file at path relative to the slide; callers handle
        /// rotation.
        /// </summary>
        private void ExportPic(string path)
        {
            PPTShape.Export(path, PpShapeFormat.ppShapeFormatPNG, 0, 0, PpExportMode.ppRelativeToSlide);
        }

        /// <summary>
        /// 将形状导出为图片
        /// </summary>
        public bool Export(string path)
        {
            // The paste-based path needs a host app and a slide to paste onto; when either is
            // missing, or anything in that path throws, control falls through to the direct export
            // below.
            if (Globals.ThisAddIn.AppVersion > ThisAddIn.ApplicationVersion.None && PPTSlide != null)
            {
                try
                {
                    // For semi-transparent freeforms the shape is copied to the clipboard with
                    // rotation zeroed and pasted onto the same slide as a PNG picture, and that
                    // picture is exported and then deleted so the slide is left as it was.
                    if (PPTShape.Type == MsoShapeType.msoFreeform && PPTShape.Fill.Transparency != 0)
                    {
                        //如果是半透明自由曲线，则将会导致导出时背景变黑（在WPS中会补偿半个笔触的宽度，导致背景变黑）

                        //解决方法是使用粘贴图片方式导出

                        System.Windows.Clipboard.Clear();
                        if (PPTShape.Rotation != 0)
                        {
                            PPTShape.Rotation = 0;
                            PPTShape.Copy();
                            PPTShape.Rotation = this.Rotation;
                        }
                        else
                        {
                            PPTShape.Copy();
                        }
                        Microsoft.Office.Interop.PowerPoint.Shape uploadS = PPTSlide.Shapes.PasteSpecial(PpPasteDataType.ppPastePNG)[1];
                        uploadS.Export(path, PpShapeFormat.ppShapeFormatPNG, 0, 0, PpExportMode.ppRelativeToSlide);
                        uploadS.Delete();

                        return true;
                    }
                }
                catch
                {
                    //需要确保旋转无误
                    if (PPTShape.Rotation != this.Rotation) PPTShape.Rotation = this.Rotation;
                }
            }
            // Success is judged by whether a file exists at path after the export; an exception
            // leaves it false after the rotation is put back.
            bool flag = false;
            try
            {
                //确保导出时无旋转
                if (PPTShape.Rotation != 0)
                {
                    // Rotation is zeroed for the export and then set back to the constructor's
                    // Rotation, not to whatever value it had just before.
                    PPTShape.Rotation = 0;
                    ExportPic(path);
                    PPTShape.Rotation = this.Rotation;
                }
                else
                {
                    ExportPic(path);
                }

                if (System.IO.File.Exists(path))
                {
                    flag = true;
                }
            }
            catch
            {
                //需要确保旋转无误
                if (PPTShape.Rotation != this.Rotation) PPTShape.Rotation = this.Rotation;
            }
            
            return flag;
        }
    }
}
