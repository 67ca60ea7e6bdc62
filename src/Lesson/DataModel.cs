/*
 * Data classes for a user's courses and their classrooms. A course holds its classroom list, a
 * selected CurrentClassroom and a logo image; the last two are marked JsonIgnore, so
 * Newtonsoft.Json neither reads nor writes them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Drawing;
using System.Windows.Forms;

namespace Rain.Lesson
{
    /// <summary>
    /// 我的课堂
    /// </summary>
    public class _MyCourse
    {
        public List<_Course> Courses { get; set; }
    }
    /// <summary>
    /// 课程
    /// </summary>
    public class _Course
    {
        /// <summary>
        /// Stays null until a logo image is assigned; the getter uses that null to pick a fallback.
        /// </summary>
        private Image _universityLogoImage = null;

        public _Course(int id, string name)
        {
            this.ID = id;
            this.Name = name;
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public bool Is_Pro { get; set; }

        public string University_Logo { get; set; }

        public string University_ID { get; set; }

        public string University_Name { get; set; }

        public string UpdateTime { get; set; }

        public List<_Classroom> Classrooms { get; set; }

        /// <summary>
        /// Set in memory when a classroom is chosen or created. It is not part of the serialized
        /// course.
        /// </summary>
        [JsonIgnore]
        public _Classroom CurrentClassroom { get; set; }

        [JsonIgnore]
        public Image UniversityLogoImage
        {
            get 
            {
                // With no image assigned, the shared Pro resource image is returned, so callers
                // never receive null from this property.
                if (_universityLogoImage == null)
                {
                    return Rain.Properties.Resources.Pro;
                }
                
                return _universityLogoImage;
            }
            set
            {
                _universityLogoImage = value;
            }
        }
        
        
    }
    /// <summary>
    /// 课堂
    /// </summary>
    public class _Classroom
    {
        /// <summary>
        /// The third argument is stored as BarCode.
        /// </summary>
        public _Classroom(int id, string name, string url)
        {
            this.ID = id;
            this.Name = name;
            this.BarCode = url;
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public int PeopleCount { get; set; }
        
        public string BarCode { get; set; }

        public string InviteCode { get; set; }

        public string Time { get; set; }

        public string CreateTime { get; set; }

    }
}
