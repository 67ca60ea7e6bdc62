using System;

namespace Rain.Paper {
    /// <summary>
    /// 文本段
    /// </summary>
    public class TextRange {
        /// <summary>
        /// 当前文本段具有相同字体样式的文本
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 字体
        /// </summary>
        public Font Font { get; set; }
    }
    /// <summary>
    /// 字体
    /// </summary>
    public class Font:IEquatable<Font> {
        /// <summary>
        /// 字体名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 字体大小
        /// </summary>
        public float Size { get; set; }
        /// <summary>
        /// 字体颜色
        /// </summary>
        public int RGB { get; set; }
        /// <summary>
        /// 字体是否加粗
        /// </summary>
        public bool Bold { get; set; }
        /// <summary>
        /// 字体是否有下划线
        /// </summary>
        public bool Underline { get; set; }
        /// <summary>
        /// 字体是否为上标
        /// </summary>
        public bool Superscript { get; set; }
        /// <summary>
        /// 字体是否为下标
        /// </summary>
        public bool Subscript { get; set; }

        #region IEquatable<Font> Members

        /// <summary>
        /// Equality compares every style field by value, so two runs with identical styling count
        /// as one style. Equals(object) and GetHashCode are not overridden, so hash-based
        /// collections still compare by reference.
        /// </summary>
        public bool Equals(Font other) {
            if (other == null) {
                return false;
            }
            // Size is compared as float with exact equality, so 10.5 and 10.50001 count as
            // different fonts.
            return (this.Name == other.Name) && (this.Size == other.Size) && (this.RGB == other.RGB)
                && (this.Bold == other.Bold) && (this.Underline == other.Underline) && (this.Superscript == other.Superscript) && (this.Subscript == other.Subscript);
        }
        #endregion
    }
}
