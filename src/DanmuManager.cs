/*
 * Gathers danmu messages into a dictionary keyed by message id by paging through repeated DanmuRet
 * requests. DanmuList hands out a snapshot of that dictionary as key-value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Rain
{
     public class DanmuManager
    {
         public Dictionary<int,string> DanmuCollection;
         
         public DanmuManager()
         {
             DanmuCollection = new Dictionary<int,string>();
         }

        /// <summary>
        /// A new list is built on each read, so callers can change it without touching the
        /// collection; the order is the dictionary's enumeration order, not sorted by id.
        /// </summary>
        public List<KeyValuePair<int,string>> DanmuList
        {
            get
            {
                return this.DanmuCollection.ToList();
            }
        }

         /// <summary>
         /// Clears the collection, then pages from Int32.MaxValue in steps of ten, each time using
         /// the last returned id as the next start. When Rest_num drops below the page size the
         /// next request asks for just that many; for example, Rest_num 3 makes the next page 3,
         /// and Rest_num 0 ends the loop. An empty page, including one from a failed request, also
         /// ends it.
         /// </summary>
         public void GetDanmuList()
         {
             DanmuCollection.Clear();
             DanmuRet ret=new DanmuRet();
             int start=Int32.MaxValue;
             int count=10;
             while (count>0)
             {
                 List<DanmuInfo> temp = ret.GetDanmuList(start,count);
                 if (temp.Count>0)
                 {
                     foreach (DanmuInfo item in temp)
                     {
                         this.AddDanmu(item.ID,item.Message);
                     }
                     start = temp[temp.Count - 1].ID;
                     if (ret.Rest_num<count)
                     {
                         count= ret.Rest_num;
                     }
                 }
                 else
                 {
                     count = 0;
                 }
             }
             
         }

         /// <summary>
         /// A duplicate id keeps the first text and returns false; a new id is added and returns
         /// true.
         /// </summary>
         public bool AddDanmu(int id,string text)
         {
             if (!DanmuCollection.ContainsKey(id))
             {
                 DanmuCollection.Add(id, text);
                 return true;
             }
             return false;
         }

    }
}
