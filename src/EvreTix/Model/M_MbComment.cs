/*
 * One MbComment row. ToUSerid, Type and isRead drive the received-comment and read-state queries
 * in B_MbComment; Content starts empty rather than null.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 微博评论（Type 0 评论，1 回复）
    /// </summary>
    public class M_MbComment
    {
        public int ID { get; set; }
        public int TipId { get; set; }
        public int UserId { get; set; }
        public int ToUSerid { get; set; }
        public int ParentID { get; set; }
        public int Type { get; set; }
        public string Content { get; set; } = "";
        public DateTime ComTime { get; set; }
        public int isRead { get; set; }
    }
}
