/*
 * Loads a reply into the picture-and-text view state and resets zoom, rotation and pan. SetModel
 * also sets the picture, text and send flags, while ClearStatus only resets the view transform and
 * keeps the ID and flags.
 */
namespace Rain
{
    public class SubjReplyVM : PicTextVM
    {
        public void SetModel(SubjQuesReplyInfo item)
        {

            ID = item.ID;
            HasPic = Utils.ContainsPicExtension(item.Pic);
            ShowPic = HasPic;
            HasText = !string.IsNullOrEmpty(item.Content);
            ZoomScale = 1;
            RotateAngle = 0;
            MinScaleEnable = true;
            MaxScaleEnable = true;
            TranslateX = 0;
            TranslateY = 0;
            // Sending is offered only for replies that have not been sent yet.
            SendEnable = !item.IsSend;
        }

        public void ClearStatus()
        {
            ZoomScale = 1;
            RotateAngle = 0;
            MinScaleEnable = true;
            MaxScaleEnable = true;
            TranslateX = 0;
            TranslateY = 0;
        }
    }
}
