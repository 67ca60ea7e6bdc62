/*
 * Wraps one PowerPoint shape used as an answer bullet, keeping its correct/wrong state in a shape
 * tag and its line weight and fill color in step with that state. Checked reads and normalizes the
 * tag; its setter redraws the shape through DrawBullet and then rewrites the tag.
 * ShowCorrectAnswer reveals the tagged state, while HideCorrectAnswer draws the bullet in the
 * wrong style. Label and the geometry properties read the live shape unless
 * SetPropertiesForJsonSerialize has cached a snapshot, so a serialized copy carries fixed values.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Rain.PaperGenerateTool;

namespace Rain.Problem
{
    public class Bullet
    {
        /// <summary>
        /// Style pairs used by DrawBullet and CheckBullet; a bullet counts as drawn correct only
        /// when both its line weight and its fill color match the correct pair.
        /// </summary>
        private static float LINEWEIGHT_CORRECT = 2.0f;
        private static float LINEWEIGHT_WRONG = 1.0f;
        private static int FILLCOLORRGB_CORRECT = 0x00FF00;
        private static int FILLCOLORRGB_WRONG = 0x808080;
        /// <summary>
        /// Null means Label falls back to the live Text; SetPropertiesForJsonSerialize fills or
        /// clears it.
        /// </summary>
        private string _label = null;
        private Shape bulletShape;
        [JsonIgnore]
        public string Text
        {
            // Reading has a side effect: text longer than one character is cut to its first
            // character and written back to the shape, e.g. "AB" becomes "A" both on the slide and
            // in the result.
            get
            {
                if (bulletShape.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    string text = bulletShape.TextFrame.TextRange.Text;
                    if (text.Length > 1)
                        text = bulletShape.TextFrame.TextRange.Text = (text.Substring(0, 1));
                    return text;
                }
                else return null;
            }
            set
            {
                // Only the first character is stored; a null or empty value throws from Substring.
                bulletShape.TextFrame.TextRange.Text = value.Substring(0, 1);
            }
        }

        public string Label
        {
            get
            {
                if (this._label == null)
                    return Text;
                else
                    return _label;
            }
        }
       
        /// <summary>
        /// The four geometry caches follow one rule: null reads the shape live, while a snapshot
        /// value is returned even if the shape has moved since.
        /// </summary>
        System.Nullable<float> _width = null;
        public float Width
        {
            get
            {
                if (!_width.HasValue)
                    return bulletShape.Width;
                else
                    return _width.Value;
            }
        }

        System.Nullable<float> _height = null;
        public float Height
        {
            get
            {
                if (!_height.HasValue)
                    return bulletShape.Height;
                else
                    return _height.Value;
            }
        }

        System.Nullable<float> _left = null;
        public float Left
        {
            get
            {
                if (!_left.HasValue)
                    return bulletShape.Left;
                else
                    return _left.Value;
            }
        }

        System.Nullable<float> _top = null;
        public float Top
        {
            get
            {
                if (!_top.HasValue)
                    return bulletShape.Top;
                else
                    return _top.Value;
            }
        }

        private bool _correctAnswerHidden = false;
        [JsonIgnore]
        public bool Checked
        {
            // Any tag other than Correct or Wrong, including a missing one, is rewritten as Wrong,
            // so merely reading Checked can change the shape's tags.
            get
            {
                string tag = PPTTagUtils.GetShapeTag(bulletShape, PPTTagUtils.BULLET_TAG);
                switch (tag)
                {
                    case "Correct":
                        return true;
                    case "Wrong":
                        return false;
                    default:
                        PPTTagUtils.SetShapeTag(bulletShape, PPTTagUtils.BULLET_TAG, "Wrong", IsRainCourseware);
                        return false;
                }
            }
            set
            {
                // Line and text colors are reset before redrawing, and the tag is written last so
                // it matches the style just drawn.
                bulletShape.Line.ForeColor.RGB = 0x000000;
                bulletShape.TextFrame.TextRange.Font.Color.RGB = (int)0xFFFFFF;
                this.DrawBullet(value);
                PPTTagUtils.SetShapeTag(bulletShape, PPTTagUtils.BULLET_TAG, value ? "Correct" : "Wrong", IsRainCourseware);
            }
        }

        [JsonIgnore]
        public bool IsRainCourseware { get; set; }

        public Bullet(Shape bulletShape, bool isRainCourseware)
        {
            this.IsRainCourseware = isRainCourseware;
            this.bulletShape = bulletShape;
            // The ProblemBullet tag is written only when the shape does not already carry it.
            if (PPTTagUtils.GetShapeTag(bulletShape, PPTTagUtils.PROBLEM_TAG) != "ProblemBullet")
                PPTTagUtils.SetShapeTag(bulletShape, PPTTagUtils.PROBLEM_TAG, "ProblemBullet", IsRainCourseware);
        }

        /// <summary>
        /// Touches each property only when it differs and returns true if anything was written;
        /// e.g. a bullet already at the correct weight but with another fill returns true after
        /// only its fill changes.
        /// </summary>
        private bool DrawBullet(bool right)
        {
            bool changed = false;
            if (right)
            {
                if (bulletShape.Line.Weight != LINEWEIGHT_CORRECT)
                {
                    bulletShape.Line.Weight = LINEWEIGHT_CORRECT;
                    changed = true;
                }
                if (bulletShape.Fill.ForeColor.RGB != FILLCOLORRGB_CORRECT)
                {
                    bulletShape.Fill.ForeColor.RGB = FILLCOLORRGB_CORRECT;
                    changed = true;
                }
            }
            else
            {
                if (bulletShape.Line.Weight != LINEWEIGHT_WRONG)
                {
                    bulletShape.Line.Weight = LINEWEIGHT_WRONG;
                    changed = true;
                }
                if (bulletShape.Fill.ForeColor.RGB != FILLCOLORRGB_WRONG)
                {
                    bulletShape.Fill.ForeColor.RGB = FILLCOLORRGB_WRONG;
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Only bullets tagged Correct are redrawn; the others keep their current style, which
        /// after HideCorrectAnswer is the wrong style.
        /// </summary>
        internal void ShowCorrectAnswer()
        {
            if (this.Checked)
                DrawBullet(true);
            _correctAnswerHidden = false;
        }

        /// <summary>
        /// Draws the wrong style regardless of the tag, which stays unchanged.
        /// </summary>
        internal void HideCorrectAnswer()
        {
            if (DrawBullet(false))
                _correctAnswerHidden = true;
        }

        /// <summary>
        /// Read-only counterpart of DrawBullet: true when the weight or fill differs from the
        /// requested style, i.e. when DrawBullet(right) would write something.
        /// </summary>
        public bool CheckBullet(bool right)
        {
            bool result = false;
            if (right)
            {
                if (bulletShape.Line.Weight != LINEWEIGHT_CORRECT ||
                    bulletShape.Fill.ForeColor.RGB != FILLCOLORRGB_CORRECT)
                    result = true;
            }
            else
            {
                if (bulletShape.Line.Weight != LINEWEIGHT_WRONG ||
                    bulletShape.Fill.ForeColor.RGB != FILLCOLORRGB_WRONG)
                    result = true;
            }
            return result;
        }

        [JsonIgnore]
        public Shape Shape { get { return bulletShape; } }

        /// <summary>
        /// With clear false, snapshots text and geometry into the caches read by Label, Width,
        /// Height, Left and Top; with clear true, drops them so those properties read the shape
        /// live again. Reading Text here can truncate the shape's text to one character.
        /// </summary>
        public void SetPropertiesForJsonSerialize(bool clear = false)
        {
            if (clear)
            {
                _label = null;
                _width = null; _height = null; _left = null; _top = null;
            }
            else
            {
                _label = Text;
                _width = bulletShape.Width;
                _height = bulletShape.Height;
                _left = bulletShape.Left;
                _top = bulletShape.Top;
            }
        }
    }
}
