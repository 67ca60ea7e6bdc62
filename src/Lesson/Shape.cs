// Newtonsoft
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rain.Lesson
{
    /// <summary>
    /// Size, position, type code and stacking position of one slide shape, identified by
    /// PPTShapeId.
    /// </summary>
    public class Shape
    {
        public int PPTShapeId { get; set; }
        public int PPTShapeType { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public int ZOrderPosition { get; set; }
    }
}
