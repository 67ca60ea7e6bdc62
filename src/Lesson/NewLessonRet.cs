/*
 * Holds a new-lesson result; the constructor presets Status to 0 and ID to -1 before anything
 * fills it.
 */
using Newtonsoft.Json;

namespace Rain.Lesson
{
    public class NewLessonRet : RainRet
    {
        public int ID { get; set; }
        public string URL { get; set; }
        public string QRCodeText { get; set; }
        public string InviteCode { get; set; }

        public NewLessonRet() : base()
        {
            Status = 0;
            ID = -1;
        }
    }
}
