/*
 * Stores and removes saved topics in HidTopic. Removal is limited to the member that
 * B_User.GetLogin reports, so a delete only touches that member's rows.
 */
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 收藏的微博
    /// </summary>
    public class B_HidTopic
    {
        public int GetInsert(M_HidTopic model)
        {
            return SqlHelper.Insert("HidTopic", model);
        }

        /// <summary>
        /// 取消当前会员对微博 id 的收藏
        /// </summary>
        public bool DeleteByGroupID(int id)
        {
            return SqlHelper.ExecuteNonQuery("DELETE FROM HidTopic WHERE HiMbTId=@p0 AND UserId=@p1", id, new B_User().GetLogin().UserID) > 0;
        }
    }
}
