/*
 * Base for slide containers that carry a shape list. Subclasses must create Shapes before
 * AddShape.
 */
using System.Collections.Generic;

namespace Rain.PPTalk
{
    public abstract class Card
    {
        public abstract int Index { get; set; }

        public IList<Shape> Shapes { get; set; }
        public void AddShape(Shape shape)
        {
            this.Shapes.Add(shape);
        }
    }
}
