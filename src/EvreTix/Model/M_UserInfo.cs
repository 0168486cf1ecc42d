/*
 * Holds a member account. When SqlHelper.GetModel finds no row, it returns a new instance whose
 * UserID is 0.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 会员
    /// </summary>
    public class M_UserInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; } = "";
        public string UserPwd { get; set; } = "";
        public string Email { get; set; } = "";
        public int Status { get; set; }
        public DateTime RegTime { get; set; }
        public string Remark { get; set; } = "";
        /// <summary>
        /// True for that empty model (UserID 0) and for any negative id, so callers test this
        /// instead of null.
        /// </summary>
        public bool IsNull { get { return UserID <= 0; } }
    }
}
