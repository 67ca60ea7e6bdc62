/*
 * Wraps a custom layout as a card. It records whether the layout hides master shapes and
 * preallocates a shape list.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;

namespace Rain.PPTalk
{
    public class Layout : Card
    {
        [JsonIgnore]
        public override int Index { get; set; }

        private CustomLayout layout;
        public Layout(CustomLayout layout)
        {
            this.layout = layout;
            // True when the layout does not display the master's shapes. When false, the flag is
            // omitted from JSON.
            this.DropMasterShapes = layout.DisplayMasterShapes != MsoTriState.msoTrue;
            this.Shapes = new List<Shape>(layout.Shapes.Count);
        }

        [DefaultValue(false)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool DropMasterShapes { get; set; }
    }
}
