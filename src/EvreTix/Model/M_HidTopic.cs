/*
 * One saved-topic row: HiMbTId is the topic's id, and UserId is the member who saved it.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 收藏的微博
    /// </summary>
    public class M_HidTopic
    {
        public int ID { get; set; }
        public int HiMbTId { get; set; }
        public int UserId { get; set; }
        public DateTime HiTime { get; set; }
    }
}
