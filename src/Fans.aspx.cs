/*
 * Code-behind for a microblog fans page. On first load it requires a login and inserts a default
 * microblog record for the user if none exists. It then fills the header (name, greeting, face,
 * region, fan, follow and post counts) and binds four repeaters: themes, a paged fans list with
 * hand-built page links, a short list from the same fans query, and seven users. The other public
 * and protected helpers are called per row from the markup's binding expressions. They turn ids
 * into names, faces, counts, follow links, shortened text and relative times.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Components;
using EvreTix.Common;
using System.Collections.Generic;

public partial class t_Fans : System.Web.UI.Page
{
    B_MbTheme bmbtheme = new B_MbTheme();
    B_Mbtopic tll = new B_Mbtopic();
    B_User ull = new B_User();
    /// <summary>
    /// Postbacks get a new page instance, and Page_Load only sets this on the first request, so
    /// during a postback it is the empty instance.
    /// </summary>
    protected M_UserInfo userInfo = new M_UserInfo();
    protected M_Uinfo uinfo = new M_Uinfo();
    protected M_Microb microb = new M_Microb();
    protected B_Microb mll = new B_Microb();
    
    B_UserFriend buserfriend = new B_UserFriend();

    protected void Page_Load(object sender, EventArgs e)
    {
        // All setup runs only on the first request; a postback such as the search click relies on
        // the controls' view state.
        if (!IsPostBack)
        {
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            // Visitors who are not logged in are redirected before any user data is read, and the
            // return keeps the rest of the setup from running.
            if (!ull.CheckLogin())
            {
                Response.Redirect("Default.aspx");
                return;
            }
            sear_input.Attributes.Add("onFocus=this.value", "");
            
            userInfo = ull.GetLogin();
            // A missing record, or one whose id is not positive, gets a default one inserted. The
            // later lookup then has a row to read the fan and follow counts from. The title joins
            // the user name with the site name.
            if (mll.GetSelectUserid(userInfo.UserID) == null || mll.GetSelectUserid(userInfo.UserID).id <= 0)
            {
                M_Microb profile = new M_Microb();
                profile.UserId = userInfo.UserID;
                profile.Keywords = "";
                profile.MbAdd = "";
                profile.MbContent = "";
                profile.Mbtitle = userInfo.UserName+"正在使用"+SiteConfig.SiteInfo.SiteName+"微博";
                profile.Record = "";
                profile.Description = "";
                profile.Attention = 0;
                profile.BlogURL = "";
                profile.Certification = 0;
                profile.Comment = 0;
                profile.Elect = 0;
                profile.Fans = 0;
                profile.MicroBoUrl = "";
                profile.Reprinted = 0;
                profile.Start = 1;
                profile.AddTime = DateTime.Now;
                mll.GetInsert(profile);
            }
            M_Uinfo  userBase = ull.GetUserBaseByuserid(userInfo.UserID);
            string LoginName = "";
            // A non-empty HoneyName is shown instead of the login name, and the chosen name feeds
            // both the label and the greeting line.
            if (userBase.HoneyName != null && userBase.HoneyName != "")
            {
                lblName.Text = userBase.HoneyName;
                LoginName = userBase.HoneyName;
            }
            else
            {
                lblName.Text = userInfo.UserName;
                LoginName = userInfo.UserName;
            }
            logtxt.Text = LoginName + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";

            lblName.Text = LoginName;
            userface.ImageUrl = userBase.UserFace;
            // Province and county are HTML-encoded because they go into the label as markup.
            lblAddress.Text = HttpUtility.HtmlEncode(userBase.Province) + "   " + HttpUtility.HtmlEncode(userBase.County);

            int userid = userInfo.UserID;
            microb = mll.GetSelectUserid(userid);
            // Stored before the repeaters bind because getShow, called while rows are bound, reads
            // the user id from here.
            ViewState["userid"] = userid;
            Fans.Text = microb.Fans.ToString();
            Attention.Text = microb.Attention.ToString();
            Allnum.Text = mll.Select_Unum(userInfo.UserName).ToString();
            BindTheme();
            Bind(userid);
            BindPeo();
            // The page size of 7 and the untouched CurrentPageIndex of 0 mean only the first seven
            // rows of HouseUser(7) are bound.
            DataTable user = ull.HouseUser(7);
            PagedDataSource pds = new PagedDataSource();
            pds.AllowPaging = true;
            pds.DataSource = user.DefaultView;
            pds.PageSize = 7;
            Repeater2.DataSource = pds;
            Repeater2.DataBind();
        }
    }

    /// <summary>
    /// A uid query value of 0 or less, as CLng returns it, falls back to the logged-in user's id.
    /// </summary>
    public string GetUserIds()
    {
        int uid = DataConverter.CLng(Request.QueryString["uid"]);
        if (uid <= 0)
        {
            uid = ull.GetLogin().UserID;
        }
        return uid.ToString();
    }

    /// <summary>
    /// Returns "none" or an empty string. First, "none" is set when id matches a FriendID in the
    /// friend list of the user in ViewState. Type "1" inverts that: for a friend, id 42 with type
    /// "1" gives "", and with any other type gives "none". A missing ViewState entry leaves the
    /// user id at 0.
    /// </summary>
    public string getShow(string id, string type)
    {
        string str = "";
        int userid = 0;
        if (ViewState["userid"] != null)
        {
            userid = DataConverter.CLng(ViewState["userid"].ToString());
        }
        List<M_UserFriendTable> UserFriendList = buserfriend.GetUserFriendByUserIDs(userid);
        if (UserFriendList != null && UserFriendList.Count > 0)
        {
            foreach (M_UserFriendTable model in UserFriendList)
            {
                // Entries with FriendID 0 never match, and the loop does not stop early, so
                // duplicate friend rows give the same result.
                if (model.FriendID != 0 && model.FriendID== DataConverter.CLng(id))
                {
                    str = "none";
                }
            }
        }
        if (type.Trim() == "1"&&str.Trim()=="none")
        {
            str = "";
        }
        else if (type.Trim() == "1" && str.Trim() == "")
        {
            str = "none";
        }
        return str;       
    }
    #region 我的粉丝
    private void Bind(int userid)
    {

        // CurrPage is 1-based. A value of 0 or less shows the first page, and a value at or past
        // the page count shows the last page.
        int CurrPage = DataConverter.CLng(Request.QueryString["CurrPage"]);
        int id = DataConverter.CLng(Request.QueryString["id"]);
        int type = DataConverter.CLng(Request.QueryString["type"]);
        DataTable dt = mll.GetSelectByFans(-1);
        PagedDataSource pds = new PagedDataSource();
        if (dt != null && dt.Rows.Count > 0 && dt != null)
        {
            pds.DataSource = dt.DefaultView;
            pds.AllowPaging = true;
            pds.PageSize = 20;
            // Rounds the page count up, for example 45 rows gives 45 / 20 = 2 with remainder 5, so
            // 3 pages. With 3 pages, CurrPage=3 or 9 gives index 2 and CurrPage=2 gives index 1.
            int surplusnum = dt.Rows.Count % pds.PageSize;
            int PageCountInit = dt.Rows.Count / pds.PageSize;
            if (surplusnum > 0) { PageCountInit = PageCountInit + 1; }
            if (CurrPage <= 0)
                pds.CurrentPageIndex = 0;
            else if (CurrPage >= PageCountInit)
                pds.CurrentPageIndex = PageCountInit - 1;
            else
                pds.CurrentPageIndex = CurrPage - 1;

            Repeater1.DataSource = pds;
            Repeater1.DataBind();
            PageList.InnerHtml = "";

            #region 分页

            // The previous link uses the 0-based index as the 1-based number of the page before.
            // Index 2 (page 3) links to CurrPage=2.
            if (pds.CurrentPageIndex > 0)
                PageList.InnerHtml += @"<div class='pagelist' style='width:75px'><a href='Fans.aspx?CurrPage=" + pds.CurrentPageIndex + "&type=" + type + "&id=" + id + "' >上一页</a></div>";
            // While the index is under 5 or there are at most 10 pages, pages 1 up to 10 are
            // listed. Otherwise page 1 and an ellipsis come first, then pages index-3 to index+6,
            // capped at PageCount. Index 7 of 30 pages lists 1 ... 4 to 13, with 8 marked current.
            if (pds.CurrentPageIndex < 5 || pds.PageCount <= 10)
            {
                for (int i = 1; i <= 10; i++)
                {
                    if (i <= pds.PageCount)
                    {
                        if (i == pds.CurrentPageIndex + 1)
                            PageList.InnerHtml += @"<div class='pagelistCurr'><a href='Fans.aspx?CurrPage=" + i.ToString() + "&type=" + type + "&id=" + id + "' >" + i.ToString() + "</a></div>";
                        else
                            PageList.InnerHtml += @"<div class='pagelist'><a href='Fans.aspx?CurrPage=" + i.ToString() + "&type=" + type + "&id=" + id + "' >" + i.ToString() + "</a></div>";
                    }
                }
            }
            else
            {
                PageList.InnerHtml += @"<div class='pagelist'><a href='Fans.aspx?CurrPage=1&type=" + type + "&id=" + id + "' >1</a></div>";
                PageList.InnerHtml += @"<div class='pagesh'>...</div>";
                for (int i = pds.CurrentPageIndex - 3; i <= pds.CurrentPageIndex + 6; i++)
                {
                    if (i <= pds.PageCount)
                    {
                        if (i == pds.CurrentPageIndex + 1)
                            PageList.InnerHtml += @"<div class='pagelistCurr'><a href='Fans.aspx?CurrPage=" + i.ToString() + "&type=" + type + "&id=" + id + "' >" + i.ToString() + "</a></div>";
                        else
                            PageList.InnerHtml += @"<div class='pagelist'><a href='Fans.aspx?CurrPage=" + i.ToString() + "&type=" + type + "&id=" + id + "' >" + i.ToString() + "</a></div>";
                    }
                }
            }
            // Shown except on the last page, and index + 2 is the next 1-based page number. Unlike
            // the other links, this one carries only CurrPage.
            if (pds.CurrentPageIndex != pds.PageCount - 1)
            {
                PageList.InnerHtml += @"<div class='pagelist' style='width:75px'><a href='Fans.aspx?CurrPage=" + (pds.CurrentPageIndex + 2) + @"' >下一页</a></div>";
            }
            #endregion
            dt.Dispose();
        }
    }
    #endregion
    #region 微吧

    /// <summary>
    /// When the query returns null or no rows, repTheme is left unbound.
    /// </summary>
    private void BindTheme()
    {
        DataTable dt = bmbtheme.SelectOrderAtten(10, 0, -1);
        if (dt != null && dt.Rows.Count > 0)
        {
            repTheme.DataSource = dt.DefaultView;
            repTheme.DataBind();
        }
    }
    #endregion

    /// <summary>
    /// Takes the absolute gap between the parsed time and now, so a time in the future is measured
    /// like one in the past, then formats it with GetDayDiff.
    /// </summary>
    protected string GetTime(string times)
    {
        DateTime mosttime = DataConverter.CDate(times);
        string str = null;
        TimeSpan ts1 = new TimeSpan(mosttime.Ticks);
        TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
        TimeSpan timeSpan = ts1.Subtract(ts2).Duration();
        str = GetDayDiff(ref mosttime, ref str, ref timeSpan);
        return str;
    }

    /// <summary>
    /// Hours 6 to 11 give the morning greeting, 12 noon, 13 to 19 afternoon and 20 to 22 evening.
    /// Hours 23 and 0 to 5 fall to the last branch.
    /// </summary>
    protected string GetGreeting()
    {
        if (DateTime.Now.Hour > 12 && DateTime.Now.Hour <= 19)
        {
            return "下午好";
        }
        else if (DateTime.Now.Hour < 12 && DateTime.Now.Hour > 5)
        {
            return "上午好";
        }
        else if (DateTime.Now.Hour == 12)
        {
            return "中午好";
        }
        else if (DateTime.Now.Hour < 23 && DateTime.Now.Hour > 19)
        {
            return "晚上好";
        }
        else
            return "凌晨好";

    }

    /// <summary>
    /// Under a full day, a different calendar date gives "昨天" with the time. The same date gives
    /// hours, then minutes, then seconds above 10, else "刚刚". For example 2h30m gives "2 小时前" and
    /// 8s gives "刚刚". From one day on, each later if overwrites the earlier one, so the highest
    /// threshold wins: 3 days 5 hours gives "三天前", and 7 or more days give "七天前". The result is
    /// also written back through dateDiff.
    /// </summary>
    protected string GetDayDiff(ref DateTime MostDate, ref string dateDiff, ref TimeSpan ts)
    {
        if (ts.Days == 0)
        {
            if (DateTime.Now.Date != MostDate.Date)
            {
                dateDiff = " 昨天 " + MostDate.ToShortTimeString();
            }
            else
            {
                if (ts.Hours > 0)
                {
                    dateDiff = ts.Hours + " 小时前";

                }
                else
                {
                    if (ts.Minutes > 0)
                    {
                        dateDiff = ts.Minutes + " 分钟前";
                    }
                    else
                    {
                        if (ts.Seconds > 10)
                        {
                            dateDiff = ts.Seconds + " 秒钟前";
                        }
                        else { dateDiff = " 刚刚"; }
                    }
                }
            }
        }
        else
        {
            if (ts.Days >= 1)
            {
                dateDiff = " 昨天 " + MostDate.ToShortTimeString();
            }
            if (ts.Days >= 2)
            {

                dateDiff = " 前天 " + MostDate.ToShortTimeString();
            }
            if (ts.Days >= 3)
            {
                dateDiff = " 三天前";
            }
            if (ts.Days >= 4)
            {
                dateDiff = " 四天前";
            }
            if (ts.Days >= 5)
            {
                dateDiff = " 五天前";
            }
            if (ts.Days >= 6)
            {
                dateDiff = " 六天前";
            }
            if (ts.Days >= 7)
            {
                dateDiff = " 七天前";
            }
        }
        return dateDiff;
    }
    protected string GetUserFace(string userid)
    {
        // Every "~" is removed, so a stored "~/face/a.gif" becomes "/face/a.gif".
        return ull.GetUserBaseByuserid(DataConverter.CLng(userid)).UserFace.Replace("~","");
    }
    public string GetUserName(string userid)
    {
        // Returns an empty string when no user is found or its id is not positive.
        M_UserInfo model = ull.GetUserByUserID(DataConverter.CLng(userid));
        if (model != null && model.UserID > 0)
        {
            return model.UserName;
        }
        return "";
    }
    public string GetAttioninfo(string UserId,string type)
    {
        M_Microb mb = mll.GetSelectUserid(DataConverter.CLng(UserId));
        // Type "1" returns the follow count; any other type returns the fan count.
        if (type == "1")
        {
            return mb.Attention.ToString();
        }
        else
        {
            return mb.Fans.ToString();
        }
    }

    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Navigates by writing a script into the response, with the search text URL-encoded as the
        // key.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }
    public string GetCon(string id)
    {
        return tll.GetContents(id);
    }
    public string GetLastMob(string userid)
    {
        M_Mbtopic mb = tll.GetSelect_userid(DataConverter.CLng(userid));
        string str = "";
        if (mb != null && mb.id > 0)
        {
            // Removes EMBED blocks, matched non-greedily and case-sensitively, before shortening.
            // Without Singleline a block spanning a newline is not matched. A 12-character "hello
            // world!" becomes "hello w...".
            str = System.Text.RegularExpressions.Regex.Replace(mb.Content, "<EMBED(.*?)</EMBED>","");
            if (str.Length <= 7) { return str; }
            return str.Substring(0, 7) + "...";
        }
        return str;
    }

    public string GetRemark(string remark)
    {
        // Exactly 7 characters come back unchanged, and 8 or more become the first 7 plus "...".
        if (remark.Length > 7) { return remark.Substring(0, 7) + "..."; }
        return remark;
    }
    #region 正在围观我的人

    public void BindPeo()
    {
        // Uses the same query as Bind with argument 10, bound without paging. An empty result
        // leaves Repeater3 unbound.
        DataTable dt = mll.GetSelectByFans(10);
        if (dt != null && dt.Rows.Count > 0)
        {
            Repeater3.DataSource = dt.DefaultView;
            Repeater3.DataBind();
        }
    }
    #endregion
    /// <summary>
    /// For a logged-in viewer, an existing friend record with a positive ID gives the followed text
    /// with a cancel link passing 1 to Attionss. Otherwise it gives a follow link passing 0.
    /// Anonymous viewers get an empty string.
    /// </summary>
    public string GetAttion(string userid)
    {

        if (ull.CheckLogin())
        {
            M_UserInfo mu = ull.GetLogin();
            M_UserFriendTable model = buserfriend.GetUserFriendByUserIDAndFriendID(mu.UserID,DataConverter.CLng(userid));
            if (model != null&&model.ID>0)
            {
                return "已关注<br /><a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + mu.UserID + ")'>取消关注</a>";
            }
            else { return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + mu.UserID + ")'>关注TA</a>"; }
        }
        return "";
    }
}
