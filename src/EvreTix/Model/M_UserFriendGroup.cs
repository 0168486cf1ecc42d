/*
 * Describes a member's named friend group. OrderID and BlackGroup are plain integers that
 * SqlHelper fills by column name.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 好友分组
    /// </summary>
    public class M_UserFriendGroup
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public string GroupName { get; set; } = "";
        public int BlackGroup { get; set; }
        public int OrderID { get; set; }
    }
}
