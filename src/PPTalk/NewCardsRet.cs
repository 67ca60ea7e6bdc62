/*
 * Push result defaults: status 0, not pushed, ID -1, no URL.
 */
namespace Rain.PPTalk
{
    public class NewCardsRet : RainRet
    {
        public bool Pushed { get; set; }
        public int ID { get; set; }
        public string URL { get; set; }

        public NewCardsRet()
        {
            this.Status = 0;
            this.Pushed = false;
            this.URL = null;
            this.ID = -1;
        }
    }
}
