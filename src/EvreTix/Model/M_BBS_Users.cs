/*
 * Holds one BBS_Users row for B_BBS_Users. Text properties start as empty strings, so a new model
 * never has null text; numbers start at 0 and dates at DateTime.MinValue until they are set.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 论坛会员
    /// </summary>
    public class M_BBS_Users
    {
        public int UserID { get; set; }
        public string UserName { get; set; } = "";
        public string UserPassword { get; set; } = "";
        public string UserEmail { get; set; } = "";
        public int UserMoney { get; set; }
        public int UserRoleID { get; set; }
        public DateTime UserRegisterTime { get; set; }
        public DateTime UserPostTime { get; set; }
        public DateTime UserActivityTime { get; set; }
        public DateTime Birthday { get; set; }
        public DateTime BankDate { get; set; }
    }
}
