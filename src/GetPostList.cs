/*
 * Loads a lesson's submitted posts for display and keeps their images loaded across reloads.
 * PostRet fetches one page from the server. PostManager merges pages into the bindable PostList,
 * skipping IDs already present, and tracks image state in PostDic keyed by post ID. GetCache
 * either copies a remembered entry's images onto a fresh list entry or registers the new entry,
 * and any miss starts two background threads that load avatars, thumbnails and full pictures.
 * PostSend and UpdateSelectedItem write to both the list entry and the PostDic entry, because
 * after a reload these can be different objects.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;

namespace Rain
{
    /// <summary>
    /// One post as deserialized from the server list; most setters raise PropertyChanged only when
    /// the value actually changes, so bindings are not refreshed needlessly.
    /// </summary>
    public class PostInfo : INotifyPropertyChanged
    {
        public int ID { get; set; }

        private string _create_time;
        public string Create_time
        {
            get { return _create_time; }
            set
            {
                if (value != _create_time)
                {
                    // The date and time parts are only split out when there is exactly one space:
                    // for "d t", CDate becomes "d" and CTime becomes "t". With no space or with
                    // several, CDate and CTime keep their old values.
                    string[] names = value.Split(' ');
                    if (names.Length == 2)
                    {
                        CDate = names[0];
                        CTime = names[1];
                    }
                    _create_time = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Create_time"));
                }
            }
        }

        private string _ctime;
        public string CTime
        {
            get { return _ctime; }
            set
            {
                if (value != _ctime)
                {
                    _ctime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CTime"));
                }
            }
        }

        private string _cdate;
        public string CDate
        {
            get { return _cdate; }
            set
            {
                if (value != _cdate)
                {
                    _cdate = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CDate"));
                }
            }
        }

        private string _content;
        public string Content
        {
            get { return _content; }
            set
            {
                string strValue = value;
                // Vertical tab, tab, CR and LF each become one space, so "a\r\nb" is stored as "a
                // b" with two spaces. The comparison uses the normalized text, so assigning a
                // string that only differs in these characters raises no event.
                strValue = strValue.Replace("\v", " ").Replace("\t", " ").Replace("\r", " ").Replace("\n", " ");
                if (strValue != _content)
                {
                    _content = strValue;
                    HasText = !string.IsNullOrEmpty(_content);
                    OnPropertyChanged(new PropertyChangedEventArgs("Content"));
                }
            }
        }

        public string Pic { get; set; }
        public string Thumb { get; set; }
        public int User_id { get; set; }

        private string _user_name;
        public string User_name
        {
            get { return _user_name; }
            set
            {
                if (value != _user_name)
                {
                    _user_name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("User_name"));
                }
            }
        }

        public string User_avatar { get; set; }

        /// <summary>
        /// Set once the full picture has been loaded; image loading skips entries with this flag,
        /// and GetCache copies it from the remembered entry.
        /// </summary>
        public bool IsCached { get; set; }

        private bool picLoaded;
        [JsonIgnore]
        public bool PicLoaded
        {
            get { return picLoaded; }
            set
            {
                if (value != picLoaded)
                {
                    picLoaded = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("PicLoaded"));
                }
            }
        }

        private bool hasPic;
        [JsonIgnore]
        public bool HasPic
        {
            get { return hasPic; }
            set
            {
                if (value != hasPic)
                {
                    hasPic = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasPic"));
                }
            }
        }
        
        private bool isSend;
        [JsonIgnore]
        public bool IsSend
        {
            get { return isSend; }
            set
            {
                if (value != isSend)
                {
                    isSend = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsSend"));
                }
            }
        }

        private bool hasText;
        [JsonIgnore]
        public bool HasText
        {
            get { return hasText; }
            set
            {
                if (value != hasText)
                {
                    hasText = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasText"));
                }
            }
        }

        [JsonIgnore]
        public ImageSource AvatarImage
        {
            // When no avatar has been set, a default image is built from resources on each read,
            // so this getter does not fall back to null.
            get 
            {
                if (_avatarImage == null)
                    return Utils.BitmapToImageSource(Rain.Properties.Resources.default_64x);
                return _avatarImage;
            }
            set
            {
                _avatarImage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AvatarImage"));
            }
        }
        ImageSource _avatarImage = null;

        [JsonIgnore]
        public ImageSource PicImage
        {
            get { return _picImage; }
            // Unlike the other setters, this one raises PropertyChanged on every assignment, so
            // replacing a thumbnail with the full picture always refreshes bindings.
            set
            {
                _picImage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PicImage"));
            }
        }
        ImageSource _picImage = null;

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
    }

    /// <summary>
    /// PostList is what the view shows; PostDic outlives list clears and remembers images by post
    /// ID. It is a ConcurrentDictionary because the loader threads add to it.
    /// </summary>
    public class PostManager
    {
        ConcurrentDictionary<int, PostInfo> PostDic;

        public int LessonID { get; set; }
        public ObservableCollection<PostInfo> PostList { get; set; }
        /// <summary>
        /// Page size for GetPostList. GetPostList copies it into a local that shrinks to the
        /// server's remaining count.
        /// </summary>
        const int count = 5;
        public int PreviousRestNum = 1;
        public int NextRestNum = 1;

        public PostManager(int lessonid)
        {
            LessonID = lessonid;
            PostList = new ObservableCollection<PostInfo>();
            PostDic = new ConcurrentDictionary<int, PostInfo>();
        }

        /// <summary>
        /// On a hit, the new list entry at n receives the remembered avatar, thumbnail, picture and
        /// flags, and the dictionary keeps its older object. On a miss, the list entry itself is
        /// stored, so later writes through PostDic reach the displayed object. Returns true only on
        /// a hit, and callers start image loading when any entry misses.
        /// </summary>
        private bool GetCache(int n)
        {
            if (PostDic.ContainsKey(PostList[n].ID))
            {
                PostList[n].AvatarImage = PostDic[PostList[n].ID].AvatarImage;
                PostList[n].Thumb = PostDic[PostList[n].ID].Thumb;
                PostList[n].PicImage = PostDic[PostList[n].ID].PicImage;
                PostList[n].PicLoaded = PostDic[PostList[n].ID].PicLoaded;
                PostList[n].IsCached = PostDic[PostList[n].ID].IsCached;
                return true;
            }
            else
            {
                PostList[n].IsCached = false;
                PostDic.TryAdd(PostList[n].ID, PostList[n]);
                return false;
            }
        }

        private void UpdateList()
        {
            UpdateThumbnail();
            UpdatePicture();
        }

        /// <summary>
        /// Loads full pictures on a background thread for every entry not yet cached and marks it
        /// cached once loaded; the thread walks a copy of the list taken on the calling thread.
        /// </summary>
        private void UpdatePicture()
        {
            // The threads work on a snapshot, so later Clear, Add or Insert calls on PostList do
            // not disturb the loop.
            List<PostInfo> posts = new List<PostInfo>(PostList);
            System.Threading.Thread t = new System.Threading.Thread(delegate()
            {
                for (int i = 0; i < posts.Count; i++)
                {
                    if (!posts[i].IsCached)
                    {
                        PostInfo post = posts[i];
                        if (Utils.ContainsPicExtension(post.Pic))
                        {
                            ImageSource psource = Utils.BitmapImageToImageSource(post.Pic);
                            if (psource != null)
                            {
                                post.PicImage = psource;
                                post.PicLoaded = true;
                                post.IsCached = true;
                                // After a cache hit, the dictionary holds a different object for
                                // this ID, so it is updated as well; a later reload then copies
                                // the full picture from it.
                                if (PostDic.ContainsKey(post.ID))
                                {
                                    PostDic[post.ID].PicImage = psource;
                                    PostDic[post.ID].PicLoaded = true;
                                    PostDic[post.ID].IsCached = true;
                                }
                                else
                                {
                                    PostDic.TryAdd(post.ID, post);
                                }
                            }
                        }
                    }
                }
            });
            t.Start();
        }

        /// <summary>
        /// Runs alongside UpdatePicture: for each uncached post it loads the avatar, and for posts
        /// with a picture it loads the thumbnail into PicImage as a quick preview.
        /// </summary>
        private void UpdateThumbnail()
        {
            List<PostInfo> posts = new List<PostInfo>(PostList);
            System.Threading.Thread t = new System.Threading.Thread(delegate()
            {
                for (int i = 0; i < posts.Count; i++)
                {
                    if (!posts[i].IsCached)
                    {
                        PostInfo post = posts[i];
                        ImageSource source = Utils.BitmapImageToImageSource(post.User_avatar);
                        if (source != null)
                        {
                            post.AvatarImage = source;
                            if (PostDic.ContainsKey(post.ID))
                            {
                                PostDic[post.ID].AvatarImage = source;
                            }
                            else
                            {
                                PostDic.TryAdd(post.ID, post);
                            }
                        }

                        if (Utils.ContainsPicExtension(post.Pic))
                        {
                            // Skipping posts whose full picture is already flagged as loaded keeps
                            // the smaller thumbnail from replacing it at the time of this check.
                            if (!post.PicLoaded)
                            {
                                ImageSource tsource = Utils.BitmapImageToImageSource(post.Thumb);
                                if (tsource != null)
                                {
                                    post.PicImage = tsource;
                                    if (PostDic.ContainsKey(post.ID))
                                    {
                                        PostDic[post.ID].PicImage = tsource;
                                    }
                                    else
                                    {
                                        PostDic.TryAdd(post.ID, post);
                                    }
                                }
                            }
                        }
                    }
                }
            });
            t.Start();
        }

        /// <summary>
        /// Rebuilds PostList from the newest posts, paging downward until the server returns
        /// nothing or reports no remaining posts.
        /// </summary>
        public void GetPostList()
        {
            // populate
            PostList.Clear();
            PostRet ret = new PostRet();
            // Int32.MaxValue as the start ID with direct 0 requests the first page from the top.
            int startid = System.Int32.MaxValue;
            // This local shadows the constant and holds how many posts to request next.
            int count = Rain.PostManager.count;
            while (count > 0)
            {
                ret = new PostRet();
                List<PostInfo> posts = ret.GetPostList(startid, count,
                                                       LessonID, 0);
                // Set by the first cache miss on this page and left set afterwards, so image
                // loading starts at most once per page.
                bool oneTime = false;
                if (posts.Count > 0)
                {
                    // add to list
                    for (int i = 0; i < posts.Count; i++)
                    {
                        if (GetSelectedIndex(posts[i].ID) < 0)
                        {
                            posts[i].HasPic = Utils.ContainsPicExtension(posts[i].Pic);
                            PostList.Add(posts[i]);
                            if (!oneTime)
                                oneTime = !GetCache(PostList.Count - 1);
                        }
                    }

                    // The next page continues from the last ID returned in this page.
                    startid = posts[posts.Count - 1].ID;
                    // Caps the next request at the server's remaining count. With count 5 and
                    // Rest_num 3, the next call asks for 3; with Rest_num 0, the loop ends. As
                    // long as Rest_num stays at 5 or more, paging continues.
                    if (ret.Rest_num < count)
                    {
                        count = ret.Rest_num;
                    }
                }
                else
                {
                    count = 0;
                }

                if (oneTime)
                {
                    UpdateList();
                }
            }
        }

        /// <summary>
        /// Fetches one page relative to startid. Direction 0 appends new posts at the end; any
        /// other direction inserts each new post at index 0, so a page returned as A, B, C ends up
        /// at the front as C, B, A. Posts whose IDs are already listed are skipped.
        /// </summary>
        public void GetSibList(int startid, int count, int direct)
        {
            PostRet ret = new PostRet();
            List<PostInfo> posts = ret.GetPostList(startid, count, LessonID, direct);
            bool bCache = false;
            if (direct == 0)
            {
                for (int i = 0; i < posts.Count; i++)
                {
                    if (GetSelectedIndex(posts[i].ID) < 0)
                    {
                        posts[i].HasPic = Utils.ContainsPicExtension(posts[i].Pic);
                        PostList.Add(posts[i]);
                        // Stays set once any added entry missed the cache, so image loading runs
                        // whenever something new needs images.
                        bCache |= !GetCache(PostList.Count - 1);
                    }
                }
            }
            else
            {
                for (int i = 0; i < posts.Count; i++)
                {
                    if (GetSelectedIndex(posts[i].ID) < 0)
                    {
                        posts[i].HasPic = Utils.ContainsPicExtension(posts[i].Pic);
                        PostList.Insert(0, posts[i]);
                        bCache |= !GetCache(0);
                    }
                }
            }
            if (bCache)
            {
                UpdateList();
            }
        }

        /// <summary>
        /// With direct -1 the list is rebuilt around postid: one page in direction 0 starting at
        /// postid + 1, then one page in direction 1 starting at postid, five posts each. Otherwise
        /// one page of five is added in the given direction without clearing.
        /// </summary>
        public void UpdatePostList(int postid, int direct = -1)
        {
            if (direct == -1)
            {
                PostList.Clear();
                GetSibList(postid + 1, 5, 0);
                GetSibList(postid, 5, 1);
            }
            else
            {
                GetSibList(postid, 5, direct);
            }
        }

        /// <summary>
        /// Loads images for the entry at index synchronously on the calling thread. The entry is
        /// first registered in PostDic, so the PostDic[post.ID] writes below find an entry; when an
        /// older object is already stored under that ID, it is updated alongside.
        /// </summary>
        public void UpdateSelectedItem(int index)
        {
            PostInfo post = PostList[index];
            if (!PostDic.ContainsKey(PostList[index].ID))
            {
                PostDic.TryAdd(PostList[index].ID, PostList[index]);
            }
        
            if (post.AvatarImage == null)
            {
                // An avatar already held by the participant card for this user is reused before
                // anything is loaded from User_avatar.
                StudentInfo stu = Globals.ThisAddIn.Participations.GetCardByUID(post.User_id);
                if (stu != null)
                {
                    post.AvatarImage = stu.AvatarImage;
                    PostDic[post.ID].AvatarImage = stu.AvatarImage;
                }
                else
                {
                    ImageSource source = Utils.BitmapImageToImageSource(post.User_avatar);
                    if (source != null)
                    {
                        post.AvatarImage = source;
                        PostDic[post.ID].AvatarImage = source;
                    }
                }
            }

            if (Utils.ContainsPicExtension(post.Pic) && !post.PicLoaded)
            {
                // The thumbnail is shown first, and the full picture replaces it below only if
                // that load returns an image. Only then is the post flagged as loaded and cached.
                ImageSource psource = Utils.BitmapImageToImageSource(post.Thumb);
                if (psource != null)
                {
                    post.PicImage = psource;
                    PostDic[post.ID].PicImage = psource;
                }
                psource = Utils.BitmapImageToImageSource(post.Pic);
                if (psource != null)
                {
                    post.PicImage = psource;
                    post.PicLoaded = true;
                    post.IsCached = true;
                    PostDic[post.ID].PicImage = psource;
                    PostDic[post.ID].PicLoaded = true;
                    PostDic[post.ID].IsCached = true;
                }
            }
        }

        /// <summary>
        /// Linear search by ID; returns -1 when absent, which the merge code uses to skip
        /// duplicates.
        /// </summary>
        public int GetSelectedIndex(int postid)
        {
            for (int i = 0; i < PostList.Count; i++)
            {
                if (PostList[i].ID == postid)
                    return i;
            }
            return -1;
        }

        public int GetUnreadPostNum()
        {
            UnreadPostRet ret = new UnreadPostRet();
            // Uses the active lesson's ID, not this manager's LessonID.
            return ret.GetUnreadNum(Globals.ThisAddIn.ActiveLesson.ID);
        }

        public void PostSend(int postid, bool issend)
        {
            // Only the first list entry with this ID is changed. The PostDic entry is set
            // separately because it may be a different object after a reload.
            for (int i = 0; i < PostList.Count; i++)
            {
                if (PostList[i].ID == postid)
                {
                    PostList[i].IsSend = issend;
                    break;
                }
            }
            if (PostDic.ContainsKey(postid))
                PostDic[postid].IsSend = issend;
        }
    }

    /// <summary>
    /// 获取指定教室的投稿列表：{ "Status": 200, "data": {"lesson_id": 562, "rest_num":0, "direction": 0, "response_num": 5, "tougao_list":[{"content":"..","user_name":"?","user_id":0,"id":?,"pic":"?","thumb":"?","create_time":"?","user_avatar":"?"},...]}}
    /// </summary>
    public class PostRet : RainDataRet
    {
        /// <summary>
        /// Fields are filled by name from the data payload; Json.NET's case-insensitive matching
        /// maps keys such as "tougao_list" to Tougao_List.
        /// </summary>
        public int Direction;
        public int Lesson_id;
        public int Rest_num;
        public int Response_num;
        public List<PostInfo> Tougao_List;

        public PostRet()
        {
            Tougao_List = new List<PostInfo>();
        }

        /// <summary>
        /// Returns an empty list without any request when lessonid is 0 or less. When the request
        /// or parsing fails, the list holds whatever was parsed, which is nothing for a fresh
        /// instance. Json.NET adds to an existing list when populating, so callers create a new
        /// PostRet for each page instead of reusing one.
        /// </summary>
        public List<PostInfo> GetPostList(int start, int count, int lessonid, int direct)
        {
            if (lessonid > 0)
            {
                RainUser ru = Globals.ThisAddIn.ActiveUser;
                CallRet ret = Utils.PostJSON("/v/api/tougao/teacher_pc/list",
                                     new
                                     {
                                         userid = ru.UserID,
                                         auth = ru.Auth,
                                         api = "1.2",
                                         culture = ResourcesManager.CurrentUsedCultureName,
                                         startid = start,
                                         count = count,
                                         lessonid = lessonid,
                                         direct = direct,
                                         needsend = 1
                                     });
                if (ret.OK)
                {
                    try
                    {
                        // Two passes: the envelope sets the inherited OK and Data, then the Data
                        // payload fills Rest_num, Tougao_List and the other fields. Exceptions are
                        // swallowed.
                        JsonConvert.PopulateObject(ret.Response, this);
                        if (OK)
                        {
                            JsonConvert.PopulateObject(Data.ToString(), this);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return Tougao_List;
        }
    }
}
