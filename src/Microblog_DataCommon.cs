/*
 * Acts as a plain-text AJAX endpoint for the microblog pages. Page_Load reads the "menu" or "oper"
 * query-string value, runs the matching branch and writes a short status code instead of rendering
 * markup. A "menu=login" probe is answered before any login check, while every other request first
 * needs a logged-in microblog user. The branches share the business-layer objects in the fields
 * and keep stored counters in step by hand: forward and comment counts on topics, and fan and
 * follow counts on each user's microblog record. GetSendTo supplies a topic's current forward
 * count for those updates.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Common;
public partial class Microblog_DataCommon: System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    /// <summary>
    /// Business-layer objects are created with each page instance, so every request gets its own
    /// set, shared by all branches of Page_Load and by the helpers.
    /// </summary>
    protected EvreTix.BLL.B_Mbtopic bmbtopic = new EvreTix.BLL.B_Mbtopic();
    protected EvreTix.BLL.B_HidTopic bhidtopic=new EvreTix.BLL.B_HidTopic();
    protected EvreTix.BLL.B_User buser = new EvreTix.BLL.B_User();
    protected EvreTix.BLL.B_MbTheme bmbtheme = new B_MbTheme();
    protected B_UserFriend buserfriend = new B_UserFriend();
    protected EvreTix.BLL.B_Microb bmicrob = new B_Microb();
    protected EvreTix.BLL.B_WBUser wbUser = new EvreTix.BLL.B_WBUser();
    protected EvreTix.BLL.B_MbComment bmbcomment = new EvreTix.BLL.B_MbComment();

    protected void Page_Load(object sender, EventArgs e)
    {

         // Writes "0" when someone is logged in and "1" otherwise, then returns so the microblog
         // login redirect below never applies to this probe.
         if (Request.QueryString["menu"] != null&&Request.QueryString["menu"]=="login")
         {
             M_UserInfo mui = buser.GetLogin();
             if (mui != null && mui.UserID > 0)
             {
                 Response.Write("0");
             }
             else Response.Write("1");
             return;
         }
        bool islogin=bmicrob.CheckLogin();///检查微播是否已登陆
        if (islogin==false)
        {
            // Response.Redirect(string) ends the response, so none of the oper branches run for a
            // visitor without a microblog login.
            Response.Redirect("Login.aspx");
        }
        // Because "oper" has a single value, at most one of the following independent if-blocks
        // matches a request.
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "del")
        {
            int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);

            EvreTix.Model.M_Mbtopic mmt = bmbtopic.GetSelect(id);
            // The topic must exist and belong to the logged-in user; otherwise no counter is
            // touched and the delete below is never attempted.
            bool mine = mmt != null && mmt.id > 0 && mmt.MbID == buser.GetLogin().UserID;//只能删除自己的微博
            if (mine)
            {
                // Undoes the increments made when the forward was created. If topic 8 forwards
                // original 5, the forward stores ForId 5 and ForwardTID 8, so both 5 and 8 lose
                // one. A direct forward of 5 stores 5 in both fields and is decremented only once.
                // Counts already at 0 stay at 0.
                if (mmt.ForId > 0)
                {
                    int sendto = GetSendTo(mmt.ForId);
                    if (sendto > 0)
                    {
                        sendto = sendto - 1;
                    }
                    bmbtopic.GetUpdateSend(mmt.ForId, sendto.ToString());
                }
                if (mmt.ForwardTID > 0 && mmt.ForwardTID != mmt.ForId )
                {
                    int sendto = GetSendTo(mmt.ForwardTID);
                    if (sendto > 0)
                    {
                        sendto = sendto - 1;
                    }
                    bmbtopic.GetUpdateSend(mmt.ForwardTID, sendto.ToString());
                }

            }
            // The && skips the delete for a topic that is not the user's own. Writing a bool
            // outputs "True" or "False", capitalised, unlike the lowercase strings of the other
            // branches.
            bool flag = mine && bmbtopic.DeleteByGroupID(id);
            Response.Write(flag);
        }


        //接受ajax提交过来的数据
        //转发type取1时        发布type=0时        写评论type=2
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "dial")
        {
            // For forwards (type 1), id is the topic being forwarded and forid the original it
            // came from. userid matters only when type is 2.
            int userid = EvreTix.Common.DataConverter.CLng(Request.QueryString["userid"]);
            int type = EvreTix.Common.DataConverter.CLng(Request.QueryString["type"]);
            //要添加到那条信息下面
            int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
            int forid = EvreTix.Common.DataConverter.CLng(Request.QueryString["forid"]);
            //获取内容信息
            string con = Request.QueryString["content"].ToString();
            EvreTix.BLL.B_IPScaner ip = new EvreTix.BLL.B_IPScaner();
            EvreTix.Model.M_Mbtopic mmc = new EvreTix.Model.M_Mbtopic();
            // The same IPLocation lookup fills both the change and the create IP of the new topic.
            mmc.ChangeIP = ip.IPLocation();
            mmc.ChangeTime = System.DateTime.Now;
            mmc.ClassID = 0;
            mmc.Comment = 0;
            mmc.Content = BaseClass.Htmlcode(con);
            mmc.CreateIP = ip.IPLocation();
            mmc.CreateTime = System.DateTime.Now;
            if (userid > 0 && type == 2)//type=2表示在回复那里的转发
            {
                // Inputer then holds the numeric user id as text instead of a user name.
                mmc.Inputer = userid.ToString();
            }
            else
            {
                mmc.Inputer = buser.GetLogin().UserName;
            }
            mmc.MbID = buser.GetLogin().UserID;
            mmc.ParentID = 0;
            //获取#的信息并添加
            string[] cons = con.Split('#');
            // Text between a pair of '#' lands at an odd index: "hi #news# now" splits into "hi ",
            // "news", " now", so only "news" is treated as a theme. Segments holding '@' are
            // skipped. When several themes appear, ParentID ends up as the id of the last one.
            if (cons != null && cons.Length > 0)
            {
                for (int i = 0; i < cons.Length; i++)
                {
                    if (i % 2 == 1 && !string.IsNullOrEmpty(cons[i].Trim()) && cons[i].IndexOf("@") <= -1)
                    {
                        // Single quotes are doubled so the theme text can sit inside the quoted
                        // literal of the where clause.
                        DataTable dt = bmbtheme.Select_con(" where ThemeCon='" + cons[i].Trim().Replace("'", "''") + "'", "");
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            mmc.ParentID = EvreTix.Common.DataConverter.CLng(dt.Rows[0]["id"]);
                        }
                        else
                        {
                            // An unknown theme is created on the spot with a topic count and hot
                            // value of 1, and its new id becomes the topic's ParentID.
                            EvreTix.Model.M_MbTheme mmt = new EvreTix.Model.M_MbTheme();
                            mmt.ThemeCon = cons[i].Trim();
                            mmt.Attention = 0;
                            mmt.ClassId = 0;
                            mmt.Creater = buser.GetLogin().UserID;
                            mmt.CreateTime = System.DateTime.Now;
                            mmt.Hot = 1;
                            mmt.IsUse = 0;
                            mmt.Recommon = 1;
                            mmt.TopicNum = 1;
                            int themeid = bmbtheme.GetInsert(mmt);
                            mmc.ParentID = themeid;
                        }
                    }
                }
            }

            mmc.Recommend = 0;

            mmc.Sendto = 0;
            mmc.Title = "";
            mmc.TopicClass = 1;
            mmc.Elect = 0;
            mmc.SendType = 0;
            mmc.Start = 1;
            mmc.TopicType = type;
            if (type == 1)//转发
            {
                // Forwarding topic 8, whose original is 5, sets ForId 5 and adds one to 5's
                // forward count, then adds one to 8's below. Forwarding an original, or passing no
                // forid, leaves ForId equal to id, so only that topic is counted.
                if (forid > 0 && forid != id)
                {
                    mmc.ForId = forid;
                    int send = GetSendTo(forid);
                    bmbtopic.GetUpdateSend(forid, (send + 1).ToString());//源数据转发数加1

                }
                else
                {
                    mmc.ForId = id;
                }
                mmc.ForwardTID = id;

                int sendto = GetSendTo(id);
                bmbtopic.GetUpdateSend(id, (sendto + 1).ToString());//上条记录转发数加1
            }
            else
            {
                mmc.ForwardTID = 0;
                mmc.ForId = 0;
            }
            // GetInsert returns the new topic id, and a value above zero is reported as "true".
            int newid = bmbtopic.GetInsert(mmc);
            if (newid > 0)
            {
                Response.Write("true");
            }
            else
            {
                Response.Write("false");
            }

        }
        //在书写评论


        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "Common")
        {
            // Unlike the other oper branches, this one checks the general user login itself and
            // answers "false" without it.
            if (buser.CheckLogin())
            {
                int userid = EvreTix.Common.DataConverter.CLng(Request.QueryString["userid"]);
                int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
                string content = Request.QueryString["content"];
                EvreTix.Model.M_Mbtopic mmc = bmbtopic.GetSelect(id);//取原话题表的数据
                // If the topic does not exist, nothing is written to the response.
                if (mmc != null && mmc.id > 0)
                {
                    EvreTix.Model.M_MbComment mmc1 = new EvreTix.Model.M_MbComment();
                    mmc1.UserId = buser.GetLogin().UserID;
                    mmc1.Content = BaseClass.Htmlcode(content);
                    mmc1.TipId = id;
                    mmc1.ToUSerid = userid;
                    mmc1.isRead = 0;
                    mmc1.ParentID = 0;
                    mmc1.ComTime = System.DateTime.Now;
                    int commentid = bmbcomment.GetInsert(mmc1);//添加评论表
                    if (commentid > 0)
                    {
                        // The new count is built from the value read before the insert, e.g. 4
                        // comments become "5".
                        bmbtopic.GetUpdateCom(id, (mmc.Comment + 1).ToString());//源表论数加1
                        Response.Write("true");
                    }
                    else Response.Write("false");
                }
            }
            else
            {
                Response.Write("false");
            }
        }
        //收藏
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "fav")
        {
            // Stores a favourite for the logged-in user, with id being the topic id kept in
            // HiMbTId.
            int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
            EvreTix.Model.M_HidTopic mmh = new EvreTix.Model.M_HidTopic();
            mmh.HiMbTId = id;
            mmh.HiTime = System.DateTime.Now;
            mmh.UserId = buser.GetLogin().UserID;
            int faviid = bhidtopic.GetInsert(mmh);
            if (faviid > 0)
            {
                Response.Write("true");
            }
            else Response.Write("false");
        }
        //删除收藏
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "Delfav")
        {
            // The id goes straight to DeleteByGroupID, and its boolean result becomes "true" or
            // "false".
            int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
            bool flag = bhidtopic.DeleteByGroupID(id);
            if (flag)
            {
                Response.Write("true");
            }
            else
            {
                Response.Write("false");
            }
        }
        //关注
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "friend")
        {
            // type selects the action: 1 unfollows an existing relation, 0 follows, 2 adds userid
            // to the current user's blacklist.
            int type = EvreTix.Common.DataConverter.CLng(Request.QueryString["type"]);
            int userid = EvreTix.Common.DataConverter.CLng(Request.QueryString["userid"]);
            int uid = buser.GetLogin().UserID;//操作人只能是当前登录用户

            DataTable dt = buserfriend.GetGroup(uid);

            // A user with no groups at all is given a blacklist group (BlackGroup 1, OrderID 99)
            // and a default group (BlackGroup 2, OrderID 1) before any relation is written. A null
            // table skips this.
            if (dt != null && dt.Rows.Count == 0)
            {
                EvreTix.Model.M_UserFriendGroup userFriendGroupInfo1 = new EvreTix.Model.M_UserFriendGroup();
                userFriendGroupInfo1.UserID = uid;
                userFriendGroupInfo1.GroupName = "黑名单";
                userFriendGroupInfo1.BlackGroup = 1;
                userFriendGroupInfo1.OrderID = 99;
                buserfriend.InsertUserFriendGroup(userFriendGroupInfo1);
                // The same model object is reused, so every field that differs for the second
                // group is overwritten before the second insert.
                userFriendGroupInfo1.UserID = uid;
                userFriendGroupInfo1.GroupName = "默认分组";
                userFriendGroupInfo1.BlackGroup = 2;
                userFriendGroupInfo1.OrderID = 1;
                buserfriend.InsertUserFriendGroup(userFriendGroupInfo1);
            }

            // The target user is given the same two groups if they have none.
            DataTable dt2 = buserfriend.GetGroup(userid);

            if (dt2 != null && dt2.Rows.Count == 0)
            {
                EvreTix.Model.M_UserFriendGroup userFriendGroupInfo1 = new EvreTix.Model.M_UserFriendGroup();
                userFriendGroupInfo1.UserID = userid;
                userFriendGroupInfo1.GroupName = "黑名单";
                userFriendGroupInfo1.BlackGroup = 1;
                userFriendGroupInfo1.OrderID = 99;
                buserfriend.InsertUserFriendGroup(userFriendGroupInfo1);
                userFriendGroupInfo1.UserID = userid;
                userFriendGroupInfo1.GroupName = "默认分组";
                userFriendGroupInfo1.BlackGroup = 2;
                userFriendGroupInfo1.OrderID = 1;
                buserfriend.InsertUserFriendGroup(userFriendGroupInfo1);
            }


            if (uid <= 0)
            {
                uid = buser.GetLogin().UserID;
            }
            // A value of 1 in the "grounp" parameter files a follow under the blacklist group
            // name, and any other value uses the default group.
            int blackgroup = EvreTix.Common.DataConverter.CLng(Request.QueryString["grounp"]);
            EvreTix.Model.M_UserFriendTable userFriendInfo = buserfriend.GetUserFriendByUserIDAndFriendID(uid, userid);
            // Stays -1 when no action applies, for example an unfollow where no relation exists.
            int flag = -1;//当取消关注的时候传入的type值为1，成功为0,//如果将他加入黑名单，或默认分组成功,为0失败为1
            // Removing the relation lowers the target's fan count and the current user's follow
            // count, each only while it is above zero.
            if (userFriendInfo != null && userFriendInfo.ID > 0 && type == 1)
            {


                buserfriend.DelUserFriend(userFriendInfo.ID);
                EvreTix.Model.M_Microb mmi = bmicrob.GetSelectUserid(userid);
                if (mmi != null && mmi.id > 0 && mmi.Fans > 0)
                {
                    mmi.Fans = mmi.Fans - 1;
                    bmicrob.GetUpdate(mmi);
                }
                EvreTix.Model.M_Microb mmi1 = bmicrob.GetSelectUserid(uid);
                if (mmi1 != null && mmi1.UserId > 0 && mmi1.Attention > 0)
                {
                    mmi1.Attention = mmi1.Attention - 1;
                    bmicrob.GetUpdate(mmi1);
                }
                flag = 0;
            }
            else if (type == 0)
            {
                userFriendInfo = new EvreTix.Model.M_UserFriendTable();
                userFriendInfo.FriendID = userid;
                userFriendInfo.UserID = uid;
                userFriendInfo.Addtime = System.DateTime.Now;
                string groupname = blackgroup == 1 ? "黑名单" : "默认分组";
                // groupid stays 0 when no group of that name is found for the user.
                EvreTix.Model.M_UserFriendGroup userFriendGroupInfo = buserfriend.GetGroupByid(uid, groupname, type);
                int groupid = 0;//关注的ID，为0是默认的
                if (userFriendGroupInfo != null && userFriendGroupInfo.ID > 0)
                {
                    groupid = userFriendGroupInfo.ID;
                }
                userFriendInfo.FriendState = 0;
                userFriendInfo.GroupID = groupid;
                string result1 = buserfriend.InsertUserFriend(userFriendInfo);

                // InsertUserFriend reports its outcome as a message string. Success raises the
                // target's fans and the current user's follows by one, and the known refusal
                // messages map to flags 1, 2 and 3.
                if (result1.Trim() == "信息提交成功")
                {
                    EvreTix.Model.M_Microb mmi = bmicrob.GetSelectUserid(userid);
                    if (mmi != null && mmi.id > 0)
                    {
                        mmi.Fans = mmi.Fans + 1;
                        bmicrob.GetUpdate(mmi);
                    }
                    EvreTix.Model.M_Microb mmi1 = bmicrob.GetSelectUserid(uid);
                    if (mmi1 != null && mmi1.UserId > 0)
                    {
                        mmi1.Attention = mmi1.Attention + 1;
                        bmicrob.GetUpdate(mmi1);
                    }
                    flag = 0;//成功
                }

                if (result1.Trim() == "该人已是您的好友或已经发过请求")//已经加入
                {
                    flag = 1;
                }
                if (result1.Trim() == "对方已经把你列为黑名单,你不能加为好友")
                {
                    flag = 2;
                }
                if (result1.Trim() == "不能加自己为好友")
                {
                    flag = 3;
                }
            }
            // Blacklisting stores the relation with FriendState 1 and BlackGroup 1, under the
            // user's blacklist group, or group 0 if none is found.
            if (type == 2)
            {
                userFriendInfo = new EvreTix.Model.M_UserFriendTable();
                userFriendInfo.FriendID = userid;
                userFriendInfo.UserID = uid;
                userFriendInfo.Addtime = System.DateTime.Now;
                EvreTix.Model.M_UserFriendGroup userFriendGroupInfo = buserfriend.GetGroupByid(uid, 1);//获取当前登录人的黑名单信息
                int groupid = 0;//关注的ID，为0是默认的
                if (userFriendGroupInfo != null && userFriendGroupInfo.ID > 0)
                {
                    groupid = userFriendGroupInfo.ID;
                }
                userFriendInfo.FriendState = 1;
                userFriendInfo.BlackGroup = 1;//屏蔽状态，
                userFriendInfo.GroupID = groupid;//黑名单ID
                string result1 = buserfriend.InsertUserFriends(userFriendInfo);//添加到黑名单中

                if (result1.Trim() == "信息提交成功")
                {
                    flag = 0;
                    EvreTix.Model.M_UserFriendTable user = buserfriend.GetUserFriendByUserIDAndFriendID(uid, userid);//对于拉黑的人要设置不是好友关系，，和更新狂的粉丝量和关注量
                 
                    // When the current user follows the target, that link is dropped from the
                    // counts: the target loses a fan and the current user loses a follow, neither
                    // going below zero.
                    if (user != null && user.ID > 0)
                    {
                        EvreTix.Model.M_Microb mmi = bmicrob.GetSelectUserid(userid);
                        if (mmi != null && mmi.id > 0)
                        {
                            if (mmi.Fans > 0)
                            {
                                mmi.Fans = mmi.Fans - 1;
                            }
                            bmicrob.GetUpdate(mmi);
                        }
                        EvreTix.Model.M_Microb mmi1 = bmicrob.GetSelectUserid(uid);
                        if (mmi1 != null && mmi1.UserId > 0)
                        {
                            if (mmi1.Attention > 0)
                            {
                                mmi1.Attention = mmi1.Attention - 1;
                            }
                            bmicrob.GetUpdate(mmi1);
                        }
                    }

                    EvreTix.Model.M_UserFriendTable user1 = buserfriend.GetUserFriendByUserIDAndFriendID(userid, uid);//对于拉黑的人要设置不是好友关系，，和更新狂的粉丝量和关注量
                   
                    // The reverse link is handled the same way: when the target follows the
                    // current user, the target loses a follow and the current user loses a fan.
                    if (user1 != null && user1.ID > 0)
                    {
                        EvreTix.Model.M_Microb mmi = bmicrob.GetSelectUserid(userid);
                        if (mmi != null && mmi.id > 0)
                        {
                            if (mmi.Attention > 0)
                            {
                                mmi.Attention = mmi.Attention - 1;
                            }
                            bmicrob.GetUpdate(mmi);
                        }
                        EvreTix.Model.M_Microb mmi1 = bmicrob.GetSelectUserid(uid);
                        if (mmi1 != null && mmi1.UserId > 0)
                        {
                            if (mmi1.Fans > 0)
                            {
                                mmi1.Fans = mmi1.Fans - 1;
                            }
                            bmicrob.GetUpdate(mmi1);
                        }
                    }
                }
            }
            Response.Write(flag);
        }
        //删除关注
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "DelFans")
        {
            // friId is the id of the relation row and friendid the follower, since only the
            // logged-in user's own fans can be removed.
            int friId = EvreTix.Common.DataConverter.CLng(Request.QueryString["friId"]);
            int friendid = EvreTix.Common.DataConverter.CLng(Request.QueryString["friendid"]);
            int userid = buser.GetLogin().UserID;//只能移除自己的粉丝
            // Looks up the row in which friendid follows the current user.
            EvreTix.Model.M_UserFriendTable fan = buserfriend.GetUserFriendByUserIDAndFriendID(friendid, userid);
            // A missing or non-positive friId, or one that is not that follower's row, is refused
            // with "-1" and nothing changes.
            if (friId <= 0 || fan.ID != friId)
            {
                Response.Write("-1");
                return;
            }
            buserfriend.DelUserFriend(friId);
            EvreTix.Model.M_Microb mmi = bmicrob.GetSelectUserid(userid);
            if (mmi != null && mmi.id > 0)
            {
                if (mmi.Fans > 0)
                {
                    mmi.Fans = mmi.Fans - 1;
                }
                bmicrob.GetUpdate(mmi);
            }
            EvreTix.Model.M_Microb mmi1 = bmicrob.GetSelectUserid(friendid);
            if (mmi1 != null && mmi1.id > 0)
            {
                if (mmi1.Attention > 0)
                {
                    mmi1.Attention = mmi1.Attention - 1;
                }
                bmicrob.GetUpdate(mmi1);
            }
            Response.Write("0");

        }
        //关注话题
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "theme")
        {
            // Theme follows are kept in ThemeId as a comma-delimited string, and "true" is written
            // only when the update succeeds.
            bool flag = false;
            int type = EvreTix.Common.DataConverter.CLng(Request.QueryString["type"]);
            string themeid = Request.QueryString["themeid"];
            EvreTix.Model.M_Microb mmi = bmicrob.GetSelectUserid(buser.GetLogin().UserID);
            if (mmi != null && mmi.id > 0)
            {
                if (type == 0)
                {
                    // Each follow appends ",id,", so following 3 and then 5 gives ",3,,5,". The
                    // empty items are tolerated by the removal below.
                    mmi.ThemeId = mmi.ThemeId + "," + themeid.Trim() + ",";
                }
                if (type == 1)//则是取消关注
                {
                    // The list is rebuilt from "," with every non-empty item except themeid:
                    // ",3,,5," without 3 becomes ",5,".
                    string[] themes=mmi.ThemeId.Split(',');
                    if (themes != null && themes.Length > 0)
                    {
                        mmi.ThemeId = ",";
                        foreach (string tt in themes)
                        {
                            if (tt.Trim() != themeid && tt.Trim() != "")
                            {
                                mmi.ThemeId = mmi.ThemeId + tt.Trim() + ",";
                            }
                        }
                    }

                }
                flag = bmicrob.GetUpdate(mmi);

            }
            if (flag)
            {
                Response.Write("true");
            }
        }
        //删除标签
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "delLable")
        {
            // Labels in BiaoQian are delimited by commas on both sides, so a key matches only as a
            // whole item.
            string key = Server.UrlDecode(Request.QueryString["key"]);
            EvreTix.Model.M_UserInfo mif = buser.GetLogin();
            EvreTix.Model.M_Microb mim = bmicrob.GetSelectUserid(mif.UserID);
            if (mim != null && mim.id > 0)
            {
                if (mim.BiaoQian.IndexOf("," + key + ",") > -1)
                {
                    mim.BiaoQian = mim.BiaoQian.Replace("," + key + ",", ",");
                    // Removing "a" from ",a,b," leaves ",b,". Removing the only label leaves ","
                    // and that is stored as an empty string.
                    if (mim.BiaoQian == "," || mim.BiaoQian == ",,")
                    {
                        mim.BiaoQian = "";
                    }
                    bool flag = wbUser.UpdateMicrob(mim);//更新微播用户的表
                    if (flag)
                    {
                        Response.Write("0");//表示删除标签成功
                    }
                    else
                    {
                        Response.Write("-1");//更新用户表失败
                    }
                }
                else
                {
                    Response.Write("-2");//标签不存在
                }
            }
        }
        //回复评论
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "huifu")
        {
            // A reply stores the comment it answers as ParentID and addresses that comment's
            // author. If the comment is not found, ToUSerid keeps its default.
            int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
            EvreTix.Model.M_MbComment mmc = bmbcomment.GetSelect(id);
            EvreTix.Model.M_MbComment mbc = new EvreTix.Model.M_MbComment();
            if (mmc != null)
            {
                mbc.ToUSerid = mmc.UserId;
            }
            mbc.ParentID = id;
            mbc.UserId = buser.GetLogin().UserID;
            mbc.Content = BaseClass.Htmlcode(System.Web.HttpContext.Current.Server.UrlDecode(Request.QueryString["con"]));
            mbc.ComTime = System.DateTime.Now;
            mbc.isRead = 0;
            mbc.Type = 1;
            if (bmbcomment.GetInsert(mbc) > 0)
            {
                Response.Write("true");
            }
            else Response.Write("false");
        }
        if (Request.QueryString["oper"] != null && Request.QueryString["oper"] == "delping")
        {
            int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
            // The && keeps the delete from running unless the comment belongs to the logged-in
            // user.
            if (bmbcomment.GetSelect(id).UserId == buser.GetLogin().UserID && bmbcomment.DeleteByGroupID(id))//只能删除自己的评论
            {
                Response.Write("true");
            }
            else Response.Write("false");
        }


    }
    /// <summary>
    /// Returns the topic's stored forward count, or 0 when no topic with that id exists. The
    /// callers add or subtract one from this value.
    /// </summary>
    private int GetSendTo(int id)
    {
        EvreTix.Model.M_Mbtopic mmt = bmbtopic.GetSelect(id);
        if (mmt != null && mmt.id > 0)
        {
            return mmt.Sendto;
        }
        return 0;
    }

    /// <summary>
    /// Returns the topic's stored comment count, or 0 when the topic does not exist.
    /// </summary>
    private int GetComment(int id)
    {
        EvreTix.Model.M_Mbtopic mmt = bmbtopic.GetSelect(id);
        if (mmt != null && mmt.id > 0)
        {
            return mmt.Comment;
        }
        return 0;
    }
}
