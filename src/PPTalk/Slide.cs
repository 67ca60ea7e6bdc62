/*
 * Wraps a PowerPoint interop slide as a card whose JSON attributes control which properties get
 * serialized, and renders that slide to a PNG image. Before exporting, Export hides the attached
 * problem's correct answer and, on slides tagged METADATA, one visible tip shape. A finally block
 * shows the correct answer again.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace Rain.PPTalk
{
    public class Slide : Card, IUploadable
    {
        private Microsoft.Office.Interop.PowerPoint.Slide pptSlide;
        private Cards cards;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Rain.Problem.RainProblem Problem;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ID { get; set; }

        /// <summary>
        /// With DefaultValue(-1) and DefaultValueHandling.Ignore, a value of -1 is left out of the
        /// JSON; LayoutIndex below works the same way.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(-1)]
        public int MasterIndex
        {
            get;
            set;
        }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(-1)]
        public int LayoutIndex
        {
            get;
            set;
        }

        [JsonIgnore]
        public override int Index
        {
            get;
            set;
        }

        public Background Background { get; set; }

        [JsonIgnore]
        public string LocalPath { get; set; }

        /// <summary>
        /// Serialized under the JSON name "Cover" rather than URL.
        /// </summary>
        [JsonProperty("Cover")]
        public string URL
        {
            get;
            set;
        }

        [JsonIgnore]
        public int SlideIndex
        {
            get;
            set;
        }
        
        public Slide(Microsoft.Office.Interop.PowerPoint.Slide pptSlide, Cards cards)
        {
            this.pptSlide = pptSlide;
            this.cards = cards;
            ID = null;
            Problem = null;
            // Sized to the interop slide's current shape count; the list starts empty.
            Shapes = new List<Shape>(pptSlide.Shapes.Count);
        }

        public Microsoft.Office.Interop.PowerPoint.Slide GetPPTSlide()
        {
            return pptSlide;
        }

        public bool Export(string path)
        {
            try
            {
                if (Problem != null)
                {
                    Problem.HideCorrectAnswer();
                }
                if (!string.IsNullOrEmpty(PPTTagUtils.GetSlideTag(this.pptSlide, "METADATA")))
                {
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape ppDragDropShape in this.pptSlide.Shapes)
                    {
                        // Only the first visible shape tagged RAINCOURSEWARETIP is hidden, because
                        // the loop breaks after it.
                        if (!string.IsNullOrEmpty(PPTTagUtils.GetShapeTag(ppDragDropShape, "RAINCOURSEWARETIP")) && (ppDragDropShape.Visible == (MsoTriState.msoTrue)))
                        {
                            ppDragDropShape.Visible = (MsoTriState.msoFalse);
                            break;
                        }
                    }
                }
                // Width is 128 pixels, or 512 for the first slide, and height keeps the layout's
                // aspect ratio: a 960x540 layout gives 72 pixels, or 288 for slide one.
                int magnification = (pptSlide.SlideIndex == 1) ? 4 : 1;
                pptSlide.Export(path, "PNG", 128 * magnification, (int)(pptSlide.CustomLayout.Height * 128 / pptSlide.CustomLayout.Width * magnification));
                // A missing output file and any exception both return false instead of throwing.
                if (!File.Exists(path)) return false;
                return true;
            }
            catch { return false; }
            finally
            {
                if (Problem != null)
                {
                    try
                    {
                        // Errors here are swallowed so restoring the answer cannot change the
                        // returned result.
                        Problem.ShowCorrectAnswer();
                    }
                    catch { }
                }
            }
        }
    }
}
