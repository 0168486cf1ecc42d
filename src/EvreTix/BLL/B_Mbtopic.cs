/*
 * Provides the queries behind topic lists in Mbtopic: by theme, followed members, city, keyword,
 * mention and forward source. Several methods take comma-separated ID or type lists and match them
 * with instr against a copy wrapped in commas. The mention queries share the Mentions pattern.
 * Comment and Sendto are overwritten with values the caller computes; nothing here increments
 * them.
 */
using System;
using System.Data;
using System.Web;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 微博（TopicType 0 发表，1 转发，2、3 对某人说）
    /// </summary>
    public class B_Mbtopic
    {
        private const string Mentions = "Content LIKE '%@' || @p0 || '%'";

        public int GetInsert(M_Mbtopic model)
        {
            return SqlHelper.Insert("Mbtopic", model);
        }

        public M_Mbtopic GetSelect(int id)
        {
            return SqlHelper.GetModel<M_Mbtopic>("SELECT * FROM Mbtopic WHERE id=@p0", id);
        }

        public bool DeleteByGroupID(int id)
        {
            return SqlHelper.ExecuteNonQuery("DELETE FROM Mbtopic WHERE id=@p0", id) > 0;
        }

        public string GetContents(string id)
        {
            // A non-numeric id becomes 0 through CLng before the lookup.
            return GetSelect(Common.DataConverter.CLng(id)).Content;
        }

        /// <summary>
        /// 会员最新的一条微博
        /// </summary>
        public M_Mbtopic GetSelect_userid(int userId)
        {
            return SqlHelper.GetModel<M_Mbtopic>("SELECT * FROM Mbtopic WHERE MbID=@p0 ORDER BY id DESC LIMIT 1", userId);
        }

        public bool GetUpdateSend(int id, string sendto)
        {
            // sendto arrives as text, and CLng stores 0 when it is not a whole number, for example
            // "12a".
            return SqlHelper.ExecuteNonQuery("UPDATE Mbtopic SET Sendto=@p1 WHERE id=@p0", id, Common.DataConverter.CLng(sendto)) > 0;
        }

        public bool GetUpdateCom(int id, string comment)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE Mbtopic SET Comment=@p1 WHERE id=@p0", id, Common.DataConverter.CLng(comment)) > 0;
        }

        /// <summary>
        /// 不是当前登录会员的微博时为 "1"
        /// </summary>
        public string IsUserMircobo(string userId)
        {
            // Returns "0" when the given ID equals the logged-in member's UserID, and "1"
            // otherwise.
            return new B_User().GetLogin().UserID == Common.DataConverter.CLng(userId) ? "0" : "1";
        }

        /// <summary>
        /// 最新一条评论
        /// </summary>
        public string GetNewBroads(string id)
        {
            // The LEFT JOIN keeps a comment whose author row is gone; that row's UserName is
            // DBNull, which concatenates as an empty string.
            DataTable dt = SqlHelper.ExecuteTable("SELECT u.UserName, c.Content FROM MbComment c LEFT JOIN Users u ON u.UserID=c.UserId WHERE c.TipId=@p0 AND c.Type=0 ORDER BY c.ID DESC LIMIT 1", Common.DataConverter.CLng(id));
            if (dt.Rows.Count == 0)
            {
                return "";
            }
            // The combined name and content are encoded, so markup in either is shown as text; a
            // topic with no comment yields an empty string.
            return HttpUtility.HtmlEncode(dt.Rows[0]["UserName"] + "：" + dt.Rows[0]["Content"]);
        }

        /// <summary>
        /// 话题 parentId 下（小于 0 为全部）类型在 types 中的微博，最新在前，top 不大于 0 为全部
        /// </summary>
        public DataTable Select_ParentID(int parentId, string types, int top)
        {
            // types "0,1" becomes ",0,1," and TopicType 1 becomes ",1,", so instr matches whole
            // values only and 1 never matches 10. A top of 0 or less passes -1, the value these
            // LIMIT clauses use for all rows.
            return SqlHelper.ExecuteTable("SELECT * FROM Mbtopic WHERE (@p0 < 0 OR ParentID=@p0) AND instr(',' || @p1 || ',', ',' || TopicType || ',') > 0 ORDER BY id DESC LIMIT @p2", parentId, types, top > 0 ? top : -1);
        }

        /// <summary>
        /// 所关注的人的微博
        /// </summary>
        public DataTable Select_AttionMy(int userId, int topicClass)
        {
            // Followed members come from UserFriend rows with BlackGroup 0, so blacklist entries
            // add no topics.
            return SqlHelper.ExecuteTable("SELECT * FROM Mbtopic WHERE TopicClass=@p1 AND MbID IN (SELECT FriendID FROM UserFriend WHERE UserID=@p0 AND BlackGroup=0) ORDER BY id DESC", userId, topicClass);
        }

        /// <summary>
        /// 提到 @userName 而阅读状态为 isRead 的微博
        /// </summary>
        public DataTable SelectLitter(string userName, int isRead)
        {
            // isRead is compared exactly, so pass 0 for unread mentions; UpdateTopicByisRead
            // applies to every mention of the name whatever its current isRead.
            return SqlHelper.ExecuteTable("SELECT * FROM Mbtopic WHERE " + Mentions + " AND Inputer<>@p0 AND isRead=@p1 ORDER BY id DESC", userName, isRead);
        }

        public bool UpdateTopicByisRead(string userName, int isRead)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE Mbtopic SET isRead=@p1 WHERE " + Mentions + " AND Inputer<>@p0", userName, isRead) > 0;
        }

        /// <summary>
        /// 提到 @userName 的微博，及写给他的类型为 topicType 的私信
        /// </summary>
        public DataTable Select_Topic(string userName, int topicType)
        {
            // The second branch matches rows of type topicType whose Inputer is userName itself,
            // and those rows need not mention anyone.
            return SqlHelper.ExecuteTable("SELECT * FROM Mbtopic WHERE (" + Mentions + " AND Inputer<>@p0) OR (TopicType=@p1 AND Inputer=@p0) ORDER BY id DESC", userName, topicType);
        }

        /// <summary>
        /// 会员自己发出的私信及提到别人的微博
        /// </summary>
        public DataTable Select_UserTop(int userId)
        {
            // TopicType 3 rows are included even when their content has no '@'.
            return SqlHelper.ExecuteTable("SELECT * FROM Mbtopic WHERE MbID=@p0 AND (TopicType=3 OR Content LIKE '%@%') ORDER BY id DESC", userId);
        }

        /// <summary>
        /// 转发自这条微博的微博
        /// </summary>
        public DataTable Select_ForId(int id)
        {
            return SqlHelper.ExecuteTable("SELECT * FROM Mbtopic WHERE ForId=@p0 ORDER BY id DESC", id);
        }

        /// <summary>
        /// 逗号分隔的会员发的微博，含关键字 key；type 1 原创，2 转发，3 带图片，其余为全部
        /// </summary>
        public DataTable Select_UserBKey(string userIds, string key, int type)
        {
            // A null key becomes an empty string, which makes the LIKE pattern %% and matches any
            // content. With type 2 only the ForId>0 clause can fail; any type other than 1, 2 or 3
            // leaves all three clauses true.
            return SqlHelper.ExecuteTable("SELECT * FROM Mbtopic WHERE instr(',' || @p0 || ',', ',' || MbID || ',') > 0 AND Content LIKE '%' || @p1 || '%'"
                + " AND (@p2 <> 1 OR ForId=0) AND (@p2 <> 2 OR ForId>0) AND (@p2 <> 3 OR ImgUrl<>'') ORDER BY id DESC", userIds, key ?? "", type);
        }

        /// <summary>
        /// 内容含关键字的微博
        /// </summary>
        public DataTable GetSelByContent(string key)
        {
            return SqlHelper.ExecuteTable("SELECT * FROM Mbtopic WHERE TopicType IN (0,1) AND Content LIKE '%' || @p0 || '%' ORDER BY id DESC", key ?? "");
        }

        /// <summary>
        /// 所在城市为 city 的会员发的微博，top 小于 0 为全部
        /// </summary>
        public DataTable SelectCity(string city, int top)
        {
            // Only TopicType 0 and 1 are listed; top -1 returns every matching topic.
            return SqlHelper.ExecuteTable("SELECT t.* FROM Mbtopic t JOIN UserBase b ON b.UserId=t.MbID WHERE b.County=@p0 AND t.TopicType IN (0,1) ORDER BY t.id DESC LIMIT @p1", city, top);
        }
    }
}
