/*
 * Keeps the replies to one subjective question of one lesson, and splits rich text into labelled
 * pieces. SubjQuesManager pages replies from SubjQuesRet into an observable list and skips IDs it
 * already holds. It starts threads that set avatar, thumbnail and full-picture images on the
 * shared reply objects after the call returns. It also loads a single reply into ReplyItem and
 * keeps a sent flag in step on both. TagSpliter turns text with <sub>/<sup> pairs into ordered
 * (tag, text) pairs in a TextList that grows across calls, and turns '#'-delimited text into
 * (type, value) pairs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace Rain
{
    //主观题答案管理
    public class SubjQuesManager
    {
        public int LessonID { get; set; }

        public int ProblemID { get; set; }

        /// <summary>
        /// Later pages insert new replies at the front. Worker threads read this list and set image
        /// properties on its items.
        /// </summary>
        public ObservableCollection<SubjQuesReplyInfo> ReplyList { get; set; }

        /// <summary>
        /// Set by GetReplyInfo and IfContains, and null after GetReplyInfo finds nothing. It can be
        /// a separate object from the list entry with the same ID, which is why SubjReplySend
        /// updates both.
        /// </summary>
        public SubjQuesReplyInfo ReplyItem;

        public SubjQuesManager(int lessonid, int problemid)
        {
            LessonID = lessonid;
            ProblemID = problemid;
            ReplyList = new ObservableCollection<SubjQuesReplyInfo>();
        }

        /// <summary>
        /// Pages of up to 10 replies are loaded until a page comes back empty or Rest_num reaches
        /// 0. On the first call the list is empty, so paging starts from int.MaxValue in order 0
        /// and appends. On later calls it asks from the ID at index 0 in order 1 and inserts each
        /// new reply at the front.
        /// </summary>
        public void GetReplyList()
        {
            SubjQuesRet ques = new SubjQuesRet();

            //初始的时候使用最大值
            int sinceid = int.MaxValue;
            //<=0表示发布时间的正序，>0表示发布时间的倒序
            int sinceordered = 0;

            if (ReplyList.Count > 0)
            {
                sinceid = ReplyList[0].ID;
                sinceordered = 1;
            }
            // Lowered to Rest_num when fewer remain. For example, Rest_num 4 after a page makes
            // the next request ask for 4 items, and Rest_num 0 ends the loop.
            int count = 10;
            while (count > 0)
            {
                List<SubjQuesReplyInfo> replys = ques.GetSubjQuesReplys(sinceid, count, LessonID, ProblemID, sinceordered);
                if (replys.Count > 0)
                {
                    for (int i = 0; i < replys.Count; i++)
                    {
                        //只要Thumb是一个图片的后缀名，就可以判定HasPic为true
                        if (Utils.ContainsPicExtension(replys[i].Thumb))
                        {
                            replys[i].HasPic = true;
                        }

                        //如果已经加载过，则不重复加载
                        if (!IsAdded(replys[i]))
                        {
                            if (sinceordered == 1)
                            {
                                // Each reply of the page goes to index 0 in turn, so a page
                                // returned as A, B, C ends up as C, B, A ahead of the older items.
                                ReplyList.Insert(0, replys[i]);
                            }
                            else
                            {
                                ReplyList.Add(replys[i]);
                            }
                        }
                    }
                    sinceid = replys[replys.Count - 1].ID;
                    if (ques.Rest_num < count)
                    {
                        count = ques.Rest_num;
                    }
                }
                else
                {
                    count = 0;
                }
                // Runs after every page, including the empty last one, and starts two new threads
                // each time.
                UpdateList();
            }
        }


        //判断该订阅信息是否已经被加载过，避免重复加载
        private bool IsAdded(SubjQuesReplyInfo reply)
        {
            // Linear scan by ID, so a page costs list length times page size comparisons.
            for (int i = 0; i < ReplyList.Count; i++)
            {
                if (ReplyList[i].ID == reply.ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Neither thread is waited on, so GetReplyList returns before the images are set.
        /// </summary>
        private void UpdateList()
        {
            UpdateThumbnail();
            UpdatePicture();
        }
        private void UpdatePicture()
        {
            System.Threading.Thread limhThreadPicture = new System.Threading.Thread(
                () =>
                {
                    for (int i = 0; i < ReplyList.Count; i++)
                    {
                        SubjQuesReplyInfo reply = ReplyList[i];
                        // PicLoaded is set only when the conversion returns an image, so a failed
                        // picture is tried again on the next UpdateList.
                        if (!reply.PicLoaded && reply.HasPic)
                        {
                            ImageSource image = Utils.BitmapImageToImageSource(reply.Pic);
                            if (image != null)
                            {
                                reply.PicImage = image;
                                reply.PicLoaded = true;
                            }
                        }
                    }
                });
            limhThreadPicture.Start();
        }
        private void UpdateThumbnail()
        {
            System.Threading.Thread limhThreadAvatar = new System.Threading.Thread(
                () =>
                {
                    for (int i = 0; i < ReplyList.Count; i++)
                    {
                        SubjQuesReplyInfo reply = ReplyList[i];

                        // A participant card for the user takes priority over converting
                        // User_avatar_46.
                        StudentInfo s = Globals.ThisAddIn.Participations.GetCardByUID(reply.User_id);
                        if (s != null)
                        {
                            reply.AvatarImage = s.AvatarImage;
                        }
                        else
                        {
                            ImageSource image = Utils.BitmapImageToImageSource(reply.User_avatar_46);
                            if (image != null)
                            {
                                reply.AvatarImage = image;
                            }
                        }
                        // Until the full picture loads, the thumbnail fills PicImage. The null
                        // check keeps an image that is already set from being replaced.
                        if (!reply.PicLoaded && reply.HasPic)
                        {
                            if (reply.PicImage == null)
                                reply.PicImage = Utils.BitmapImageToImageSource(reply.Thumb);
                        }
                    }
                });
            limhThreadAvatar.Start();
        }

        /// <summary>
        /// Finds a reply by ID in ReplyList. When found, it fills a missing thumbnail and avatar,
        /// starts a thread for the full picture, makes the reply ReplyItem and returns true. With
        /// no match it returns false and leaves ReplyItem unchanged.
        /// </summary>
        private bool IfContains(int spid)
        {
            for (int i = 0; i < ReplyList.Count; i++)
            {
                if (ReplyList[i].ID == spid)
                {
                    if (!ReplyList[i].PicLoaded && (ReplyList[i].HasPic == true) && (ReplyList[i].PicImage == null))
                    {
                        ReplyList[i].PicImage = Utils.BitmapImageToImageSource(ReplyList[i].Thumb);
                    }

                    if (!ReplyList[i].PicLoaded && ReplyList[i].HasPic)
                    {
                        // The lambda captures i. The method returns right after, so i still points
                        // at the matched entry while the thread runs.
                        System.Threading.Thread limhThread = new System.Threading.Thread(
                            () =>
                            {
                                ImageSource image = Utils.BitmapImageToImageSource(ReplyList[i].Pic);
                                if (image != null)
                                {
                                    ReplyList[i].PicImage = image;
                                    ReplyList[i].PicLoaded = true;
                                }
                            });
                        limhThread.Start();
                    }

                    if (ReplyList[i].AvatarImage == null)
                    {
                        StudentInfo s = Globals.ThisAddIn.Participations.GetCardByUID(ReplyList[i].User_id);
                        if (s != null)
                        {
                            ReplyList[i].AvatarImage = s.AvatarImage;
                        }
                        else
                        {
                            ImageSource image = Utils.BitmapImageToImageSource(ReplyList[i].User_avatar_46);
                            if (image != null)
                            {
                                ReplyList[i].AvatarImage = image;
                            }
                        }
                    }
                    ReplyItem = ReplyList[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 通过ID获取单个主观题回复信息
        /// </summary>
        /// <param name="spid">主观题ID</param>
        public void GetReplyInfo(int spid)
        {
            SubjQuesRet ques = new SubjQuesRet();
            // Asks for one reply with spid + 1 as the since ID and order 0. The first reply
            // returned becomes ReplyItem.
            List<SubjQuesReplyInfo> replys = ques.GetSubjQuesReplys(spid + 1, 1, LessonID, ProblemID, 0);
            if (replys.Count > 0)
            {
                ReplyItem = replys[0];
                //只要Thumb是一个图片的后缀名，就可以判定HasPic为true
                if (Utils.ContainsPicExtension(ReplyItem.Thumb))
                {
                    // The thumbnail loads on the calling thread so ReplyItem has an image when the
                    // method returns. The full picture follows on a thread.
                    ReplyItem.PicImage = Utils.BitmapImageToImageSource(ReplyItem.Thumb);
                    ReplyItem.HasPic = true;
                }
                if (Utils.ContainsPicExtension(ReplyItem.Pic))
                {
                    // The local copy makes the thread write to this reply even if a later call
                    // replaces ReplyItem first.
                    SubjQuesReplyInfo item = ReplyItem;
                    System.Threading.Thread limhThreadPic = new System.Threading.Thread(() =>
                    {
                        ImageSource image = Utils.BitmapImageToImageSource(item.Pic);
                        if (image != null)
                        {
                            item.PicImage = image;
                            item.PicLoaded = true;
                        }
                        item.HasPic = true;
                    });
                    limhThreadPic.Start();
                }
                StudentInfo s = Globals.ThisAddIn.Participations.GetCardByUID(ReplyItem.User_id);
                if (s != null)
                {
                    ReplyItem.AvatarImage = s.AvatarImage;
                }
                else
                {
                    ReplyItem.AvatarImage = Utils.BitmapImageToImageSource(ReplyItem.User_avatar_46);
                }
            }
            else
            {
                ReplyItem = null;
            }
        }

        /// <summary>
        /// 主观题答案已发送
        /// </summary>
        /// <param name="spid">主观题答案ID</param>
        public void SubjReplySend(int spid, bool issend)
        {
            // IsSend is set on ReplyItem and on the first list entry with the same ID. Nothing
            // changes when neither matches.
            if (ReplyItem != null)
            {
                if (ReplyItem.ID == spid)
                {
                    ReplyItem.IsSend = issend;
                }
            }
            for (int i = 0; i < ReplyList.Count; i++)
            {
                if (ReplyList[i].ID == spid)
                {
                    ReplyList[i].IsSend = issend;
                    break;
                }
            }
        }

        /// <summary>
        /// Same avatar and thumbnail pass as UpdateThumbnail, but on the calling thread, so it
        /// blocks until every item is converted.
        /// </summary>
        private void UpdateThumbnil()
        {
            for (int i = 0; i < ReplyList.Count; i++)
            {
                SubjQuesReplyInfo reply = ReplyList[i];

                StudentInfo s = Globals.ThisAddIn.Participations.GetCardByUID(reply.User_id);
                if (s != null)
                {
                    reply.AvatarImage = s.AvatarImage;
                }
                else
                {
                    ImageSource image = Utils.BitmapImageToImageSource(reply.User_avatar_46);
                    if (image != null)
                    {
                        reply.AvatarImage = image;
                    }
                }
                if (!reply.PicLoaded && reply.HasPic)
                {
                    if (reply.PicImage == null)
                        reply.PicImage = Utils.BitmapImageToImageSource(reply.Thumb);
                }
            }
        }

        /// <summary>
        /// Needs ReplyItem to be non-null. Unlike the threaded loaders, it sets PicLoaded and
        /// HasPic even when the conversion returns null.
        /// </summary>
        private void UpdatePictureInfo()
        {
            ReplyItem.PicImage = Utils.BitmapImageToImageSource(ReplyItem.Pic);
            ReplyItem.PicLoaded = true;
            ReplyItem.HasPic = true;
        }
    }

    /// <summary>
    /// 富文本标签管理
    /// </summary>
    public class TagSpliter
    {
        /// <summary>
        /// Nothing clears this list, so a second Split or Split2 on the same instance adds to the
        /// earlier output. Keys are NORMAL_TAG or an opening tag string.
        /// </summary>
        public List<KeyValuePair<string, string>> TextList = new List<KeyValuePair<string, string>>();


        //定义的标签名
        public static string[] TAG_FORE = { SUB_TAG, SUP_TAG };
        /// <summary>
        /// Kept in step with TAG_FORE: index 0 is the sub pair and 1 the sup pair. The split
        /// methods pass these indices as tag1 and tag2.
        /// </summary>
        public static string[] TAG_REAR = { "</sub>", "</sup>" };

        //Text:type1:文件内容 #Img:file_name_on_client|file_server_url|res1|res2#
        //type文件后缀名{IMG_TYPE, TABLE_TYPE}
        //文件里的后缀名包括：文件本地路径名file_name_on_client，文件服务器端的URL file_server_url，以及附加字段如文件大小和类型

        public const string IMG_TYPE = "Img";
        public const string TABLE_TYPE = "Table";
        public const string TEXT_TYPE = "Txt";

        public const string SUB_TAG = "<sub>";
        public const string SUP_TAG = "<sup>";
        public const string NORMAL_TAG = "<norm>";

        /// <summary>
        /// GetTypeID parses only these prefixes, so a segment such as "Txt:abc" stays whole as text
        /// and gives (Txt, "Txt:abc").
        /// </summary>
        private static string[] TYPE_LIST = { IMG_TYPE, TABLE_TYPE };


        /// <summary>
        /// Cuts the text at the first opening tag and the first closing tag into before, inside and
        /// after, any of which may be empty. It returns an empty list when either tag is missing.
        /// Example: "H&lt;sub&gt;2&lt;/sub&gt;O" has the opening tag at 1 and the closing tag at 7,
        /// giving "H", "2" and "O". The first closing tag must follow the first opening tag, or
        /// Substring gets a negative length and throws.
        /// </summary>
        private static List<string> SplitByTag(string text, string foreTag, string rearTag)
        {
            List<string> List = new List<string>();
            if (text.Contains(foreTag) && text.Contains(rearTag))
            {
                int fore = text.IndexOf(foreTag);
                int rear = text.IndexOf(rearTag);
                string pre = text.Substring(0, fore);
                List.Add(pre);
                fore += foreTag.Length;
                string subtext = text.Substring(fore, rear - fore);
                List.Add(subtext);
                rear += rearTag.Length;
                string post = text.Substring(rear, text.Length - rear);
                List.Add(post);
            }
            return List;
        }


        /// <summary>
        /// Appends to the end of TextList, unlike Split, which inserts from index 0. Sub pairs are
        /// handled first when both kinds are present. Text with no complete pair, even an empty
        /// string, is added whole as NORMAL_TAG.
        /// </summary>
        public List<KeyValuePair<string, string>> Split2(string text)
        {
            if (text.Contains(TAG_FORE[0]) && text.Contains(TAG_REAR[0]))
            {
                SplitByOrder2(text, 0, 1);
            }
            else if (text.Contains(TAG_FORE[1]) && text.Contains(TAG_REAR[1]))
            {
                SplitByOrder2(text, 1, 0);
            }
            else
            {
                TextList.Add(new KeyValuePair<string, string>(NORMAL_TAG, text));
            }
            return TextList;
        }

        /// <summary>
        /// 递归把含有<sub></sub>和<sup></sup>的文本生成文本-标签链表，标签默认样式或上下标，本次使用先找到的标签为前部文本
        /// </summary>
        /// <param name="text">富文本</param>
        private void SplitByOrder2(string text, int tag1, int tag2)
        {
            // Callers only get here after checking that both tags of tag1 are present, so the list
            // has three entries. Example: "x<sup>2</sup>+y<sub>1</sub>" is cut at sub first. The
            // part before it holds a sup pair, so the method recurses with the tags swapped and
            // adds "x", "2" as <sup> and "+y". Then "1" is added as <sub>, which keeps source
            // order.
            List<string> List = SplitByTag(text, TAG_FORE[tag1], TAG_REAR[tag1]);
            if (!string.IsNullOrEmpty(List[0]))
            {
                if (List[0].Contains(TAG_FORE[tag2]) && List[0].Contains(TAG_REAR[tag2]))
                {
                    SplitByOrder2(List[0], tag2, tag1);
                }
                else
                {
                    TextList.Add(new KeyValuePair<string, string>(NORMAL_TAG, List[0]));
                }
            }
            if (!string.IsNullOrEmpty(List[1]))
            {
                TextList.Add(new KeyValuePair<string, string>(TAG_FORE[tag1], List[1]));
            }
            if (!string.IsNullOrEmpty(List[2]))
            {
                // The rest goes back through Split2, which checks both tag kinds again. Its return
                // value is the same TextList and is ignored.
                Split2(List[2]);
            }
        }


        /// <summary>
        /// 把含有<sub></sub>和<sup></sup>的文本生成文本-标签链表，标签默认样式或上下标
        /// </summary>
        /// <param name="text">富文本</param>
        /// <returns>文本均是已获取富文本内容的文本</returns>
        public List<KeyValuePair<string, string>> Split(string text)
        {
            // Starting at 0 puts this call's pieces at the front of TextList, in source order,
            // ahead of anything left from earlier calls.
            int count = 0;
            Split(text, ref count);
            return TextList;
        }

        /// <summary>
        /// 递归把含有<sub></sub>和<sup></sup>的文本生成文本-标签链表，标签默认样式或上下标
        /// </summary>
        /// <param name="text">富文本</param>
        /// <param name="count">链表插入文本标签的位置</param>
        private void Split(string text, ref int count)
        {
            if (text.Contains(TAG_FORE[0]) && text.Contains(TAG_REAR[0]))
            {
                //先找 <sub> 后找 <sup>
                SplitByOrder(text, ref count, 0, 1);
                return;
            }
            if (text.Contains(TAG_FORE[1]) && text.Contains(TAG_REAR[1]))
            {
                //先找 <sup> 后找 <sub>
                SplitByOrder(text, ref count, 1, 0);
                return;
            }
            // Text without a complete pair becomes one NORMAL_TAG entry at the current position,
            // and the position moves past it.
            TextList.Insert(count, new KeyValuePair<string, string>(NORMAL_TAG, text));
            count++;
        }

        /// <summary>
        /// 递归把含有前部标签和后部标签的文本生成文本-标签链表，链表插入位置由count指定，本次使用先找到的标签为前部文本
        /// </summary>
        /// <param name="text">富文本</param>
        /// <param name="count">链表插入文本标签的位置</param>
        /// <param name="tag1">先找的标签序号</param>
        /// <param name="tag2">后找的标签序号</param>
        private void SplitByOrder(string text, ref int count, int tag1, int tag2)
        {
            // count is shared by ref through every recursion, so each insert lands right after the
            // previous one. Example: with count 0 and "a<sup>b</sup>", "a" goes to index 0 and "b"
            // to index 1, leaving count at 2.
            List<string> List = SplitByTag(text, TAG_FORE[tag1], TAG_REAR[tag1]);
            if (!string.IsNullOrEmpty(List[0]))
            {
                if (List[0].Contains(TAG_FORE[tag2]) && List[0].Contains(TAG_REAR[tag2]))
                {
                    SplitByOrder(List[0], ref count, tag2, tag1);
                }
                else
                {
                    TextList.Insert(count, new KeyValuePair<string, string>(NORMAL_TAG, List[0]));
                    count++;
                }
            }
            if (!string.IsNullOrEmpty(List[1]))
            {
                TextList.Insert(count, new KeyValuePair<string, string>(TAG_FORE[tag1], List[1]));
                count++;
            }
            if (!string.IsNullOrEmpty(List[2]))
            {
                Split(List[2], ref count);
            }
        }

        /// <summary>
        /// 把含#Img:item#和#Txt:item#的文本生成类型-数值链表，#Img:item#（item有file_name_on_client|file_server_url|\res1|res2）与#Txt:item#混合匹配
        /// 不匹配的文本会带有NULL值
        /// </summary>
        /// <param name="text">text:type1:文件内容 #Img:file_name_on_client|file_server_url|\res1|res2#</param>
        /// <returns></returns>
        public static List<KeyValuePair<string, string>> SplitText2MagWPair(string text)
        {
            // Example: "intro #Img:a.png|srv|1|2# end" splits at '#' into "intro ",
            // "Img:a.png|srv|1|2" and " end". That gives (Txt, "intro"), (Img, "a.png|srv|1|2")
            // and (Txt, "end"). Empty or blank segments add nothing.
            List<KeyValuePair<string, string>> lists = new List<KeyValuePair<string, string>>();
            string[] texts = text.Split('#');
            for (int i = 0; i < texts.Length; i++)
            {
                // The segment is not trimmed first, so a leading space before Img or Table makes
                // it plain text. The key is everything before the first colon, so "Tables:x" gives
                // the key "Tables".
                string[] tis = GetTypeID(texts[i]);
                if (tis != null && tis.Length > 1)
                {
                    // Only the part between the first and second colon is kept, so anything after
                    // a second colon in an item is dropped. An Img or Table segment with no colon
                    // is kept as text.
                    KeyValuePair<string, string> pair = new KeyValuePair<string, string>(tis[0], tis[1].Trim());
                    lists.Add(pair);
                }
                else if (!string.IsNullOrEmpty(texts[i]))
                {
                    KeyValuePair<string, string> pair = new KeyValuePair<string, string>(TEXT_TYPE, texts[i].Trim());
                    if (!string.IsNullOrEmpty(pair.Value))
                    {
                        lists.Add(pair);
                    }
                }
            }
            return lists;
        }

        /// <summary>
        /// 获取文件后缀名，返回文件类型及内容
        /// </summary>
        /// <param name="text">text:type1:文件内容 #Img:file_name_on_client|file_server_url|\res1|res2#</param>
        /// <returns></returns>
        private static string[] GetTypeID(string text)
        {
            // null tells the caller the segment has no known prefix, so it is treated as text.
            string[] Strings = null;
            for (int i = 0; i < TYPE_LIST.Length; i++)
            {
                // The prefix match is case-sensitive and does not need a colon. Any segment that
                // starts with "Img" or "Table" is split at its colons; otherwise null is returned.
                if (text.StartsWith(TYPE_LIST[i]))
                {
                    Strings = text.Split(':');
                    break;
                }
            }
            return Strings;
        }
    }
}
