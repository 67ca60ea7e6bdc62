/*
 * Pairs a PowerPoint entry effect with a duration as one transition setting.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Rain.Lesson
{
    // 用于辨别相临的slide是否需要切换动画
    public class SlideShowTransition
    {
        public PpEntryEffect EntryEffect { get; set; }
        public float Duration { get; set; }
    }


}
