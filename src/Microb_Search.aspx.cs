/*
 * Renders a search page for a logged-in user. The query string's key, Type and CurrPage pick one
 * of three searches, a 15-row page of its results and a pager built as HTML. On first load
 * Page_Load sends anonymous users away and inserts a default microblog row for a user who has
 * none. It then fills the sidebar with profile counts, name, greeting, address, face, featured
 * users and themes, and calls GetBind for the results. The other helpers format one value each and
 * are called per row from repeater templates. getShow reads the login id that GetUserID stores in
 * ViewState, and uses 0 when it was never stored.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

using System.Text.RegularExpressions;
using EvreTix.BLL;
using System.Collections.Generic;
using EvreTix.Components;

public partial class Microb_Search : System.Web.UI.Page
{
    /// <summary>
    /// Business-layer objects created once per page instance and shared by Page_Load, GetBind and
    /// the per-row helpers; ull serves every login and user lookup.
    /// </summary>
    protected B_User ull = new B_User();
    protected B_Mbtopic bmbtopic = new B_Mbtopic();
    protected B_MbTheme bmtheme = new B_MbTheme();
    protected B_Microb bmicrob = new B_Microb();
    protected B_UserFriend buserfriend = new B_UserFriend();
    protected B_WBUser wbUser = new B_WBUser();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Anonymous visitors go to Default.aspx; Redirect(url) ends the response by default, and
        // the return keeps the method from going on either way.
        if (!ull.CheckLogin())
        {
            Response.Redirect("Default.aspx");
            return;
        }
        // Everything below binds only on the first request; postbacks from the search buttons just
        // write a redirect script and rely on view state for the rest.
        if (!IsPostBack )
        {
            BindPeo();
            this.liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            EvreTix.Model.M_UserInfo mu = ull.GetLogin();
            EvreTix.Model.M_Microb micmodel = new EvreTix.Model.M_Microb();
            // A missing record, or one whose id is not positive, gets a default row with zero
            // counts, so the lookup after GetBind can read Fans and Attention from it.
            if (bmicrob.GetSelectUserid(mu.UserID) == null || bmicrob.GetSelectUserid(mu.UserID).id <= 0)
            {
                micmodel.UserId = mu.UserID;
                micmodel.Keywords = "";
                micmodel.MbAdd = "";
                micmodel.MbContent = "";
                // The default title joins the login name and the configured site name.
                micmodel.Mbtitle = mu.UserName + "正在使用" + EvreTix.Components.SiteConfig.SiteInfo.SiteName + "微博";
                micmodel.Record = "";
                micmodel.Description = "";
                micmodel.Attention = 0;
                micmodel.BlogURL = "";
                micmodel.Certification = 0;
                micmodel.Comment = 0;
                micmodel.Elect = 0;
                micmodel.Fans = 0;
                micmodel.MicroBoUrl = "";
                micmodel.Reprinted = 0;
                micmodel.Start = 1;
                micmodel.AddTime = DateTime.Now;
                bmicrob.GetInsert(micmodel);
            }


            GetBind();
            // Read again after the possible insert, so a first-time user sees the counts of the
            // new row.
            EvreTix.Model.M_Microb mic = bmicrob.GetSelectUserid(ull.GetLogin().UserID);
            Fans.Text = mic.Fans.ToString();
            Attention.Text = mic.Attention.ToString();
            Allnum.Text = bmicrob.Select_Unum(ull.GetLogin().UserName).ToString();

            EvreTix.Model.M_Uinfo ubase = ull.GetUserBaseByuserid(mu.UserID);
            string username = "";
            // The base profile's display name wins when it is neither null nor empty; otherwise
            // the login name is shown and used in the greeting line.
            if (ubase.HoneyName != null && ubase.HoneyName != "")
            {
                username = ubase.HoneyName;
                lblName.Text = ubase.HoneyName ;
            }
            else
            {
                username = mu.UserName;
                lblName.Text = mu.UserName;
            }
            logtxt.Text = username + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";                
            // Province and county are HTML-encoded before they go into the Literal.
            lblAddress.Text = HttpUtility.HtmlEncode(ubase.Province) + "   " + HttpUtility.HtmlEncode(ubase.County);
            userface.ImageUrl = ubase.UserFace;
            // PagedDataSource with PageSize 5 and CurrentPageIndex left at 0 shows only the first
            // five rows of this table.
            DataTable tblGG = ull.HouseUser(7);
            if (tblGG != null)
            {
                PagedDataSource pdsGG = new PagedDataSource();
                pdsGG.AllowPaging = true;
                pdsGG.PageSize = 5;
                pdsGG.DataSource = tblGG.DefaultView;
                Repeater4.DataSource = pdsGG;
                Repeater4.DataBind();
                tblGG.Dispose();
            }
            BindTheme();
        }
    }

    private void BindTheme()
    {
        // A null or empty table leaves repTheme unbound.
        DataTable tb=bmtheme.SelectOrderAtten(10,0,-1);
        if (tb != null && tb.Rows.Count > 0)
        {
            repTheme.DataSource = tb.DefaultView;
            repTheme.DataBind();
        }
    }

    /// <summary>
    /// Picks the greeting from the current hour: 13–19, 6–11, exactly 12 and 20–22 each have their
    /// own text, and every other hour (0–5 and 23) falls to the last branch.
    /// </summary>
    protected string GetGreeting()
    {
        if ((System.DateTime.Now.Hour > 12 && System.DateTime.Now.Hour <= 19) == true)
        {
            return "下午好";
        }
        if ((System.DateTime.Now.Hour < 12 && System.DateTime.Now.Hour > 5) == true)
        {
            return "上午好";
        }
        if ((System.DateTime.Now.Hour == 12) == true)
        {
            return "中午好";
        }
        if ((System.DateTime.Now.Hour < 23 && System.DateTime.Now.Hour > 19) == true)
        {
            return "晚上好";
        }
        else
        {
            return "凌晨好";
        }


    }

    void GetBind()
    {
        // Any Type other than 0, 1 or 2 leaves tb as an empty table, so the noContent panel is
        // shown.
        string key = Request.QueryString["key"];
        searchKey.Attributes.Add("onFocus=this.value", "");
        int type = DataConverter.CLng(Request.QueryString["Type"]);
        DataTable tb=new DataTable ();
        searchKey.Value = key;
        // The key is URL-encoded once and reused in every tab and pager link; the links mix "Type"
        // and "type", and Request.QueryString lookups ignore case, so both reach the same value.
        string keyParam = HttpUtility.UrlEncode(key);
        if (type == 0)
        {
            Topic.Visible = true;
            friend.Visible = false;
            noContent.Visible = false;
            SearLi.InnerHtml = "<li class='select'><a href='?Type=0&key=" + keyParam + "'>微博</a></li>" +
            "<li><a href='?type=1&key=" + keyParam + "'>用户</a></li>" +
            "<li><a href='?type=2&key=" + keyParam + "'>标签</a></li>";

            tb = bmbtopic.GetSelByContent(key);
        }
        else if (type == 1)
        {
            Topic.Visible = false;
            friend.Visible = true;
            noContent.Visible = false;

            SearLi.InnerHtml = "<li><a href='?Type=0&key=" + keyParam + "'>微博</a></li>" +
            "<li class='select'><a href='?type=1&key=" + keyParam + "'>用户</a></li>" +
            "<li><a href='?type=2&key=" + keyParam + "'>标签</a></li>";
            DataTable dt = new DataTable();
            
            // Types=lab switches the user search to GetSelectByUser; any other value matches users
            // by name through GetNames.
            if (!string.IsNullOrEmpty(Request.QueryString["Types"]) && Request.QueryString["Types"]=="lab")
            {
                dt = bmicrob.GetSelectByUser(key);
            }
            else
                dt=ull.GetNames(key);///按名称查询对应ID
            // Builds a comma list of matched UserIDs and leaves out the current user; e.g. rows 3,
            // 7, 9 with login 7 give "3,9,", trimmed below to "3,9". Each call to GetUserID also
            // rewrites ViewState.
            string userids="";
            if(dt!=null && dt.Rows.Count>0)
            {
                foreach (DataRow item in dt.Rows)
                {
                    if (item["UserID"].ToString() != GetUserID().ToString())
                    {
                        userids = userids + item["UserID"].ToString() + ",";
                    }
                }
            }
            if (!string.IsNullOrEmpty(userids) && userids.Substring(userids.Length - 1, 1) == ",")
            {
                userids=userids.Substring(0, userids.Length-1);
            }
            // When no other user matched, tb stays the empty new table and falls through to
            // noContent.
            if (!string.IsNullOrEmpty(userids))
            {
                tb = bmicrob.Select_u(userids);
            }
        }
        else if (type == 2)
        {

            Topic.Visible = false;
            friend.Visible = true;
            noContent.Visible = false;
            SearLi.InnerHtml = "<li><a href='?Type=0&key=" + keyParam + "'>微博</a></li>" +
            "<li><a href='?type=1&key=" + keyParam + "'>用户</a></li>" +
            "<li class='select'><a href='?type=2&key=" + keyParam + "'>标签</a></li>";
            tb = bmicrob.GetSelectByUsers(key);


        }
        if (tb != null && tb.Rows.Count > 0)
        {
            // CurrPage in the URL is 1-based and CurrentPageIndex is 0-based; a missing or
            // non-positive value means the first page.
            int CurrPage = DataConverter.CLng(Request.QueryString["CurrPage"]);
            PagedDataSource pds = new PagedDataSource();
            pds.AllowPaging = true;

            pds.PageSize=15;
            pds.DataSource = tb.DefaultView;
            // The page count is rounded up: 31 rows give 31/15 = 2 remainder 1, so 3 pages.
            int yushu = tb.Rows.Count % pds.PageSize;
            int countpage = tb.Rows.Count / pds.PageSize;
            if (yushu > 0)
                countpage++;
            #region 分页
            // Clamps the requested page: CurrPage 0 gives index 0, CurrPage 2 gives index 1, and
            // CurrPage 3 or higher with 3 pages gives index 2, the last page.
            if (CurrPage <= 0)
            {
                pds.CurrentPageIndex = 0;
            }
            else if (CurrPage >= countpage)
            {
                pds.CurrentPageIndex = countpage - 1;
            }
            else
            {
                pds.CurrentPageIndex = CurrPage - 1;
            }
            // Post search binds Repeater1 in the Topic panel; user and tag searches share
            // Repeater2 in the friend panel.
            if (type == 0)
            {
                Repeater1.DataSource = pds;
                Repeater1.DataBind();
            }
            else
            {
                Repeater2.DataSource = pds;
                Repeater2.DataBind();
            }
            
            PageList.InnerHtml = "";
            // The previous link passes CurrentPageIndex itself, which is the 1-based number of the
            // page before; e.g. index 2 (page 3) links to CurrPage=2.
            if (pds.CurrentPageIndex > 0)
            {
                PageList.InnerHtml += "<div class='pagelist' style='width:75px'><a href='Search.aspx?key=" + keyParam + "&CurrPage=" + pds.CurrentPageIndex + "&Type=" + type + "' >上一页</a></div>";
            }

            // When the index is under 5 or there are at most 10 pages, pages 1 through min(10,
            // PageCount) are listed, and the current one is styled pagelistCurr.
            if (pds.CurrentPageIndex < 5 || pds.PageCount <= 10)
            {
                for (int i = 1; i <= 10; i++)
                {
                    if (i <= pds.PageCount)
                    {
                        if (i == pds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='Search.aspx?key=" + keyParam + "&CurrPage=" + i.ToString() + "&Type=" + type + "' >" + i.ToString() + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='Search.aspx?key=" + keyParam + "&CurrPage=" + i.ToString() + "&Type=" + type + "' >" + i.ToString() + "</a></div>";

                        }
                    }
                }
            }
            else
            {
                // Otherwise page 1 and an ellipsis come first, then a window from
                // CurrentPageIndex-3 to +6 capped at PageCount; e.g. index 7 (page 8) of 20 pages
                // lists pages 4 through 13.
                PageList.InnerHtml += "<div class='pagelist'><a href='Search.aspx?key=" + keyParam + "&CurrPage=1&Type=" + type + "' >1</a></div>";
                PageList.InnerHtml += "<div class='pagesh'>...</div>";
                for (int i = pds.CurrentPageIndex - 3; i <= pds.CurrentPageIndex + 6; i++)
                {
                    if (i <= pds.PageCount)
                    {
                        if (i == pds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='Search.aspx?key=" + keyParam + "&CurrPage=" + i.ToString() + "&Type=" + type + "' >" + i.ToString() + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='Search.aspx?key=" + keyParam + "&CurrPage=" + i.ToString() + "&Type=" + type + "' >" + i.ToString() + "</a></div>";

                        }
                    }
                }
            }
            // There is no next link on the last page; elsewhere it points to CurrentPageIndex+2,
            // the 1-based number of the following page.
            if (pds.CurrentPageIndex != pds.PageCount - 1)
            {
                PageList.InnerHtml += "<div class='pagelist' style='width:75px'><a href='Search.aspx?key=" + keyParam + "&CurrPage=" + (pds.CurrentPageIndex + 2).ToString() + "&Type=" + type + "' >下一页</a></div>";
            }
            tb.Dispose();
            #endregion
        }
        else
        {
            // A null or empty result hides both result panels and shows only noContent.
            Topic.Visible = false;
            friend.Visible = false;
            noContent.Visible = true;

        }
    }

     protected int GetUserID()
    {
        // Reads the login afresh on each call and stores the id in ViewState, where getShow looks
        // for it.
        int userid = ull.GetLogin().UserID;
        ViewState["userid"] = userid;
        return userid;
    }
    /// <summary>
    /// 获取相差时间
    /// </summary>
    /// <returns></returns>
    protected string GetTime(string times)
    {
        // The parsed time is turned into ticks so both instants can be subtracted as spans.
        DateTime MostDate = DataConverter.CDate(times);
        string dateDiff = null;
        TimeSpan ts1 = new TimeSpan(MostDate.Ticks);
        TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
        // Duration makes the difference absolute, so a time in the future formats like one equally
        // far in the past.
        TimeSpan ts = ts1.Subtract(ts2).Duration();
        dateDiff = GetDayDiff(ref MostDate, ref dateDiff, ref ts);
        return dateDiff;
    }
    /// <summary>
    /// 获取时间相差
    /// </summary>
    /// <param name="ts"></param>
    /// <returns></returns>
    protected string GetDayDiff(ref DateTime MostDate, ref string dateDiff, ref TimeSpan ts)
    {
        // Under one full day apart: a different calendar date gives the "yesterday" text plus the
        // short time; otherwise the largest nonzero unit wins, e.g. 2h15m gives hours only, and 10
        // seconds or less gives the "just now" text.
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
                else if (ts.Minutes > 0)
                {
                    dateDiff = ts.Minutes + " 分钟前";
                }
                else if (ts.Seconds > 10)
                {
                    dateDiff = ts.Seconds + " 秒钟前";
                }
                else
                {
                    dateDiff = " 刚刚";
                }
            }
        }
        else
        {
            // These checks are not chained with else, so each later one overwrites the earlier; 4
            // days 3 hours ends on the ts.Days >= 4 text, and 7 or more days always keeps the last
            // one.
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

    /// <summary>
    /// Turns bracketed emoticon codes in a row's text into img tags and a [video]URL[/video] block
    /// into a Flash embed.
    /// </summary>
    protected string ShowIco(string content)
    {
        string expression = "[呵呵],smile.gif" +
            "|[嘻嘻],tooth.gif" +
            "|[哈哈],laugh.gif" +
            "|[爱你],love.gif" +
            "|[泪],sad.gif" +
            "|[晕],dizzy.gif" +
            "|[困],sleepy.gif" +
            "|[汗],sweat.gif" +
            "|[怒],angry.gif" +
            "|[哼],hate.gif" +
            "|[抓狂],crazy.gif" +
            "|[蛋糕],cake.gif" +
            "|[咖啡],cafe_org.gif" +
            "|[伤心],unheart.gif" +
            "|[下雨],rain.gif" +
            "|[猪头],pig.gif" +
            "|[月亮],moon.gif" +
            "|[冰棍],ice.gif" +
            "|[帽子],hat_org.gif" +
            "|[干杯],cheer.gif" +
            "|[礼花],bingo_org.gif" +
            "|[微风],wind_org.gif" +
            "|[雨伞],umb_org.gif" +
            "|[电视机],tv_org.gif" +
            "|[星],star_org.gif" +
            "|[话筒],star_org.gif" +
            "|[音乐],music_org.gif" +
            "|[电影],movie_org.gif" +
            "|[唱歌],ktv_org.gif" +
            "|[房子],house_org.gif" +
            "|[足球],football.gif" +
            "|[阴天],dark_org.gif";

        // Each entry is "code,file". The brackets are escaped because Replace compiles the code as
        // a regex pattern, where unescaped brackets would form a character class.
        string[] arr = expression.Split('|');
        foreach (string m in arr)
        {
            string[] a = m.Split(',');
            string from = a[0].Replace("[", "\\[").Replace("]", "\\]");
            string to = "<img src=\"/App_Themes/Microblog/images/" + a[1] + "\"  />";
            content = Replace(content, from, to);

            #region 显示视频
            // The video check runs once per emoticon entry, and the block it matches is replaced,
            // so each pass converts at most one further block: up to 32 blocks per call.
            Match match = null;
            string videoHtml = null;
            try
            {
                // Accepts http, https or ftp, a host of letters, digits, hyphens and dots, an
                // optional path and an optional ?query; IgnoreCase lets A-Z also match lower case.
                Regex regexObj = new Regex(@"\[video\]" +
                   @"(?<protocol>https?|ftp)://" +
                   @"(?<domain>[-A-Z0-9.]+)" +
                   @"(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?" +
                    @"(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?" + @"\[/video\]"
                    , RegexOptions.IgnoreCase);
                match = regexObj.Match(content);
                if (match.Success)
                {
                   // Removing the tags leaves the bare URL, which is used both as src and as the
                   // FlashVars value.
                   String replaceUrl = match.Value.Replace("[video]", "").Replace("[/video]", "");
                    videoHtml = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src="
                         + replaceUrl + " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file="
                         + replaceUrl + "\"></EMBED>";
                    // String.Replace swaps every copy of that exact matched text, not only the
                    // first.
                    content = content.Replace(match.Value, videoHtml);

                }
            }
            catch (ArgumentException)
            {
                // Syntax error in the regular expression
            }

            #endregion


        }

        return content;
    }



    protected string Replace(string content, string fromtxt, string totxt)
    {
        string str = null;
        try
        {
            // fromtxt is compiled as a pattern and every match is replaced; when the pattern does
            // not compile, the ArgumentException is caught and null is returned instead of the
            // content.
            Regex r = new Regex(@fromtxt);
            str = r.Replace(content, totxt);
        }
        catch (ArgumentException)
        {
            // Syntax error in the regular expression
        }

        return str;

    }

    protected string GetUserFace(string username)
    {

        // Goes from user name to id to base profile and drops every '~', so "~/face/a.gif" becomes
        // "/face/a.gif".
        return ull.GetUserBaseByuserid(ull.GetUserIDByUserName(username).UserID).UserFace.Replace("~", "");
    }


    public string GetUserName(string userid)
    {
        M_UserInfo ui = ull.GetUserByUserID(DataConverter.CLng(userid));
        // A null result or a non-positive id gives an empty string.
        if (ui != null && ui.UserID > 0)
        {
            return ui.UserName;
        }
        return "";
    }
    public string GetAttioninfo(string UserId, string type)
    {
        M_Microb mm = bmicrob.GetSelectUserid(DataConverter.CLng(UserId));
        // Type "1" returns the attention count; any other value returns the fans count.
        if (type == "1")
        {
            return mm.Attention.ToString();
        }
        else
        {
            return mm.Fans.ToString();
        }
    }
    public string GetPara()
    {
        // Type 0, which includes a missing value, gives "FriendID"; any other type gives "UserId".
        int type = DataConverter.CLng(Request.QueryString["type"]);
        if (type == 0)
        {
            return "FriendID";
        }
        return "UserId";
    }
    public string GetUserIds()
    {
        return ull.GetLogin().UserID.ToString();
    }

    public string getShow(string id, string type)
    {
        string str = "";
        int userid = 0;
        // Uses 0 as the viewer id when GetUserID has not stored one during this request or in view
        // state.
        if (ViewState["userid"] != null)
        {
            userid = DataConverter.CLng(ViewState["userid"].ToString());
        }
        List<M_UserFriendTable> uf = buserfriend.GetUserFriendByUserIDs(userid);
        if (uf != null && uf.Count > 0)
        {
            foreach (M_UserFriendTable mm in uf)
            {
                // id is marked "none" when it appears among the viewer's friend ids; a FriendID of
                // 0 never counts as a match.
                if (mm.FriendID!=0 && mm.FriendID == DataConverter.CLng(id))
                {
                    str = "none";
                }
            }
        }
        // Type "1" inverts the result: a friend gives "" and a non-friend "none". Any other type
        // keeps "none" for a friend and "" for a non-friend.
        if (type.Trim() == "1" && str.Trim() == "none")
        {
            str = "";
        }
        else if (type.Trim() == "1" && str.Trim() == "")
        {
            str = "none";
        }
        return str;
    }

       

    protected void btnsearch_Click(object sender, EventArgs e)
    {
        // Writes a script that reloads Search.aspx with the typed key and the current Type, both
        // URL-encoded into the query string.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(searchKey.Value) + "&Type=" + HttpUtility.UrlEncode(Request.QueryString["Type"]) + "';</script>");
    }
    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Same reload as btnsearch_Click, but it takes the key from the sidebar text box.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "&Type=" + HttpUtility.UrlEncode(Request.QueryString["Type"]) + "';</script>");

    }
    /// <summary>
    /// 获取上一条微博
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetLastMob(string userid)
    {
        M_Mbtopic mb = bmbtopic.GetSelect_userid(DataConverter.CLng(userid));
        string content = "";
        if (mb != null && mb.id > 0)
        {
            // Lazy matching removes each <EMBED…</EMBED> block on its own, so text between two
            // blocks is kept before truncation.
            content = System.Text.RegularExpressions.Regex.Replace(mb.Content, "<EMBED(.*?)</EMBED>", "");
            // Text of 7 characters or fewer is returned as is; e.g. a 10-character text gives its
            // first 7 plus "...". No topic gives "".
            if (content.Length <= 7)
            {
                return content;
            }
            else
            {
                return content.Substring(0, 7) + "...";
            }
        }
        return content;

    }


    /// <summary>
    /// 简介
    /// </summary>
    /// <param name="remark"></param>
    /// <returns></returns>
    public string GetRemark(string remark)
    {
        // Remarks longer than 7 characters become the first 7 plus "..."; shorter ones are
        // returned unchanged.
        if (remark.Length > 7)
        {
            return remark.Substring(0, 7) + "...";
        }
        return remark;
    }
    //绑定用户
    public void BindPeo()
    {
        // Featured users for Repeater5; a null or empty table leaves it unbound.
        DataTable dt = bmicrob.GetSelectByFans(10);
        if (dt != null && dt.Rows.Count > 0)
        {
            Repeater5.DataSource = dt.DefaultView;
            Repeater5.DataBind();
        }
    }
    /// <summary>
    /// 关注
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetAttion(string userid)
    {
        // Anonymous callers get an empty string. A logged-in user gets a link to the client
        // function Attionss, whose first argument is 1 when a friend row already exists (the
        // unfollow text) and 0 otherwise.
        if (ull.CheckLogin())
        {
            M_UserInfo mo=ull.GetLogin();
            M_UserFriendTable md = buserfriend.GetUserFriendByUserIDAndFriendID(mo.UserID, DataConverter.CLng(userid));
            if (md != null && md.ID >0)
            {
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + mo.UserID + ")'>取消关注</a>";
            }
            else
            {
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + mo.UserID + ")'>关注TA</a>";
            }
        }
        return "";
    }
}
