/*
 * Model classes for slide content: text lines and paragraphs with their bounds and HTML; fill,
 * border and shadow styling; a board that owns a list of shapes; and a holder that pairs model
 * slides and shapes with PowerPoint interop objects. Apart from Shadow's equality check,
 * RemarkRichBoard's list setup and UserState's constructor, the classes only hold properties.
 */
using System;
using System.Collections.Generic;

namespace Rain.PPTalk
{
    /// <summary>
    /// Line keeps only a bounding box and an HTML string; Paragraph groups these in its Lines list.
    /// </summary>
    public class Line
    {
        public Bound Bound { get; set; }

        public string Html { get; set; }

    }

    /// <summary>
    /// Colours here are strings rather than numbers, and visibility is the property spelled Visble.
    /// </summary>
    public class Fill
    {
        public string BackColor { get; set; }
        public float Transparency { get; set; }
        public bool Visble { get; set; }
    }
    public class Border
    {
        public string DashStyle { get; set; }
        public string BackColor { get; set; }
        public bool Visble { get; set; }
        public float Weight { get; set; }
    }

    public class Shadow : IEquatable<Shadow>
    {
        public string ForeColor { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float Blur { get; set; }
        public string Style { get; set; }

        /// <summary>
        /// Value equality over all five properties. The floats are compared exactly, so offsets 1.0
        /// and 1.0000001 count as different. A null argument returns false.
        /// </summary>
        public bool Equals(Shadow other)
        {
            if (other == null) return false;

            return Style == other.Style && ForeColor == other.ForeColor && Blur == other.Blur &&
                   OffsetX == other.OffsetX && OffsetY == other.OffsetY;
        }
    }

    public class RemarkRichBoard : RemarkRichBoardBase
    {
        /// <summary>
        /// A public field rather than a property, so callers may replace the list as well as add to
        /// it.
        /// </summary>
        public List<Shape> Shapes;

        /// <summary>
        /// Starting with an empty list lets callers add shapes straight away without a null check.
        /// </summary>
        public RemarkRichBoard()
        {
            Shapes = new List<Shape>();
        }

    }

    public class Paragraph
    {
        /// <summary>
        /// ParagraphNumber and Bound, like the four spacing values, have no NullValueHandling
        /// attribute and are always serialized: Bound as null if unset, the numbers as 0.
        /// </summary>
        public int ParagraphNumber { get; set; }
        public Bound Bound { get; set; }

        /// <summary>
        /// Text, Symbol, Number
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Type { get; set; }

        /// <summary>
        /// 对齐方式  
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Style { get; set; }

        /// <summary>
        /// 是否编号
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsNumber { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Number { get; set; }


        /// <summary>
        /// 符号显示字符字体
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public FontEx BulletFont { get; set; }

        /// <summary>
        /// 符号位置及大小
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Bound BulletBound { get; set; }

        /// <summary>
        /// 自动间距
        /// </summary>
        public bool SpaceLine { get; set; }
        /// <summary>
        /// 段前
        /// </summary>
        public float SpaceBefore { get; set; }
        /// <summary>
        /// 段后
        /// </summary>
        public float SpaceAfter { get; set; }
        /// <summary>
        /// 行距
        /// </summary>
        public float SpaceWithin { get; set; }
        /// <summary>
        /// Lines is omitted when null but written as [] when empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<Line> Lines { get; set; }


        /// <summary>
        /// 符号显示字符
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Character { get; set; }

        /// <summary>
        /// 符号HTML
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BulletHtml { get; set; }
    }


    /// <summary>
    /// An internal bundle, fixed at construction by private setters, that ties a model Cards, Slide
    /// and Shape to interop Slide and Shape objects. Code can then carry both views of a slide
    /// element as one value.
    /// </summary>
    class UserState
    {
        public UserState(Cards cards, Slide slide, Microsoft.Office.Interop.PowerPoint.Slide pptSlide, Shape shape, Microsoft.Office.Interop.PowerPoint.Shape pptShape)
        {
            Cards = cards;
            Slide = slide;
            PPTSlide = pptSlide;
            Shape = shape;
            PPTShape = pptShape;
        }

        public Cards Cards { get; private set; }
        public Slide Slide { get; private set; }
        public Microsoft.Office.Interop.PowerPoint.Slide PPTSlide { get; private set; }
        public Shape Shape { get; private set; }
        public Microsoft.Office.Interop.PowerPoint.Shape PPTShape { get; private set; }
    }

}
