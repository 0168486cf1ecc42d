/*
 * Holds a member's basic profile. Strings default to "", so a field whose column is NULL stays
 * empty, because SqlHelper.GetList skips DBNull values.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 会员基本资料
    /// </summary>
    public class M_Uinfo
    {
        public int UserId { get; set; }
        public string HoneyName { get; set; } = "";
        public string UserFace { get; set; } = "";
        public string Province { get; set; } = "";
        public string County { get; set; } = "";
        public string QQ { get; set; } = "";
        public string MSN { get; set; } = "";
        public string BirthDay { get; set; } = "";
    }
}
