/*
 * A model of one PowerPoint slide that is serialized to JSON and bound to WPF views. The fields
 * sent out (SlideID, Cover, Thumbnail, Shapes, Problem) are written with nulls omitted. The local
 * state is JsonIgnore: the interop slide, pre-upload data, local paths, index and doubt count.
 * Through INotifyPropertyChanged, setting ThumbnailLocalPath loads the image and raises a change
 * for ThumbnailImg, and setting Doubt_Count raises a change for itself.
 */
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Rain.Problem;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Rain.Lesson
{
    /// <summary>
    /// PPT 课件页面
    /// </summary>
    public class Slide : System.ComponentModel.INotifyPropertyChanged
    {
        // 由服务器指定的ID
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SlideID { get; set; }

        // 预上传的slide对象ID
        [JsonIgnore]
        public int? Pre_ID { get; set; }

        // 预上传时的操作
        [JsonIgnore]
        public string Opration { get; set; }

        [JsonIgnore]
        public String SlideSignature { get; set; }

        // 封面DataId
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Cover { get; set; }

        // 缩略图
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Thumbnail { get; set; }

        // 封面本地路径
        [JsonIgnore]
        public string CoverLocalPath { get; set; }

        // 缩略图本地路径
        [JsonIgnore]
        public string ThumbnailLocalPath
        {
            get { return _thumbnail; }
            set
            {
                // The image is built once here, so ThumbnailImg always reflects the last path
                // assigned. The change is raised under the name ThumbnailImg, so bindings to
                // ThumbnailLocalPath itself get no notice.
                _thumbnail = value;
                _thumbnailImg = Utils.PathtoImageSource(_thumbnail);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ThumbnailImg"));
            }
        }

        // 幻灯片下的所有形状
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IList<Shape> Shapes
        {
            // The list is created on the first read, so serialization writes an empty list rather
            // than leaving Shapes out. With no setter, callers add shapes to the list this
            // returns.
            get
            {
                if (_Shapes == null)
                {
                    _Shapes = new List<Shape>();
                }
                return _Shapes;
            }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public RainProblem Problem;

        [JsonIgnore]
        public int SlideIndex;

        [JsonIgnore]
        public String IndexStr
        {
            // Formats the slide's position against the slide count of the add-in's active
            // presentation: SlideIndex 3 in a 12-slide deck gives "3/12".
            get { return this.SlideIndex + "/" + Globals.ThisAddIn.ActivePres.Slides.Count; }
        }

        [JsonIgnore]
        public int Doubt_Count
        {
            get { return _doubtCount; }
            set
            {
                _doubtCount = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Doubt_Count"));
            }
        }


        [JsonIgnore]
        public ImageSource ThumbnailImg { get { return _thumbnailImg; } }

        [JsonIgnore]
        public Microsoft.Office.Interop.PowerPoint.Slide PPTSlide;

        private IList<Shape> _Shapes;

        private String _thumbnail;

        private int _doubtCount;

        private ImageSource _thumbnailImg;

        public Slide(int index, Microsoft.Office.Interop.PowerPoint.Slide slide)
            : base()
        {
            this.SlideIndex = index;
            // Setting this through the property calls OnPropertyChanged, but no handler can be
            // attached yet inside the constructor, so nothing fires.
            this.Doubt_Count = 0;
            this.PPTSlide = slide;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The event is raised only when at least one handler is attached.
            if (PropertyChanged != null)
            {
                // when it changed
                PropertyChanged.Invoke(this, e);
            }
        }
    }
}
