/*
 * Holds a new-presentation result; the constructor presets Status to 0, PresentationID to -1 and
 * an empty SlidesID list, so SlidesID starts non-null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Rain.Lesson
{
    public class NewPresentationRet : RainRet
    {
        public int PresentationID { get; set; }
        public List<string> SlidesID { get; set; }

        public NewPresentationRet() : base()
        {
            Status = 0;
            this.PresentationID = -1;
            this.SlidesID = new List<string>();
        }
    }
}
