/*
 * Collects the masters and slides extracted from one PowerPoint presentation into an object that
 * Newtonsoft serializes, along with title, slide size, format version, language and the active
 * user's ID and auth, leaving out ID while it is null. Callers fill it through AddMaster and
 * AddSlide, call UpdateInfo to read size and title from the presentation, and call Clear to empty
 * both lists for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;

namespace Rain.PPTalk
{
    /// <summary>
    /// 卡片，即从PPT中提取存储在服务器端的数据
    /// </summary>
    public class Cards: IRainAPI
    {
        public const int CoverWidth = 128;

        Presentation _Pres;

        /// <summary>
        /// 母版列表
        /// </summary>
        private List<Master> _masters;
        /// <summary>
        /// Returns the live list, so changes made through it also change what gets serialized.
        /// </summary>
        public List<Master> Masters
        {
            get { return _masters; }
        }

        /// <summary>
        /// 幻灯片列表
        /// </summary>
        private List<Slide> _slides;
        public List<Slide> Slides
        {
            get { return _slides; }
        }

        /// <summary>
        /// 作品的ID
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ID { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// 作者
        /// </summary>
        public int UserID
        {
            // Read from the add-in's active user on every access rather than stored, so the value
            // follows whoever is signed in when serialization happens.
            get
            {
                return Globals.ThisAddIn.ActiveUser.UserID;
            }
        }

        public string Auth
        {
            get
            {
                return Globals.ThisAddIn.ActiveUser.Auth;
            }
        }

        /// <summary>
        /// 添加 Master
        /// </summary>
        /// <param name="master"></param>
        public void AddMaster(Master master)
        {
            _masters.Add(master);
        }

        /// <summary>
        /// 添加 Slide
        /// </summary>
        /// <param name="slide"></param>
        public void AddSlide(Slide slide)
        {
            _slides.Add(slide);
        }

        /// <summary>
        /// 格式版本号
        /// </summary>
        public string Version
        {
            get
            {
                return "1.2";
            }
        }

        public string Language
        {
            get
            {
                return ResourcesManager.CurrentUsedCultureName;
            }
        }
        
        public Cards(Presentation Pres)
        {
            _Pres = Pres;
            ID = null;
            // Capacity is set to the current slide count, but the list still grows if more slides
            // are added.
            _slides = new List<Slide>(Pres.Slides.Count);
            _masters = new List<Master>(8);
        }

        public void Clear()
        {
            _masters.Clear();
            _slides.Clear();
        }

        /// <summary>
        /// Width, Height and Title keep their defaults until this is called; it overwrites them
        /// from the presentation's page setup and title.
        /// </summary>
        public void UpdateInfo()
        {
            //更新卡片尺寸
            Width = _Pres.PageSetup.SlideWidth;
            Height = _Pres.PageSetup.SlideHeight;
            Title = Utils.GetPresentationTitle(_Pres);
        }
    }
}
