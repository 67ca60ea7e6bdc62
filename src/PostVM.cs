/*
 * Loads a post into the picture-and-text view model, setting the content and send flags and
 * resetting zoom, rotation and pan. ClearStatus repeats only the reset of the view.
 */
using System;

namespace Rain
{
    public class PostVM : PicTextVM
    {
        public void SetModel(PostInfo item)
        {
            this.ID = item.ID;                      
            // Whether a picture exists is judged from the file extension of Pic, and the picture
            // is shown whenever one exists.
            this.HasPic = Utils.ContainsPicExtension(item.Pic);
            this.ShowPic = this.HasPic;
            this.HasText = !String.IsNullOrEmpty(item.Content);
            this.ZoomScale = 1.0;
            this.RotateAngle = 0;
            this.MinScaleEnable = true;
            this.MaxScaleEnable = true;
            this.TranslateX = 0;
            this.TranslateY = 0;
            // Sending is disabled once the post is marked as sent.
            this.SendEnable = !item.IsSend ;
        }

        public void ClearStatus()
        {
            ZoomScale = 1.0;
            RotateAngle = 0;

            MinScaleEnable = true;
            MaxScaleEnable = true;

            TranslateX = 0;
            TranslateY = 0;
        }
    }
}
