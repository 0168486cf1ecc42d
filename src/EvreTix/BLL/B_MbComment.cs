/*
 * Reads and writes comment rows in MbComment. The shared Received filter picks comments written by
 * someone other than the member that are either addressed to the member or are top-level comments
 * on the member's own Mbtopic rows. GetSelectByUserAndType and UpdateIsRead splice that filter in
 * and bind the member's ID to @p0.
 */
using System.Data;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 微博评论：Type 0 评论微博，1 回复评论
    /// </summary>
    public class B_MbComment
    {
        /// <summary>
        /// 收到的：评论我的微博、回复或写给我的
        /// </summary>
        private const string Received = "c.UserId<>@p0 AND (c.ToUSerid=@p0 OR (c.Type=0 AND c.TipId IN (SELECT id FROM Mbtopic WHERE MbID=@p0)))";

        public int GetInsert(M_MbComment model)
        {
            return SqlHelper.Insert("MbComment", model);
        }

        public M_MbComment GetSelect(int id)
        {
            return SqlHelper.GetModel<M_MbComment>("SELECT * FROM MbComment WHERE ID=@p0", id);
        }

        public bool DeleteByGroupID(int id)
        {
            return SqlHelper.ExecuteNonQuery("DELETE FROM MbComment WHERE ID=@p0", id) > 0;
        }

        /// <summary>
        /// 微博 tipId 的评论，最新在前
        /// </summary>
        public DataTable GetSelectByTopid(int tipId, int type, int parentId)
        {
            return SqlHelper.ExecuteTable("SELECT * FROM MbComment WHERE TipId=@p0 AND Type=@p1 AND ParentID=@p2 ORDER BY ID DESC", tipId, type, parentId);
        }

        /// <summary>
        /// type 0 收到的评论，1 发出的评论；isRead 小于 0 时不限阅读状态
        /// </summary>
        public DataTable GetSelectByUserAndType(int userId, int type, int isRead)
        {
            // An isRead of -1 makes (@p1 < 0 OR ...) true for every row and so drops the read
            // filter; 0 or 1 keeps only rows with that value.
            return SqlHelper.ExecuteTable("SELECT c.* FROM MbComment c WHERE " + (type == 0 ? Received : "c.UserId=@p0")
                + " AND (@p1 < 0 OR c.isRead=@p1) ORDER BY c.ID DESC", userId, isRead);
        }

        /// <summary>
        /// type 0 收到的评论，1 对我发出的评论的回复，标为 isRead
        /// </summary>
        public bool UpdateIsRead(int userId, int isRead, int type)
        {
            // The update goes by ID through a subquery because the Received text refers to the
            // alias c, which the outer UPDATE does not define.
            return SqlHelper.ExecuteNonQuery("UPDATE MbComment SET isRead=@p1 WHERE ID IN (SELECT c.ID FROM MbComment c WHERE "
                + (type == 0 ? Received : "c.Type=1 AND c.ToUSerid=@p0") + ")", userId, isRead) > 0;
        }
    }
}
