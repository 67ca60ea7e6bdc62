/*
 * Presentation data returned to the caller: title, id and slide list. Each slide raises change
 * notifications, so bound views refresh when its thumbnail or doubt count changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
// Newtonsoft
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rain.Lesson
{
	public class PresentationInfoRet : RainRet
	{
		public string PresentationTitle { get; set; }
		public int PresentationID { get; set; }
		public List<SlideInfo> LessonSlides { get; set; }
	}

	public class SlideInfo : INotifyPropertyChanged
	{
		private string _thumbnail;
		private int _doubtCount;
		public int ID { get; set; }
		public int Index { get; set; }
		public string Thumbnail {
			get { return _thumbnail; }
			set {
				_thumbnail = value;
				// The notification names ThumbnailImg rather than Thumbnail, because bindings read
				// the image that is derived from this string.
				OnPropertyChanged(new PropertyChangedEventArgs("ThumbnailImg"));
			}
		}
		public int Doubt_Count {
			get { return _doubtCount; }
			set {
				_doubtCount = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Doubt_Count"));
			}
		}
		/// <summary>
		/// Rebuilt from the string on every read and excluded from JSON, so only Thumbnail is
		/// serialized.
		/// </summary>
		[JsonIgnore]
		public System.Windows.Media.ImageSource ThumbnailImg {
			get { return Utils.BitmapImageToImageSource(_thumbnail); }
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null) PropertyChanged(this, e);
		}
	}

}
