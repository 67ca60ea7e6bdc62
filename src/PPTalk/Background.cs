/*
 * Describes a slide's background for JSON upload. A solid fill is stored as an HTML color, and
 * every other fill is treated as a picture that has to be rendered. Data picks the color or the
 * URL according to Type. Export renders a picture background by saving the sample slide as a PNG.
 * Before saving, it hides the slide's own shapes and, when the slide has its own fill, the master
 * shapes. In a finally block it restores exactly the visibility it changed.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Rain.PPTalk
{
    public class Background:IUploadable
    {
        public const string FILL_PICTURE = "FillPicture";
        public const string FILL_SOLID = "FillSolid";
        [JsonIgnore]
        public int Index { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Only Type, Data and Transparency reach the JSON. For a picture, Data is URL, which both
        /// constructors leave null until it is assigned.
        /// </summary>
        public string Data {
            get
            {
                switch(this.Type)
                {
                    case FILL_SOLID:
                        return this.Color;
                    case FILL_PICTURE:
                        return this.URL;
                    // An unrecognized Type serializes like a picture.
                    default:
                        return this.URL;
                }
            }
        }
        [JsonIgnore]
        public string URL { get; set; }
        [JsonIgnore]
        public string Color { get; set; }
        public float Transparency { get; set; }
        [JsonIgnore]
        public string LocalPath { get; set; }
        [JsonIgnore]
        public bool ExportRequired { get { return this.Type != FILL_SOLID; } }
        [JsonIgnore]
        public int SlideIndex { get; set; }
        private Microsoft.Office.Interop.PowerPoint.Slide sampleSlide;
        /// <summary>
        /// True only when built from a FillFormat. It decides whether Export hides the master's
        /// shapes.
        /// </summary>
        private bool _hasBackground;
        public Background(FillFormat background, Microsoft.Office.Interop.PowerPoint.Slide sample) 
        {
            this.sampleSlide = sample;
            _hasBackground = true;
            switch (background.Type)
            {
                case MsoFillType.msoFillSolid:
                    {
                        this.Type = FILL_SOLID;
                        // The fill's RGB is a Win32 packed value. For example, 255 (red in Win32
                        // byte order) becomes "#FF0000".
                        this.Color = ColorTranslator.ToHtml(ColorTranslator.FromWin32(background.ForeColor.RGB));
                        break;
                    }
                // Gradient, pattern, texture and any other fill type fall through here, so they
                // are captured by exporting an image.
                case MsoFillType.msoFillPicture:
                default:
                    {
                        this.Type = FILL_PICTURE;
                        break;
                    }
            }         
            this.Transparency = background.Transparency;
            this.URL = null;
        }
        /// <summary>
        /// For a slide without its own fill. Transparency starts at 1.0, and because _hasBackground
        /// is false, Export leaves the master's shapes visible so they show in the image.
        /// </summary>
        public Background(Microsoft.Office.Interop.PowerPoint.Slide sample)
        {
            this.sampleSlide = sample;
            _hasBackground = false;
            this.Type = FILL_PICTURE;
            this.Transparency = 1.0f;
            this.URL = null;
        }
        /// <summary>
        /// Returns false for solid fills or when an exception escapes, and true once the PNG has
        /// been written to path.
        /// </summary>
        public bool Export(string path)
        {
            if (!this.ExportRequired)
            {
                return false;
            }
            try
            {
                // The prior state is recorded so the finally block re-enables master shapes only
                // if they were on and were switched off here.
                bool originalMasterVisible = this.sampleSlide.DisplayMasterShapes == MsoTriState.msoTrue;
                if (_hasBackground && originalMasterVisible)
                {
                    this.sampleSlide.DisplayMasterShapes = MsoTriState.msoFalse;
                }
                // Range(Missing) covers all shapes. Its Visible reads msoTrue or msoFalse when all
                // shapes agree, and msoTriStateMixed otherwise. If the read throws, msoFalse
                // stays, so no shape is hidden or restored.
                MsoTriState originalMixed = MsoTriState.msoFalse;
                try
                {
                    originalMixed = this.sampleSlide.Shapes.Range(System.Type.Missing).Visible;
                }
                catch (Exception e) { }
                List<Microsoft.Office.Interop.PowerPoint.Shape> mixedShapes = null;
                if (originalMixed == MsoTriState.msoTrue) 
                {
                    {
                        try
                        {
                            this.sampleSlide.Shapes.Range(System.Type.Missing).Visible=MsoTriState.msoFalse;
                        }
                        catch (Exception e) { }                        
                    }
                }
                else if (originalMixed == MsoTriState.msoTriStateMixed) 
                {
                    // With mixed visibility, each visible shape is hidden one by one and recorded.
                    // Restoring then unhides only those and keeps originally hidden shapes hidden.
                    mixedShapes = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
                    // The COM Shapes collection is 1-based.
                    for (int i=1;i<=this.sampleSlide.Shapes.Count;i++)
                    {
                        var tempList = HideVisibleShapes(this.sampleSlide.Shapes[i]);
                        if(tempList != null && tempList.Count>0)
                        {
                            mixedShapes.AddRange(tempList);
                        }
                    }
                }
                try
                {
                    // The finally block restores visibility even if the export throws. The
                    // exception then reaches the outer catch, which returns false.
                    this.sampleSlide.Export(path, "PNG");
                }
                finally
                {
                    if (originalMixed == MsoTriState.msoTrue) 
                    {
                        try
                        {
                            this.sampleSlide.Shapes.Range(System.Type.Missing).Visible = MsoTriState.msoTrue;
                        }
                        catch (Exception e) { }
                    }
                    else if (originalMixed == MsoTriState.msoTriStateMixed 
                        && mixedShapes!=null && mixedShapes.Count>0)
                    {
                        foreach(var shape in mixedShapes)
                        {
                            shape.Visible = MsoTriState.msoTrue;
                        }
                    }
                    if (_hasBackground && originalMasterVisible)
                    {
                        this.sampleSlide.DisplayMasterShapes = MsoTriState.msoTrue;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        /// <summary>
        /// Recursively hides shapes and returns the ones it hid. A visible shape is hidden and
        /// returned. A mixed group is searched through its GroupItems. Hidden shapes and mixed
        /// non-groups yield an empty list. For example, a group with visible A and hidden B reads
        /// mixed, so A is hidden and [A] is returned.
        /// </summary>
        private List<Microsoft.Office.Interop.PowerPoint.Shape> HideVisibleShapes(Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            List<Microsoft.Office.Interop.PowerPoint.Shape> returnValue = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
            if (shape.Visible == MsoTriState.msoTrue)
            {
                returnValue.Add(shape);
                shape.Visible = MsoTriState.msoFalse;
            }
            else if (shape.Visible == MsoTriState.msoTriStateMixed && shape.Type == MsoShapeType.msoGroup)
            {
                for (int i = 1; i <= shape.GroupItems.Count; i++)
                {
                    var tempList = HideVisibleShapes(shape.GroupItems[i]);
                    if (tempList != null && tempList.Count > 0)
                    {
                        returnValue.AddRange(tempList);
                    }
                }
            }
            return returnValue;
        }
    }
}
