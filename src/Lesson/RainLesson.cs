/*
 * Holds one lesson's identity, join details and working managers. The constructor gives each
 * lesson its own post, danmu and presentation-change managers.
 */
namespace Rain.Lesson
{
    public class RainLesson
    {
        public string Title { get; set; }
        public int ID { get; set; }
        public int ClassroomID { get; set; }
        public string QRCodeURL { get; set; }
        public string QRCodeText { get; set; }
        public string InviteCode { get; set; }
        public PostManager PM { get; set; }
        public DanmuManager DM { get; set; }
        /// <summary>
        /// Not set by the constructor, so this stays null until it is assigned elsewhere.
        /// </summary>
        public PieCResManager PCRM { get; set; }
        public PresChangeManager PCM { get; set; }
        public bool DanmuOn { get; set; }
        
        /// <summary>
        /// Starts as true for every new lesson.
        /// </summary>
        public bool NeedUSBTip = true;

        public RainLesson(string title, int id, int classroomID, string qrCodeUrl, string inviteCode,string qrCodeText)
        {
            this.Title = title;
            this.ID = id;
            this.ClassroomID = classroomID;
            this.QRCodeURL = qrCodeUrl;
            this.InviteCode = inviteCode;
            this.QRCodeText = qrCodeText;
            this.PM = new PostManager(id);
            this.DM = new DanmuManager();
            this.PCM = new PresChangeManager();
        }
    }
}
