/*
 * Holds one follow row: UserID follows FriendID. The tests query it as table UserFriend, with one
 * row per follower and followed pair.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 关注关系（BlackGroup 1 为黑名单）
    /// </summary>
    public class M_UserFriendTable
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int FriendID { get; set; }
        public int GroupID { get; set; }
        public int FriendState { get; set; }
        public int BlackGroup { get; set; }
        public int FanRead { get; set; }
        public DateTime Addtime { get; set; }
    }
}
