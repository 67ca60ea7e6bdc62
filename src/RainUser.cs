/*
 * Holds the signed-in user's profile as filled from server JSON, with login state derived from
 * Auth. update overwrites the fields from a JSON string and, when a signed-in user is replaced by
 * a different one, first asks the ribbon to log out; Logout puts every field it touches back into
 * a signed-out state. The user code is fetched on demand and cached until the next update or
 * Logout.
 */
using Newtonsoft.Json;
using Rain.Conf;
using System;
using System.Collections.Generic;
using System.Drawing;

using Rain.Properties;

namespace Rain
{
    public class RainUser
    {
        private string _userMark;
        private string _auth;

        [JsonIgnore]
        public bool IsLogined
        {
            // Only Auth is checked; Logout clears it, so a signed-out user reads as not logged in.
            get { return _auth != null; }
        }

        [JsonIgnore]
        public Image avatarImage { get; set; }
        public string Auth
        {
            get
            {
                return _auth;
            }
            set
            {
                _auth = value;
            }
        }

        [JsonIgnore]
        public string UserMark
        {
            // A null or empty cache triggers GetCurrentUserCode, and any error it reports is
            // rethrown from this getter.
            get
            {
                if (string.IsNullOrEmpty(_userMark))
                {
                    Exception e;
                    _userMark = RainCoursewareHelper.GetCurrentUserCode(out e);
                    if (e != null)
                    {
                        throw e;
                    }
                }
                return _userMark;
            }
            private set
            {
                _userMark = value;
            }
        }
        public string AppOpenID { get; set; }
        public string WeixinUnionID { get; set; }

        public string School { get; set; }
        public string Department { get; set; }
        public string Position { get; set; }
        public int UserID { get; set; }
        public string Name { get; set; }
        public string Nickname { get; set; }
        public int Gender { get; set; }
        public DateTime? YearOfBirth { get; set; }
        public DateTime DateJoined { get; set; }
        public string LastLoginIP { get; set; }
        public DateTime? LastLogin { get; set; }
        public string Avatar { get; set; }
        public int Role { get; set; }
        public RainUserConfig PPT_Config_Data { get; private set; }
        public List<UserOnLesson> User_On_Lessons { get; private set; }

        public ProductVersion Stable;
        public ProductVersion Beta;

        [JsonIgnore]
        public PaperManager PM;

        public RainUser()
        {
            Logout();
            Stable = new ProductVersion();
            Beta = new ProductVersion();
            PPT_Config_Data = new RainUserConfig();
            PM = new PaperManager();
        }

        /// <summary>
        /// When a user is already signed in (UserID above 0), the JSON is first parsed into a
        /// throwaway instance to compare IDs, and a different ID runs the ribbon's LogoutOps before
        /// anything is overwritten. Logout sets UserID to -1, so the first sign-in skips this
        /// check.
        /// </summary>
        public void update(string json)
        {
            if (UserID > 0)
            {
                RainUser tmp = new RainUser();
                JsonConvert.PopulateObject(json, tmp, new JsonSerializerSettings
                {
                    DateFormatString = ("s")
                });
                if (tmp.UserID != UserID)
                {
                    Globals.Ribbons.RainRibbon.LogoutOps();
                }
            }
            // PopulateObject adds to an existing list rather than replacing it, so the lessons are
            // cleared first to avoid keeping entries from the previous update.
            User_On_Lessons.Clear();
            JsonConvert.PopulateObject(json, this, new JsonSerializerSettings
            {
                DateFormatString = ("s")
            });
            if (PPT_Config_Data != null)
            {
                PPT_Config_Data.IsModified = false;
            }
            // Forces UserMark to be fetched again for the new data.
            _userMark = null;
        }
        public void Logout()
        {
            // UserID must become -1 before ApplyResources, which writes the signed-out placeholder
            // name only when UserID is negative.
            UserID = -1;
            Auth = null;
            _userMark = null;
            ApplyResources();
            Gender = 0;
            Role = 0;
            Avatar = "http://static.example/defaultuser.png";
            avatarImage = null;
            // The constructor calls Logout before PPT_Config_Data is assigned, so this check skips
            // the reset in that case.
            if (PPT_Config_Data != null)
            {
                PPT_Config_Data.Reset();
            }
            User_On_Lessons = new List<UserOnLesson>();
        }

        /// <summary>
        /// Leaves Name and Nickname alone for a signed-in user; a signed-out user gets the
        /// localized placeholder for both.
        /// </summary>
        internal void ApplyResources()
        {
            if (UserID < 0)
            {
                Name = Nickname = Resources.String_LOGIN_USERNAMEWHENLOGOUT;
            }
        }

        public class UserOnLesson
        {
            public string Title { get; set; }
            public int ID { get; set; }
            public int Classroom_ID { get; set; }
            public string QR_Code { get; set; }
            public string QR_Code_Text { get; set; }
            public string Invite_Code { get; set; }
            public int User_ID { get; set; }
            public string Start { get; set; }
        }
    }
}
