/*
 * Reads and inserts forum member rows in BBS_Users. The lookup matches UserName exactly, and
 * GetInsert returns whatever SqlHelper.Insert reports.
 */
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 论坛会员（PlugDataBase 为 true 时登录同步）
    /// </summary>
    public class B_BBS_Users
    {
        public M_BBS_Users GetBBsUserByName(string userName)
        {
            return SqlHelper.GetModel<M_BBS_Users>("SELECT * FROM BBS_Users WHERE UserName=@p0", userName);
        }

        public int GetInsert(M_BBS_Users model)
        {
            return SqlHelper.Insert("BBS_Users", model);
        }
    }
}
