/*
 * Renders one member's following list or fan list, with a profile card, counters, a topic sidebar
 * and recommended users. On the first request only, Page_Load requires a login and picks the
 * profile user from the uid query value, falling back to the logged-in user. It then fills the
 * header and card and binds the repeaters. The repeater templates call the public and protected
 * helpers row by row, such as getShow, GetAttion, GetFansBtn and GetTime. getShow depends on the
 * ViewState "userid" entry that Page_Load writes before binding.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.BLL;
using EvreTix.Model;

public partial class Microb_Attation : System.Web.UI.Page
{
    /// <summary>
    /// Business objects created once per page instance and shared by Page_Load and every per-row
    /// helper during data binding.
    /// </summary>
    B_MbTheme bmbtheme = new B_MbTheme();
    B_Mbtopic tll = new B_Mbtopic();    
    B_User ull = new B_User();
    /// <summary>
    /// Protected so the markup can read the profile user's microblog statistics after Page_Load
    /// fills it.
    /// </summary>
    protected M_Microb microb = new M_Microb();
    protected B_Microb mll = new B_Microb();
    B_UserFriend buserfriend = new B_UserFriend();

    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Postbacks such as the search button skip the whole rebuild, so controls keep their
        // ViewState content.
        if (!IsPostBack)
        {
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            // The return stops the rest of the load after the redirect is issued, so no lookups
            // run for anonymous visitors.
            if (!ull.CheckLogin())
            { Response.Redirect("Default.aspx"); return; }
            #region 验证用户
            M_UserInfo uidinfo = new M_UserInfo();
            // Only a positive uid triggers a lookup; any other value leaves uidinfo as the empty
            // model.
            int uid = DataConverter.CLng(Request.QueryString["uid"]);
            if (uid > 0)
            {
                uidinfo = ull.GetUserByUserID(uid); 
            }
            // A missing or unknown user falls back to the logged-in account, so uidinfo always
            // names the profile being viewed.
            if (uidinfo == null || uidinfo.UserID <= 0)
            {
                uidinfo = ull.GetLogin();
            }
            #endregion
            sear_input.Attributes.Add("onFocus=this.value", "");
            // The header greeting always uses the logged-in user, even when another member's page
            // is shown.
            M_UserInfo mu = ull.GetLogin();
            M_Uinfo baseInfo = ull.GetUserBaseByuserid(mu.UserID);
            string displayName = "";
            // The nickname wins when it is non-empty; otherwise the account name is used, and
            // either is HTML-encoded when output.
            if (baseInfo.HoneyName != "" && baseInfo.HoneyName != null)
            {
                displayName = baseInfo.HoneyName;
            }
            else
            {
                displayName = mu.UserName;
            }
            logtxt.Text = HttpUtility.HtmlEncode(displayName) + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";

            #region
            M_Uinfo uinfo = ull.GetUserBaseByuserid(uidinfo.UserID);
            string titles = ""; //昵称           
            if (uinfo.HoneyName != null && uinfo.HoneyName != "")
            {
                titles = HttpUtility.HtmlEncode(uinfo.HoneyName);
            }
            else
            {
                titles = HttpUtility.HtmlEncode(uidinfo.UserName);
            }
            int userid = uidinfo.UserID;
            microb = mll.GetSelectUserid(userid);
            // Certification value 1 appends the "&nbsp;U" marker after the encoded name, replacing
            // the plain title set just above.
            if (uinfo.HoneyName != null && uinfo.HoneyName != "")
            {
                if (microb.Certification == 1)
                {
                    titles = HttpUtility.HtmlEncode(uinfo.HoneyName) + "&nbsp;U";
                }
                displayName = uinfo.HoneyName;
            }
            else
            {
                if (microb.Certification == 1)
                {
                    titles = HttpUtility.HtmlEncode(uidinfo.UserName) + "&nbsp;U";
                }
                displayName = uidinfo.UserName;
            }
            ///是否带入UID
            if (uid > 0)
            {
                this.lblName.Text = "<a href=\"UserInfo/info_MyWeibo.aspx?uid=" + userid + "\">" + titles + "</a>"; //昵称
            }
            else
            {
                this.lblName.Text = "<a href=\"UserInfo/info_Jiben.aspx\">" + titles + "</a>"; //昵称
            }
            this.userface.ImageUrl = uinfo.UserFace; //头像
            this.lblAddress.Text = HttpUtility.HtmlEncode(uinfo.Province) + "   " + HttpUtility.HtmlEncode(uinfo.County); //地址           
            microb = mll.GetSelectUserid(userid);
            // getShow reads this value during the repeater bindings below, so it must be stored
            // before Bind runs.
            this.ViewState["userid"] = userid;
            Fans.Text = microb.Fans.ToString();           
            Attention.Text = microb.Attention.ToString();
            Allnum.Text = mll.Select_Unum(uidinfo.UserName).ToString();
            // Type 0 (or missing) means the following list; any other number means the fan list.
            // The label switches between "my" and "TA" wording depending on whether the viewer
            // owns the page.
            int Type = DataConverter.CLng(Request.QueryString["Type"]);
            if (Type == 0)
            {
                if (uid == 0 || uid == mu.UserID)
                {
                    liAttion.Text = "我关注的人(" + microb.Attention.ToString() + ")";
                }
                else
                {
                    liAttion.Text = "TA关注的人(" + microb.Attention.ToString() + ")";
                }
            }
            else
            {
                if (uid == 0 || uid == mu.UserID)
                {
                    liAttion.Text = "我的粉丝(" + microb.Fans.ToString() + ")";
                    // Only when viewers open their own fan list is the read flag updated for their
                    // fans.
                    buserfriend.GetUpdateFanRead(microb.UserId, 1);
                }
                else
                {
                    liAttion.Text = "TA的粉丝(" + microb.Fans.ToString() + ")";
                }
            }
            #endregion

            // Sidebar topics, the main list and the fans panel bind after ViewState["userid"] is
            // set.
            BindTheme();
            Bind(userid); //关注列表
            BindPeo(); //谁听我说      

            //友情推荐
            DataTable dt = ull.HouseUser(7);
            if (dt != null)
            {
                PagedDataSource PDS = new PagedDataSource();
                PDS.AllowPaging = true;
                PDS.PageSize = 7;
                PDS.DataSource = dt.DefaultView;
                Repeater2.DataSource = PDS;
                Repeater2.DataBind();
                dt.Dispose();
            }
        }
    }

    /// <summary>
    /// Returns the uid query value for the markup, or the logged-in user's id when it is not
    /// positive.
    /// </summary>
    public string GetUserIds()
    {
        int uid = DataConverter.CLng(Request.QueryString["uid"]);
        if (uid <= 0)
        {
            uid = (ull.GetLogin()).UserID;
        }
        return uid.ToString();
    }

    /// <summary>
    /// Returns a CSS display value for a row. For any type other than "1", the result is "none"
    /// when id is among the profile user's friends, else "". Type "1" inverts this. Example: id 5
    /// is followed, so type "0" gives "none" and type "1" gives "". The friend list is fetched
    /// again on every call.
    /// </summary>
    public string getShow(string id, string type)
    {
        string reString = "";
        int userid = 0;
        if (this.ViewState["userid"] != null)
        {
            userid = DataConverter.CLng(this.ViewState["userid"].ToString());
        }
        ///获取当前用户所有关注人员
        List<M_UserFriendTable> friendList = buserfriend.GetUserFriendByUserIDs(userid);
        if (friendList != null&&friendList.Count>0)
        {
            foreach (M_UserFriendTable mt in friendList)
            {
                // Records with FriendID 0 never match, so id "0" is never treated as followed.
                if (mt.FriendID != 0 && mt.FriendID == DataConverter.CLng(id))
                {
                    reString = "none";
                }
            }
        }
        if (type.Trim() == "1" && reString.Trim() == "none")
        {
            reString = "";
        }
        else if (type.Trim() == "1" && reString.Trim() == "")
        {
            reString = "none";
        }
        return reString;
    }

    /// <summary>
    /// 显示关注
    /// </summary>
    /// <param name="userid"></param>
    private void Bind(int userid)
    {
        // Reads the same value as "Type" in Page_Load, since query string keys are looked up
        // without regard to case.
        int type = DataConverter.CLng(Request.QueryString["type"]);
        DataTable DR = buserfriend.GetSelectFriend(userid, type, 2);
        // An empty or null result leaves Repeater1 unbound, so the list renders nothing.
        if (DR != null && DR.Rows.Count > 0)
        {
            Repeater1.DataSource = DR.DefaultView;
            Repeater1.DataBind();
            DR.Dispose();
        }
    }

    /// <summary>
    /// 查询是好友还是当前用户
    /// </summary>
    /// <returns></returns>
    public string GetPara()
    {
        int type = DataConverter.CLng(Request.QueryString["type"]);
        if (type == 0)
            return "FriendID";
        else
            return "UserId";
    }
    #region 谁听我说 
   ///观看博文用户
    public void BindPeo()
    {
        DataTable dt = mll.GetSelectByFans(10);
        if (dt != null && dt.Rows.Count > 0)
        {
            Repeater3.DataSource = dt.DefaultView;
            Repeater3.DataBind();
            dt.Dispose();
        }
    }
    /// <summary>
    /// 绑定话题
    /// </summary>
    private void BindTheme()
    {
        // Binds ten topics ordered by SelectOrderAtten, passing 0 and -1 through as given.
        DataTable DT = bmbtheme.SelectOrderAtten(10, 0, -1);///前十条话题
        if (DT != null && DT.Rows.Count > 0)
        {
            repTheme.DataSource = DT.DefaultView;
            repTheme.DataBind();
            DT.Dispose();
        }
    }

    #endregion
    /// <summary>
    /// 时间格式
    /// </summary>
    /// <param name="times"></param>
    /// <returns></returns>
    protected string GetTime(string times)
    {
        // The difference is taken as an absolute value, so times in the future are labelled like
        // past ones.
        DateTime MostDate = DataConverter.CDate(times);
        string dateDiff = null;
        TimeSpan ts1 = new TimeSpan(MostDate.Ticks);
        TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
        TimeSpan ts = ts1.Subtract(ts2).Duration();
        dateDiff = GetDayDiff(ref MostDate, ref dateDiff, ref ts);
        return dateDiff;
    }
    /// <summary>
    /// 上午 下午 凌晨 中午好
    /// </summary>
    protected string GetGreeting()
    {
        // Hours 13–19 give afternoon, 6–11 morning, and 12 noon. Hours 20–22 give evening, and 0–5
        // or 23 fall through to early morning.
        if (System.DateTime.Now.Hour > 12 && System.DateTime.Now.Hour <= 19) return "下午好";
        if (System.DateTime.Now.Hour < 12 && System.DateTime.Now.Hour > 5) return "上午好";
        if (System.DateTime.Now.Hour == 12) return "中午好";
        if (System.DateTime.Now.Hour < 23 && System.DateTime.Now.Hour > 19) return "晚上好";
        else return "凌晨好";
    }
    /// <summary>
    /// The incoming dateDiff is ignored and overwritten. Under one day, a different calendar date
    /// gives "昨天" plus the time. Otherwise the largest non-zero unit is used, e.g. 3h20m gives "3
    /// 小时前". Seconds up to 10 give "刚刚".
    /// </summary>
    protected string GetDayDiff(ref DateTime MostDate, ref string dateDiff, ref TimeSpan ts)
    {
        if (ts.Days == 0)
        {
            if (DateTime.Now.Date != MostDate.Date)
                dateDiff = " 昨天 " + MostDate.ToShortTimeString();
            else if (ts.Hours > 0)
                dateDiff = ts.Hours + " 小时前";
            else if (ts.Minutes > 0)
                dateDiff = ts.Minutes + " 分钟前";
            else if (ts.Seconds > 10)
                dateDiff = ts.Seconds + " 秒钟前";
            else
                dateDiff = " 刚刚";
        }
        else
        {
            // The checks cascade, so the last true one wins. ts.Days = 4 ends at "四天前", and 7 or
            // more days all stay at "七天前".
            if (ts.Days >= 1)
                dateDiff = " 昨天 " + MostDate.ToShortTimeString();
            if (ts.Days >= 2)
                dateDiff = " 前天 " + MostDate.ToShortTimeString();
            if (ts.Days >= 3)
                dateDiff = " 三天前";
            if (ts.Days >= 4)
                dateDiff = " 四天前";
            if (ts.Days >= 5)
                dateDiff = " 五天前";
            if (ts.Days >= 6)
                dateDiff = " 六天前";
            if (ts.Days >= 7)
                dateDiff = " 七天前";
        }
        return dateDiff;
    }

    /// <summary>
    /// 获取头像
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    protected string GetUserFace(string userid)
    {
        M_Uinfo uinfo = ull.GetUserBaseByuserid(DataConverter.CLng(userid));
        // Removing "~" turns an app-relative path such as "~/a.jpg" into "/a.jpg" for direct use
        // in the page.
        string userface = uinfo.UserFace.Replace("~", "");
        return userface;
    }

    /// <summary>
    /// 获取UserName
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetUserName(string userid)
    {
        // An unknown or non-positive id yields an empty string rather than a name.
        M_UserInfo Uinfo = ull.GetUserByUserID(DataConverter.CLng(userid));
        if (Uinfo != null && Uinfo.UserID > 0)
        {
            return Uinfo.UserName;
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// 获取关注数或粉丝数
    /// </summary>
    /// <param name="UserId"></param>
    /// <returns></returns>
    public string GetAttioninfo(string UserId, string type)
    {
        // Type "1" returns the following count; any other value returns the fan count.
        M_Microb microbInfo = mll.GetSelectUserid(DataConverter.CLng(UserId));
        if (type == "1")
        {
            return microbInfo.Attention.ToString();
        }
        else
        {
            return microbInfo.Fans.ToString();
        }
    }
    /// <summary>
    /// 话题搜索
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The search text is URL-encoded before it goes into the Search.aspx query, and the
        // browser is sent there by a script.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }
    /// <summary>
    /// 获取微博详情
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetCon(string id)
    {
        // Delegates to GetContents with the id string unchanged.
        string strCon = tll.GetContents(id);
        return strCon;
    }

    /// <summary>
    ///   获取最后发表的微博
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetLastMob(string userid)
    {
        M_Mbtopic mbinfo = tll.GetSelect_userid(DataConverter.CLng(userid));
        string show = "";
        if (mbinfo != null && mbinfo.id > 0)
        {
            // Removes uppercase EMBED blocks, then cuts the text to 7 characters plus "...".
            // Example: 10 characters after stripping gives the first 7 and "...".
            show = Regex.Replace(mbinfo.Content, "<EMBED(.*?)</EMBED>", "");
            if (show.Length <= 7)
            {
                return show;
            }
            else
            {
                return show.Substring(0, 7) + "...";
            }
        }
        return show;
    }

    /// <summary>
    /// 截取备注
    /// </summary>
    /// <param name="remark"></param>
    /// <returns></returns>
    public string GetRemark(string remark)
    {
        // Remarks over 7 characters are cut the same way; shorter ones are returned unchanged.
        if (remark.Length > 7)
        {
            return remark.Substring(0, 7) + "...";
        }
        return remark;
    }

    /// <summary>
    /// 关注按钮(或取消关注)
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetAttion(string userid)
    {
        // Anonymous viewers get no button. Otherwise an existing viewer-to-userid follow record
        // yields the unfollow link calling Attionss with 1, and its absence the follow link with
        // 0. Both also pass the target id, 2 and the viewer id.
        if (ull.CheckLogin())
        {
            M_UserInfo userinfo = ull.GetLogin();
            M_UserFriendTable info = buserfriend.GetUserFriendByUserIDAndFriendID(userinfo.UserID, DataConverter.CLng(userid));
            if (info != null && info.ID > 0)
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + userinfo.UserID + ")'>取消关注</a>";
            else
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + userinfo.UserID + ")'>关注TA</a>";
        }
        return "";
    }

    /// <summary>
    /// 移除粉丝按钮
    /// </summary>
    /// <returns></returns>
    public string GetFansBtn(string friendid)
    {
        // A button appears only on the fan list (Type 1) of the viewer's own page. The lookup
        // finds the record where the fan follows the viewer, and DelFans receives the fan id, the
        // viewer id and that record's ID.
        int type = DataConverter.CLng(Request.QueryString["Type"]);
        if (type == 1)
        {
            M_UserInfo userinfo = ull.GetLogin();
            M_UserFriendTable info = buserfriend.GetUserFriendByUserIDAndFriendID(DataConverter.CLng(friendid), userinfo.UserID);
            int uid = DataConverter.CLng(Request.QueryString["uid"]);
            if (uid == 0 || uid == userinfo.UserID)
            {
                if (info != null && info.ID > 0)
                {
                    return "<input type='button' onclick=\"DelFans('" + friendid + "','" + userinfo.UserID + "','" + info.ID + "')\" value='移除粉丝' />&nbsp;&nbsp;";
                }
                return "";
            }
            else
            {
                return "";
            }
        }
        else
        {
            return "";
        }
    }
}
