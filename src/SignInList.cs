/*
 * Tracks the students signed in to one lesson, keyed by user ID, along with the order in which
 * they were called on. Setting LessonID aborts both worker threads, empties the roster and the
 * called list, and starts a background fetch that posts to the participations endpoint and merges
 * each returned student through Add. Add flags new or changed avatars and starts a second worker
 * that turns avatar URLs into images. The roster dictionary is also the lock for roster access.
 * The called list is filled by RollCall and by paged server replies that UpdateCalledList joins
 * together, asking for further pages over the websocket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Windows.Media;

namespace Rain
{
    /// <summary>
    /// Parsed form of the participations reply: the shared status fields plus the student list.
    /// </summary>
    public class SignInListRet : RainRet
    {
        public List<StudentInfo> Participations { get; set; }
    }
    public class SignInList
    {
        public static int CalledListPageSize = 4;
        /// <summary>
        /// Changing the ID clears the old lesson's state before the new ID is stored. Any positive
        /// ID, even an unchanged one, starts a fetch unless one is still running, so assigning the
        /// same ID again refreshes the roster.
        /// </summary>
        public int LessonID
        {
            get
            {
                return _lessonID;
            }
            set
            {
                if (_lessonID != value)
                {
                    AbortThreads();
                    lock (_students)
                    {
                        _students.Clear();
                    }
                    _uid_called.Clear();
                    _lessonID = value;
                }
                if (_lessonID > 0)
                {
                    StartUpdateList();
                }
            }
        }
        public int Count
        {
            get
            {
                lock (_students)
                {
                    return _students.Count;
                }
            }
        }
        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while the workers keep
        /// adding.
        /// </summary>
        public List<StudentInfo> GetList()
        {
            lock (_students)
            {
                return _students.Values.ToList();
            }
        }
        public bool SignedIn(int uid)
        {
            lock (_students)
            {
                return _students.ContainsKey(uid);
            }
        }
        /// <summary>
        /// The newest call goes to the front, which lets GetCalledListTop list the most recent
        /// calls first.
        /// </summary>
        public void RollCall(int uid)
        {
            _uid_called.Insert(0, uid);
        }
        /// <summary>
        /// New students are flagged so the avatar worker loads their image. Known students are
        /// merged through Update, which flags them only when the avatar URL changed. The avatar
        /// worker is started only when the stored entry is flagged.
        /// </summary>
        public void Add(StudentInfo student)
        {
            lock (_students)
            {
                if (_students.ContainsKey(student.UID))
                {
                    _students[student.UID].Update(student);
                }
                else
                {
                    student.Modified_Avatar = true;
                    _students[student.UID] = student;
                }
                if (_students[student.UID].Modified_Avatar)
                {
                    StartUpdateAvatars();
                }
            }
        }
        /// <summary>
        /// Starts the one-shot fetch on a background thread unless an earlier fetch thread is still
        /// alive.
        /// </summary>
        public void StartUpdateList()
        {
            if (_thread_UpdateList == null || !_thread_UpdateList.IsAlive)
            {
                _thread_UpdateList = new Thread(new ThreadStart(UpdateSignInList));
                _thread_UpdateList.IsBackground = true;
                _thread_UpdateList.Start();
            }
        }
        public void StartUpdateAvatars()
        {
            if (_thread_UpdateAvatars == null || !_thread_UpdateAvatars.IsAlive)
            {
                _thread_UpdateAvatars = new Thread(new ThreadStart(UpdateAvatars));
                _thread_UpdateAvatars.IsBackground = true;
                _thread_UpdateAvatars.Start();
            }
        }
        /// <summary>
        /// Called before switching lessons, so a fetch or avatar pass for the old lesson stops
        /// instead of writing into the cleared roster.
        /// </summary>
        public void AbortThreads()
        {
            if (_thread_UpdateList != null && _thread_UpdateList.IsAlive)
            {
                _thread_UpdateList.Abort();
            }
            if (_thread_UpdateAvatars != null && _thread_UpdateAvatars.IsAlive)
            {
                _thread_UpdateAvatars.Abort();
            }
        }
        /// <summary>
        /// Picks a random entry under the lock. Count takes the same lock again, which works
        /// because a monitor can be re-entered by the thread that holds it.
        /// </summary>
        public StudentInfo GetRandomCard()
        {
            Random random = new Random();
            lock (_students)
            {
                int random_index = random.Next(0, this.Count);
                return _students.Values.ElementAt(random_index);
            }
        }
        /// <summary>
        /// Walks the roster in dictionary order and wraps at the end. _index starts at -1, so the
        /// first call returns entry 0. With 3 students and _index at 2, the next call raises it to
        /// 3, wraps it to 0 and returns the first entry again.
        /// </summary>
        public StudentInfo GetNextCard()
        {
            lock (_students)
            {
                _index++;
                if (_index >= _students.Count)
                {
                    _index %= _students.Count;
                }
                return _students.Values.ElementAt(_index);
            }
        }
        public StudentInfo GetCardByUID(int uid)
        {
            lock (_students)
            {
                if (_students.ContainsKey(uid))
                    return _students[uid];
            }
            return null;
        }
        /// <summary>
        /// Walks the called UIDs from the front, most recent first, skips any not in the roster,
        /// and stops once maxN students are collected.
        /// </summary>
        public List<StudentInfo> GetCalledListTop(int maxN)
        {
            List<StudentInfo> students = new List<StudentInfo>();
            lock (_students)
            {
                for (int i = 0; i < _uid_called.Count; i++)
                {
                    if (_students.ContainsKey(_uid_called[i]))
                    {
                        students.Add(_students[_uid_called[i]]);
                    }
                    if (students.Count >= maxN) break;
                }
            }
            return students;
        }
        /// <summary>
        /// Merges one page of the server's called list. count is the total length, and entries
        /// beyond it are removed. The page's UIDs are written from page * size on, overwriting or
        /// appending. Pages are zero-based: with count 10 and size 4, page 0 fills 0-3 and asks for
        /// page 1, page 2 fills 8-9, and the chain stops because 12 is not below 10. An empty page
        /// also stops the chain.
        /// </summary>
        public void UpdateCalledList(int count, int page, int size, List<int> subList)
        {
            if (count > this._uid_called.Count)
            {
                this._uid_called.AddRange(new List<int>(count - this._uid_called.Count));
            }
            else if (this._uid_called.Count > count)
            {
                this._uid_called.RemoveRange(count, this._uid_called.Count - count);
            }

            int start = page * size;
            for (int i = 0; i < subList.Count; i++)
            {
                if (start + i < this._uid_called.Count)
                {
                    this._uid_called[start + i] = subList[i];
                }
                else
                {
                    this._uid_called.Add(subList[i]);
                }
            }
            page++;
            if (subList.Count > 0 && page * size < count)
            {
                CalledList(Globals.ThisAddIn.ActiveLesson.ID, RainProtocol.NewMsgID(), page, size);
            }
        }
        /// <summary>
        /// msgId goes into the message only when one is given; CallStarted and CallPaused follow
        /// the same pattern.
        /// </summary>
        public static void CallWokeUp(int lessonId, int? msgId, int sc)
        {
            if (msgId != null)
                Globals.ThisAddIn.RainMessager.WSSend(new { type = "callwokeup", lessonId = lessonId, msgId = msgId, sc = sc });
            else
                Globals.ThisAddIn.RainMessager.WSSend(new { type = "callwokeup", lessonId = lessonId, sc = sc });
        }
        public static void CallStarted(int lessonId, int? msgId)
        {
            if (msgId != null)
                Globals.ThisAddIn.RainMessager.WSSend(new { type = "callstarted", lessonId = lessonId, msgId = msgId });
            else
                Globals.ThisAddIn.RainMessager.WSSend(new { type = "callstarted", lessonId = lessonId });
        }
        public static void CallPause(int lessonId, int msgId)
        {
            Globals.ThisAddIn.RainMessager.WSSend(new { type = "callpause", lessonId = lessonId, msgId = msgId });
        }
        public static void CallPaused(int lessonId, int? msgId, int uid, long dt)
        {
            if (msgId != null)
                Globals.ThisAddIn.RainMessager.WSSend(new { type = "callpaused", lessonId = lessonId, msgId = msgId, uid = uid, dt = dt });
            else
                Globals.ThisAddIn.RainMessager.WSSend(new { type = "callpaused", lessonId = lessonId, uid = uid, dt = dt });
        }

        /// <summary>
        /// Asks the server for one page of the called list; UpdateCalledList calls this for each
        /// following page.
        /// </summary>
        public static void CalledList(int lessonId, int msgId, int page, int size)
        {
            Globals.ThisAddIn.RainMessager.WSSend(new { type = "calledlist", lessonId = lessonId, msgId = msgId, page = page, size = size });
        }
        /// <summary>
        /// Runs once each time the fetch thread starts. LessonID is read once, so a change during
        /// the request does not alter the posted ID. The user's Auth value is sent in the timestamp
        /// field. Results are merged only when the post succeeds and the parsed body also reports
        /// OK with a non-empty list. Parse errors are swallowed, while a thread abort is rethrown
        /// so the thread can end.
        /// </summary>
        private void UpdateSignInList()
        {
            int lessonId = LessonID;
            if (lessonId > 0)
            {
                RainUser user = Globals.ThisAddIn.ActiveUser;
                var ret = Utils.PostJSON("/api/lesson_participations", new
                {
                    uid = user.UserID,
                    timestamp = user.Auth,
                    api_version = "1.2",
                    locale = ResourcesManager.CurrentUsedCultureName,
                    lessonId = lessonId
                });
                if (ret.OK)
                {
                    try
                    {
                        SignInListRet signInList = new SignInListRet();
                        JsonConvert.PopulateObject(ret.Response, signInList);
                        if (signInList.OK && signInList.Participations != null && signInList.Participations.Count > 0)
                        {
                            for (int i = 0; i < signInList.Participations.Count; i++)
                            {
                                Add(signInList.Participations[i]);
                            }
                        }
                    }
                    catch (ThreadAbortException tae)
                    {
                        throw tae;
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Repeats passes over the roster while a lesson is set. It stops when the roster is empty
        /// or when a full pass finds no flagged entry, so avatars flagged during one pass are
        /// picked up by the next. Entries with no avatar URL get a null image, which makes the
        /// default picture show.
        /// </summary>
        private void UpdateAvatars()
        {
            while (LessonID > 0)
            {
                try
                {
                    if (_students.Count == 0) break;
                    bool bDirty = false;
                    // Each entry is read under the lock, but entries may be added between reads; any
                    // exception is swallowed and the pass retried.
                    for (int i = 0; i < _students.Count; i++)
                    {
                        StudentInfo info;
                        lock (_students)
                        {
                            info = _students.Values.ElementAt(i);
                        }
                        if (info.Modified_Avatar)
                        {
                            if (string.IsNullOrEmpty(info.Avatar))
                            {
                                info.AvatarImage = null;
                                info.Modified_Avatar = false;
                            }
                            else
                            {
                                // The flag is cleared before the image loads, so if Update flags
                                // the entry again during the load, the next pass reloads the image
                                // instead of keeping the older one.
                                info.Modified_Avatar = false;
                                info.AvatarImage = Utils.BitmapImageToImageSource(info.Avatar);
                            }
                            bDirty = true;
                        }
                    }
                    if (!bDirty) break;
                }
                catch (ThreadAbortException tae)
                {
                    throw tae;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Roster keyed by UID; also the lock object for roster access.
        /// </summary>
        Dictionary<int, StudentInfo> _students = new Dictionary<int, StudentInfo>();
        /// <summary>
        /// Called UIDs, most recent first. Positions may hold UIDs that are not in the roster, and
        /// GetCalledListTop skips them.
        /// </summary>
        List<int> _uid_called = new List<int>();
        private int _lessonID;
        /// <summary>
        /// Cursor for GetNextCard; -1 means no card has been handed out yet.
        /// </summary>
        private int _index = -1;
        private Thread _thread_UpdateList;
        private Thread _thread_UpdateAvatars;
    }

    /// <summary>
    /// One student's sign-in record. SID, Name and AvatarImage raise PropertyChanged so bound views
    /// can update.
    /// </summary>
    public class StudentInfo : INotifyPropertyChanged
    {
        public int UID { get; internal set; }
        public string SID
        {
            get
            {
                return _sid;
            }
            set
            {
                if (value != this._sid)
                {
                    this._sid = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SID"));
                }
            }
        }
        public string Avatar { get; set; }
        public int LessonID { get; set; }
        public string NickName { get; set; }
        private string _name = null;
        public int Order { get; set; }
        public long DT { get; set; }
        /// <summary>
        /// Falls back to NickName when no real name is set, so a student who has only a nickname
        /// still shows a label.
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                    return NickName;
                return _name;
            }
            set
            {
                if (value != this._name)
                {
                    this._name = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
                }
            }
        }
        private ImageSource _avatarImage;
        private string _sid;
        /// <summary>
        /// Sets _name directly, so construction raises no Name notification. The SID setter does
        /// notify, but there are no subscribers yet at this point.
        /// </summary>
        public StudentInfo(int uid, string sid, string name, string nickName, string avatar, int lessonid, int order, long dt)
        {
            UID = uid;
            SID = sid;
            _name = name;
            NickName = nickName;
            Avatar = avatar;
            LessonID = lessonid;
            Order = order;
            DT = dt;
            _avatarImage = null;
        }
        [JsonIgnoreAttribute]
        public bool Modified_Avatar { get; set; }
        /// <summary>
        /// When no image is loaded, the getter returns the bundled default picture, converted again
        /// on every read. The setter always notifies, even when the value is the same.
        /// </summary>
        [JsonIgnoreAttribute]
        public ImageSource AvatarImage
        {
            get
            {
                if (_avatarImage == null)
                {
                    return Utils.BitmapToImageSource(Rain.Properties.Resources.default_64x);
                }
                return _avatarImage;
            }
            set
            {
                _avatarImage = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("AvatarImage"));
            }
        }

        /// <summary>
        /// Merges a fresh copy of the same student. An entry with no UID yet adopts the incoming
        /// one, and a different UID changes nothing. Name is copied only when it differs from
        /// NickName; because Name falls back to NickName, an incoming record with no real name
        /// would otherwise replace a known name with the nickname. A changed avatar URL clears the
        /// image and flags it for the avatar worker.
        /// </summary>
        public void Update(StudentInfo student)
        {
            if (this.UID <= 0)
            {
                this.UID = student.UID;
            }
            if (UID == student.UID)
            {
                this.SID = student.SID;
                this.NickName = student.NickName;
                if (student.Name != student.NickName)
                    this.Name = student.Name;
                this.LessonID = student.LessonID;
                this.Order = student.Order;
                this.DT = student.DT;
                if (this.Avatar != student.Avatar)
                {
                    this.Avatar = student.Avatar;
                    this.AvatarImage = null;
                    this.Modified_Avatar = true;
                }
            }
        }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        #endregion

    }

}
