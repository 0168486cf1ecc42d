/*
 * One Mbtopic row. TopicType is 0 for a post, 1 for a forward, and 2 or 3 for an addressed
 * message. Queries treat ForId 0 as an original and above 0 as a forward, and an empty ImgUrl as
 * no image. MbID is the author's member ID and Inputer the author's name, which the mention
 * queries compare. GetUpdateCom and GetUpdateSend set Comment and Sendto, and isRead records
 * whether a mention has been read.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 一条微博
    /// </summary>
    public class M_Mbtopic
    {
        public int id { get; set; }
        public string Title { get; set; } = "";
        public string Content { get; set; } = "";
        public string Inputer { get; set; } = "";
        public int MbID { get; set; }
        public int ParentID { get; set; }
        public int ForId { get; set; }
        public int ForwardTID { get; set; }
        public int TopicType { get; set; }
        public int TopicClass { get; set; }
        public int ClassID { get; set; }
        public int Comment { get; set; }
        public int Sendto { get; set; }
        public int Recommend { get; set; }
        public int Elect { get; set; }
        public int SendType { get; set; }
        public int Start { get; set; }
        public string ImgUrl { get; set; } = "";
        public string CreateIP { get; set; } = "";
        public DateTime CreateTime { get; set; }
        public string ChangeIP { get; set; } = "";
        public DateTime ChangeTime { get; set; }
        public int isRead { get; set; }
    }
}
