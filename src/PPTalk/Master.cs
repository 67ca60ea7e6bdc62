/*
 * Wraps a slide master as a card with its own shapes and layout cards.
 */
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Rain.PPTalk
{
    public class Master : Card
    {
        [JsonIgnore]
        public override int Index { get; set; }

        public IList<Layout> Layouts { get; set; }

        private Microsoft.Office.Interop.PowerPoint.Master master;
        public Master(Microsoft.Office.Interop.PowerPoint.Master master)
        {
            this.master = master;
            // Both lists start empty, with capacity sized to the master's counts; callers fill
            // them.
            this.Layouts = new List<Layout>(master.CustomLayouts.Count);
            this.Shapes = new List<Shape>(master.Shapes.Count);
        }
    }
}
