/*
 * A presentation model serialized with Json.NET that wraps a PowerPoint interop presentation and
 * the lesson that owns it. The constructor takes both and starts an empty slide list, which
 * AddSlide and InsertSlide fill. LessonID, UserID, Auth, Version and Language are computed on each
 * read from the lesson, the add-in's active user and ResourcesManager. The JsonIgnore properties
 * (remaining counts, error count, final-update flag, temporary directory) stay local and are never
 * written out.
 */
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Rain.Lesson
{
    /// <summary>
    /// 课件演示文稿
    /// </summary>
    public class Presentation : IRainAPI
    {
        // ID of the presentation
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? PresentationID { get; set; }

        // Lesson ID of the presentation
        public int LessonID
        {
            // The lesson passed to the constructor is dereferenced on every read, and so during
            // serialization.
            get { return lesson.ID; }
        }

        // Presentation Title
        public string Title { get; set; }

        // 单页的slide的宽度用点表示
        public float Width { get; set; }

        // 单页的slide的高度用点表示
        public float Height { get; set; }

        // Data upload is completed
        public bool DataCompleted { get; set; }

        private List<Slide> _slides;

        private Microsoft.Office.Interop.PowerPoint.Presentation oPres;

        [JsonIgnore]
        private RainLesson lesson;


        [JsonIgnore]
        public Microsoft.Office.Interop.PowerPoint.Presentation OPres
        {
            get { return oPres; }
        }

        public Presentation(RainLesson lesson, Microsoft.Office.Interop.PowerPoint.Presentation oPres)
            : base()
        {
            this.lesson = lesson;
            this.oPres = oPres;
            _slides = new List<Slide>();
        }

        // 課件页集合
        public List<Slide> Slides
        {
            get { return _slides; }
        }

        public int UserID
        {
            // UserID and Auth read the add-in's active user each time, so serializing needs an
            // active user to be set.
            get { return Globals.ThisAddIn.ActiveUser.UserID; }
        }

        public string Auth
        {
            get { return Globals.ThisAddIn.ActiveUser.Auth; }
        }
        public string Version
        {
            // A fixed value written with every serialization.
            get { return "1.2"; }
        }

        public string Language
        {
            get { return ResourcesManager.CurrentUsedCultureName; }
        }

        [JsonIgnore]
        public int CoverRemain { get; set; }

        [JsonIgnore]
        public int ThumbRemain { get; set; }

        [JsonIgnore]
        public int ErrCount { get; set; }

        [JsonIgnore]
        public bool FinalUpdated { get; set; }

        [JsonIgnore]
        public String TempDir { get; set; }

        // Add Slide to Presentation Slides List
        public void AddSlide(Slide slide)
        {
            _slides.Add(slide);
        }

        public void InsertSlide(int index, Slide slide)
        {
            // index must lie in 0..Count, or List.Insert throws; the slides after it move up by
            // one.
            _slides.Insert(index, slide);
        }

    }

}
