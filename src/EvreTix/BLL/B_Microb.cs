/*
 * Looks up member profile rows in Microb and lists members by fan count, tag or ID list. The list
 * queries share SelectUsers, which joins Users so each row carries UserName and Remark beside the
 * Microb columns. CheckLogin hands the check to B_User.
 */
using System;
using System.Data;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员的微博（资料、粉丝数、关注数、话题、标签）
    /// </summary>
    public class B_Microb
    {
        /// <summary>
        /// Ends in a space so the appended WHERE clause joins on cleanly; the inner JOIN drops
        /// Microb rows with no matching Users row.
        /// </summary>
        private const string SelectUsers = "SELECT m.*, u.UserName, u.Remark FROM Microb m JOIN Users u ON u.UserID=m.UserId ";

        public bool CheckLogin()
        {
            return new B_User().CheckLogin();
        }

        public int GetInsert(M_Microb model)
        {
            return SqlHelper.Insert("Microb", model);
        }

        public bool GetUpdate(M_Microb model)
        {
            return SqlHelper.Update("Microb", model);
        }

        public M_Microb GetSelectUserid(int userId)
        {
            return SqlHelper.GetModel<M_Microb>("SELECT * FROM Microb WHERE UserId=@p0", userId);
        }

        /// <summary>
        /// 会员发过的微博数
        /// </summary>
        public int Select_Unum(string userName)
        {
            // Counts by the Inputer name rather than by ID, so the stored name has to match
            // exactly.
            return Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT COUNT(*) FROM Mbtopic WHERE Inputer=@p0", userName));
        }

        /// <summary>
        /// 粉丝最多的会员，top 小于 0 时为全部
        /// </summary>
        public DataTable GetSelectByFans(int top)
        {
            // Only rows with Start 1 are listed; equal fan counts fall back to m.id order, which
            // keeps the list stable.
            return SqlHelper.ExecuteTable(SelectUsers + "WHERE m.Start=1 ORDER BY m.Fans DESC, m.id LIMIT @p0", top);
        }

        /// <summary>
        /// 标签含 key 的会员
        /// </summary>
        public DataTable GetSelectByUsers(string key)
        {
            // Wrapping key in commas matches a whole tag: key 美食 gives %,美食,%, which finds
            // ",旅行,美食," but not a longer tag that merely contains 美食.
            return SqlHelper.ExecuteTable(SelectUsers + "WHERE m.BiaoQian LIKE '%,' || @p0 || ',%' ORDER BY m.Fans DESC", key);
        }

        public DataTable GetSelectByUser(string key)
        {
            return GetSelectByUsers(key);
        }

        /// <summary>
        /// 逗号分隔的会员 ID 对应的会员
        /// </summary>
        public DataTable Select_u(string userIds)
        {
            return SqlHelper.ExecuteTable(SelectUsers + "WHERE instr(',' || @p0 || ',', ',' || m.UserId || ',') > 0 ORDER BY m.Fans DESC", userIds);
        }
    }
}
