/*
 * Holds the formatting of a text run as a plain value and compares two such values field by field.
 * Newtonsoft.Json skips the link range when it serializes or deserializes, but equality still
 * compares it.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;
using Rain.PPTalk;

namespace Rain
{
    public class FontEx:IEquatable<FontEx>
    {
        public string Name { set; get; }
        public float Size { set; get; }
        public int RGB { set; get; }
        public bool Bold { set; get; }
        public bool Underline { set; get; }
        public bool Superscript { set; get; }
        public bool Subscript { set; get; }
        /// <summary>
        /// Being ignored by JSON, LinkStart and LinkEnd read back as 0 after a deserialize.
        /// </summary>
        [JsonIgnore]
        public int LinkStart { set; get; }
        [JsonIgnore]
        public int LinkEnd { set; get; }
        public bool Italic { set; get; }
        public bool Strike { set; get; }
        public bool Symbol { set; get; }
        public Shadow Shadow { set; get; }

        /// <summary>
        /// A null argument gives false, not an exception.
        /// </summary>
        public bool Equals(FontEx other)
        {
            if (other == null)
            {
                return false;
            }
            // Size is compared exactly as a float. Two null shadows count as equal, and a non-null
            // shadow defers to Shadow.Equals.
            return 
                this.Name == other.Name &&
                this.Size == other.Size &&
                this.RGB == other.RGB &&
                this.Bold == other.Bold &&
                this.Underline == other.Underline &&
                this.Superscript == other.Superscript &&
                this.Subscript == other.Subscript &&
                this.LinkStart == other.LinkStart &&
                this.LinkEnd == other.LinkEnd &&
                 this.Italic == other.Italic &&
                this.Strike == other.Strike &&
                this.Symbol == other.Symbol &&
                (
                    (this.Shadow == null && this.Shadow == other.Shadow) ||
                    (this.Shadow != null && this.Shadow.Equals(other.Shadow))
                );
        }
    }
}
