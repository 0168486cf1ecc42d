/*
 * Manages follow, blacklist and friend-group rows in UserFriend and UserFriendGroup. A row means
 * UserID follows FriendID: BlackGroup 0 marks an ordinary follow and 1 a blacklist entry, so most
 * queries filter on that column. InsertUserFriend and InsertUserFriends return a user-facing
 * message for every outcome, success included.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 关注与黑名单：UserID 关注 FriendID；BlackGroup 为 1 的是黑名单，分组的 BlackGroup 2 为默认分组
    /// </summary>
    public class B_UserFriend
    {
        public DataTable GetGroup(int userId)
        {
            return SqlHelper.ExecuteTable("SELECT * FROM UserFriendGroup WHERE UserID=@p0", userId);
        }

        public int InsertUserFriendGroup(M_UserFriendGroup model)
        {
            return SqlHelper.Insert("UserFriendGroup", model);
        }

        public M_UserFriendGroup GetGroupByid(int userId, string groupName, int type)
        {
            return SqlHelper.GetModel<M_UserFriendGroup>("SELECT * FROM UserFriendGroup WHERE UserID=@p0 AND GroupName=@p1", userId, groupName);
        }

        public M_UserFriendGroup GetGroupByid(int userId, int blackGroup)
        {
            return SqlHelper.GetModel<M_UserFriendGroup>("SELECT * FROM UserFriendGroup WHERE UserID=@p0 AND BlackGroup=@p1", userId, blackGroup);
        }

        /// <summary>
        /// 会员的第一个好友分组（不是黑名单）
        /// </summary>
        public M_UserFriendGroup GetFriendGroupMoByUserID(int userId)
        {
            // Groups with BlackGroup 1 are skipped, and the lowest OrderID wins.
            return SqlHelper.GetModel<M_UserFriendGroup>("SELECT * FROM UserFriendGroup WHERE UserID=@p0 AND BlackGroup<>1 ORDER BY OrderID LIMIT 1", userId);
        }

        /// <summary>
        /// userId 对 friendId 的关注（不含黑名单）
        /// </summary>
        public M_UserFriendTable GetUserFriendByUserIDAndFriendID(int userId, int friendId)
        {
            return SqlHelper.GetModel<M_UserFriendTable>("SELECT * FROM UserFriend WHERE UserID=@p0 AND FriendID=@p1 AND BlackGroup=0", userId, friendId);
        }

        public List<M_UserFriendTable> GetUserFriendByUserIDs(int userId)
        {
            return SqlHelper.GetList<M_UserFriendTable>("SELECT * FROM UserFriend WHERE UserID=@p0 AND BlackGroup=0", userId);
        }

        /// <summary>
        /// 分组 groupId 中的关注；blackGroup 为 1 时取黑名单
        /// </summary>
        public List<M_UserFriendTable> GetUserFriendByUserID(int userId, int blackGroup, int groupId, int friendState)
        {
            // (BlackGroup=1)=(@p1=1) compares two truth values. A blackGroup of 1 yields only
            // blacklist rows, while 0 or any other value yields every row whose BlackGroup is not
            // 1.
            return SqlHelper.GetList<M_UserFriendTable>("SELECT * FROM UserFriend WHERE UserID=@p0 AND (BlackGroup=1)=(@p1=1) AND GroupID=@p2 AND FriendState=@p3", userId, blackGroup, groupId, friendState);
        }

        /// <summary>
        /// type 0 会员关注的人，1 会员的粉丝；blackGroup 为 1 时取黑名单
        /// </summary>
        public DataTable GetSelectFriend(int userId, int type, int blackGroup)
        {
            // type 0 matches on UserID, the people the member follows; any other type matches on
            // FriendID, the member's followers. The column name is picked in C#, not taken from
            // input.
            return SqlHelper.ExecuteTable("SELECT * FROM UserFriend WHERE " + (type == 0 ? "UserID" : "FriendID") + "=@p0 AND (BlackGroup=1)=(@p1=1) ORDER BY ID DESC", userId, blackGroup);
        }

        /// <summary>
        /// 粉丝数；isNew 为 1 时只数还没看过的新粉丝
        /// </summary>
        public int GetSelectFans(int userId, int isNew)
        {
            // An isNew other than 1 counts all followers; blacklist rows are never counted.
            return Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT COUNT(*) FROM UserFriend WHERE FriendID=@p0 AND BlackGroup=0 AND (@p1<>1 OR FanRead=0)", userId, isNew));
        }

        public bool GetUpdateFanRead(int userId, int fanRead)
        {
            // Sets FanRead on every row that points at the member, blacklist rows included, so all
            // new-fan markers change at once.
            return SqlHelper.ExecuteNonQuery("UPDATE UserFriend SET FanRead=@p1 WHERE FriendID=@p0", userId, fanRead) > 0;
        }

        public string InsertUserFriend(M_UserFriendTable model)
        {
            // The checks run in order: following oneself, then whether the target has blacklisted
            // the member, then an existing follow. The row is inserted only if all three pass.
            if (model.UserID == model.FriendID)
            {
                return "不能加自己为好友";
            }
            // The target is bound as UserID and the member as FriendID, so this finds a blacklist
            // row that the target owns.
            if (Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT COUNT(*) FROM UserFriend WHERE UserID=@p0 AND FriendID=@p1 AND BlackGroup=1", model.FriendID, model.UserID)) > 0)
            {
                return "对方已经把你列为黑名单,你不能加为好友";
            }
            // Only BlackGroup 0 rows count here, so the member's own blacklist entry for the
            // target does not block a follow.
            if (GetUserFriendByUserIDAndFriendID(model.UserID, model.FriendID).ID > 0)
            {
                return "该人已是您的好友或已经发过请求";
            }
            SqlHelper.Insert("UserFriend", model);
            return "信息提交成功";
        }

        /// <summary>
        /// 加入黑名单
        /// </summary>
        public string InsertUserFriends(M_UserFriendTable model)
        {
            // Only an existing blacklist row in this same direction blocks the insert; the model
            // is stored as given, so the caller sets BlackGroup.
            if (Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT COUNT(*) FROM UserFriend WHERE UserID=@p0 AND FriendID=@p1 AND BlackGroup=1", model.UserID, model.FriendID)) > 0)
            {
                return "该人已在黑名单中";
            }
            SqlHelper.Insert("UserFriend", model);
            return "信息提交成功";
        }

        public bool DelUserFriend(int id)
        {
            return SqlHelper.ExecuteNonQuery("DELETE FROM UserFriend WHERE ID=@p0", id) > 0;
        }
    }
}
