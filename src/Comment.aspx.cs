/*
 * Code-behind for a microblog topic page. On first load it reads the topic id from the query
 * string, shows the topic with its author's face, and builds forward and comment links that call
 * client script. It lists the topic's comments seven per page with a hand-built pager, plus side
 * lists of followed users, members, city themes and themes. Public and protected helpers such as
 * ShowIco, GetLink, GetAttion and GetTimeFormat are called from repeater templates while each row
 * binds.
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
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.Model;
using System.Text.RegularExpressions;
public partial class t_Comment : System.Web.UI.Page
{
    protected M_UserInfo userInfo = new M_UserInfo();
    /// <summary>
    /// Business object shared by most methods for the login check, the current user and lookups by
    /// user id or name.
    /// </summary>
    protected B_User ull = new B_User();
    protected M_Microb microb = new M_Microb();
    protected B_Microb mll = new B_Microb();
    protected B_Mbtopic tll = new B_Mbtopic();
    protected B_MbTheme bmbtheme = new B_MbTheme();
    protected B_UserFriend buserfriend = new B_UserFriend();
    protected B_WBUser wbUser = new B_WBUser();
    protected B_MbComment bcomment = new B_MbComment();
    protected void Page_Load(object sender, EventArgs e)
    {
        // All binding happens only on the first request; postbacks such as the search click
        // rebuild nothing here.
        if (!IsPostBack)
        {
            BindPeo();
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            string currentCity = "";
            if (ull.CheckLogin())
            {
                M_UserInfo loginUser = ull.GetLogin();
                M_Uinfo baseInfo = ull.GetUserBaseByuserid((loginUser.UserID));
                currentCity = baseInfo.County;
                string hunName = "";
                // The nickname wins when it has non-blank text; otherwise the account name is used
                // in the greeting.
                if (!string.IsNullOrEmpty(baseInfo.HoneyName.Trim()))
                    hunName = baseInfo.HoneyName;
                else
                    hunName = loginUser.UserName;
                logtxt.Text = hunName + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";
            }	
	    
            // A missing or non-numeric id converts to a number that matches no topic, so the topic
            // block below is skipped.
            int id = DataConverter.CLng(Request.QueryString["id"]);
            M_Mbtopic microBlog = tll.GetSelect(id);
            if (microBlog != null)
            {
                M_UserInfo uinfo = ull.GetUserIDByUserName(microBlog.Inputer);
                if (uinfo != null)
                {
                    M_Uinfo userBase = ull.GetUserBaseByuserid(uinfo.UserID);
                    Image1.ImageUrl = userBase.UserFace;
                }
                bTopic.Text = microBlog.Content;
                liSendto.Text = microBlog.Comment.ToString();
                BindMyMicrob();
                string hfForCon = "", rerurnHfForCon = "";
                // A positive ForId marks this topic as a forward; the preview then quotes the
                // forwarded original and the return text adds " || @author：content" so a new
                // forward keeps the chain.
                if (microBlog.ForId > 0)
                {
                    M_Mbtopic model = tll.GetSelect(microBlog.ForId);
                    if (model != null && microBlog.id > 0)
                        hfForCon = "<font color=gray>转发 <strong>" + model.Inputer + "：</strong>" + (model.Content.Length > 50 ? model.Content.Substring(0, 50) + "......" : model.Content) + "</font>";
                    rerurnHfForCon = " || @" + microBlog.Inputer + "：" + microBlog.Content;
                }
                else
                {
                    hfForCon = "<font color=gray>转发 <strong>" + microBlog.Inputer + "：</strong>" + (microBlog.Content.Length > 50 ? microBlog.Content.Substring(0, 50) + "......" : microBlog.Content) + "</font>";
                }
                M_UserInfo author = ull.GetUserByUserID(microBlog.MbID);
                string username = author != null ? author.UserName : "";
                // JavaScriptStringEncode escapes the texts because they sit inside single-quoted
                // arguments of an inline onclick. The last argument to addCon is '1' for the
                // forward link and '3' for the comment link.
                liLink.Text = "<a href='javascript:void(0)' onclick=\"addCon('" + HttpUtility.JavaScriptStringEncode(hfForCon) + "','" + id + "','" + HttpUtility.JavaScriptStringEncode(rerurnHfForCon) + "','1')\" style=\"color: #39F\"> 转发</a><font color=\"#CCCCCC\">|</font><a href='javascript:void(0)' onclick=\"addCon('对" + HttpUtility.JavaScriptStringEncode(username) + "说：','" + id + "','','3')\"  style=\"color: #39F\"> 评论</a>";

                liCom.Text = " <input id='btnCom_" + id + "' type='button' value='转发' onclick=\"g_Dile('" + microBlog.MbID + "','" + microBlog.ForId + "','" + id + "')\" />";
            }
            // Only the first page of seven rows is shown, because CurrentPageIndex is never set on
            // this data source.
            DataTable dt = ull.HouseUser(7);
            if (dt != null)
            {
                System.Web.UI.WebControls.PagedDataSource pds = new System.Web.UI.WebControls.PagedDataSource();
                pds.AllowPaging = true;
                pds.PageSize = 7;
                pds.DataSource = dt.DefaultView;
                Repeater1.DataSource = pds;
                Repeater1.DataBind();
                dt.Dispose();
            }
            // With no login, or a blank county, the hot-city list falls back to a fixed default
            // city.
            if (currentCity == "")
                currentCity = "南昌";
            BindCityHot(currentCity);
            BindTheme();
        }
        // Runs on every request, postbacks included.
        GC.Collect();
    }
    private void BindCityHot(string DefaultCity)
    {
        DataTable dt = bmbtheme.SelectCity(DefaultCity, 8);
        if (dt != null)
        {
            repHotCity.DataSource = dt.DefaultView;
            repHotCity.DataBind();
            dt.Dispose();
        }
    }

    /// <summary>
    /// Binds one page of the topic's comments and writes the pager HTML into PageList. When the
    /// topic has no comments nothing is bound and no pager is written.
    /// </summary>
    private void BindMyMicrob()
    {
        // CurrPage in the query string is 1-based; missing or invalid values fall to the first
        // page below.
        int currPage = DataConverter.CLng(Request.QueryString["CurrPage"]);
        System.Web.UI.WebControls.PagedDataSource pds = new System.Web.UI.WebControls.PagedDataSource();
        int id = DataConverter.CLng(Request.QueryString["id"]);
        DataTable dt = bcomment.GetSelectByTopid(id, 0, 0);
        if (dt != null && dt.Rows.Count > 0)
        {
            pds.DataSource = dt.DefaultView;

            pds.AllowPaging = true;

            pds.PageSize = 7;
            // Ceiling division: 20 rows give 20 / 7 = 2 with remainder 6, so PCount becomes 3.
            int remainder = dt.Rows.Count % pds.PageSize;
            int PCount = dt.Rows.Count / pds.PageSize;

            if (remainder > 0)
            {
                PCount = PCount + 1;
            }
            if (currPage <= 0)
            {
                pds.CurrentPageIndex = 0;
            }
            else
            {
                // Out-of-range pages clamp to the last page: CurrPage=9 with PCount 3 gives index
                // 2, and CurrPage=2 gives index 1.
                if (currPage >= PCount)
                {
                    pds.CurrentPageIndex = PCount - 1;
                }
                else
                {
                    pds.CurrentPageIndex = currPage - 1;
                }
            }
            MicrobList.DataSource = pds;
            MicrobList.DataBind();
            PageList.InnerHtml = "";



            if (pds.CurrentPageIndex > 0)
            {
                // The previous-page link passes the current 0-based index, which equals the
                // previous page's 1-based number: on index 2 it links to CurrPage=2.
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:65px'><a href='Comment.aspx?CurrPage="
                    + pds.CurrentPageIndex + "&id=" + id + "' >上一页</a></div>";
            }
            // Near the start, or with ten pages or fewer, pages 1 up to 10 are listed, capped at
            // PageCount.
            if (pds.CurrentPageIndex < 5 || pds.PageCount <= 10)
            {
                for (int i = 1; i <= 10; i++)
                {
                    if (i <= pds.PageCount)
                    {
                        if (i == (pds.CurrentPageIndex + 1))
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelistCurr'><a href='Comment.aspx?CurrPage="
                                + i.ToString() + "&id=" + id + "' >" + i.ToString() + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='Comment.aspx?CurrPage="
                                + i.ToString() + "&id=" + id + "' >" + i.ToString() + "</a></div>";
                        }
                    }
                }
            }
            else
            {
                // For later pages, a link to page 1 and an ellipsis come before a window around
                // the current page.
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='Comment.aspx?CurrPage=1&&id=" + id + "' >1</a></div>";
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagesh'>...</div>";
                // The window starts three below the index and ends six above it, capped at
                // PageCount. With index 7 and 20 pages it lists 4 to 13 and highlights 8.
                for (int i = pds.CurrentPageIndex - 3; i <= pds.CurrentPageIndex + 6; i++)
                {
                    if (i <= pds.PageCount)
                    {
                        if (i == (pds.CurrentPageIndex + 1))
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelistCurr'><a href='Comment.aspx?CurrPage="
                                + i.ToString() + "&id=" + id + "' >" + i.ToString() + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='Comment.aspx?CurrPage="
                                + i.ToString() + "&id=" + id + "' >" + i.ToString() + "</a></div>";
                        }
                    }
                }

            }


            // The next link is omitted only on the last page. It passes index + 2, the next page's
            // 1-based number: index 0 links to page 2.
            if (pds.CurrentPageIndex != pds.PageCount - 1)
            {
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:65px'><a href='Comment.aspx?CurrPage="
                                + (pds.CurrentPageIndex + 2).ToString() + "&id=" + id + "' >下一页</a></div>";
            }

            dt.Dispose();
        }
    }



    private void BindTheme()
    {
        DataTable dt = bmbtheme.SelectOrderAtten(10, 0, -1);
        if (dt != null && dt.Rows.Count > 0)
        {
            repTheme.DataSource = dt.DefaultView;
            repTheme.DataBind();
            dt.Dispose();
        }
    }


    /// <summary>
    /// 获得用户的一条微博（最多7个字）
    /// </summary>
    /// <param name="userid"></param>
    public string GetLastMob(string userid)
    {

        // Fetches the user's topic and returns its text without EMBED blocks, cut to seven
        // characters.
        M_Mbtopic model = tll.GetSelect_userid(DataConverter.CLng(userid));
        string content = "";
        if (model != null && model.id > 0)
        {
            // The pattern is case-sensitive and non-greedy, and its dot stops at line breaks, so
            // only uppercase EMBED blocks on one line are removed.
            content = Regex.Replace(model.Content, "<EMBED(.*?)</EMBED>", "");
            if (content.Length <= 7)
            {
                return content;
            }
            else
            {
                // "abcdefghij" becomes "abcdefg...".
                return content.Substring(0, 7) + "...";
            }
        }
        else
        { return content; }
    }

    /// <summary>
    /// Loads the comment by id and returns its HTML with emoticon codes turned into images and
    /// [video] links into embedded Flash players. An unknown id yields an empty string.
    /// </summary>
    protected string ShowIco(string id)
    {
        string content = "";
        M_MbComment model = bcomment.GetSelect(DataConverter.CLng(id));
        if (model != null && model.ID > 0)
        {
            content = model.Content;
        }
        else
        {
            content = "";
        }
        string reFace = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif";
        // Each '|'-separated entry is "code,image file"; the code's brackets are escaped so
        // Replace can use it as a regex pattern.
        string[] reFaceArray = reFace.Split('|');
        foreach (string mo in reFaceArray)
        {
            string[] mos = mo.Split(',');
            string oldtxt = mos[0].Replace("[", "\\[").Replace("]", "\\]");
            string totxt = mos[1];
            content = Replace(content, oldtxt, "<img src=\"/App_Themes/Microblog/images/" + totxt + "\"/>");
            Match m = null;
            try
            {
                // The video match runs once per emoticon pass. Each pass rewrites the first
                // remaining [video]…[/video] link, and any identical copies of it, so several
                // videos are converted across the passes.
                m = new Regex(@"\[video\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\[/video\]", RegexOptions.IgnoreCase).Match(content);
                if (m.Success)
                {
                    // The bare URL becomes both the player src and its vcastr_file FlashVars
                    // value.
                    string mPath = m.Value.Replace("[video]", "").Replace("[/video]", "");
                    string newtxt = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=" + mPath + " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file=" + mPath + "\"></EMBED>";
                    content = content.Replace(m.Value, newtxt);
                }
            }
            catch (System.ArgumentException) { }
        }
        return content;
    }

    /// <summary>
    /// Treats fromtxt as a regex pattern. If the pattern is invalid, the ArgumentException is
    /// swallowed and null is returned instead of the input.
    /// </summary>
    protected string Replace(string content, string fromtxt, string totxt)
    {
        string value = null;
        try
        {
            Regex re = new Regex(fromtxt);
            value = re.Replace(content, totxt);
        }
        catch (System.ArgumentException) { }
        return value;
    }

    protected string GetUserFace(string userid)
    {

        // Strips "~" from the stored face path, so "~/face/a.jpg" becomes "/face/a.jpg".
        return ull.GetUserBaseByuserid(DataConverter.CLng(userid)).UserFace.Replace("~", "");
    }

    public string GetLink(string UserID, string id)
    {
        string link = "";
        // The delete link works only when the logged-in user's id equals UserID; everyone else
        // sees grey delete text with no action. Reply works for all.
        if (ull.GetLogin() != null && ull.GetLogin().UserID > 0 && ull.GetLogin().UserID == DataConverter.CLng(UserID))
        {
            link = "<a href='javascript:void(0)' onclick='Delping(" + id + ")'><font color='gray'>删除</font></a>&nbsp;&nbsp;<font color='gray'>|</font>&nbsp;&nbsp;<a href='javascript:void(0)' onclick=\"Show('" + id + "')\"><font color='gray'>回复</font></a>";
        }
        else {
            link = "<font color='gray'>删除</font>&nbsp;&nbsp;<font color='gray'>|</font>&nbsp;&nbsp;<a href='javascript:void(0)' onclick=\"Show('" + id + "')\"><font color='gray'>回复</font></a>";
        }
        return link;

    }

    protected string GetTimeFormat(string datetimes)
    {
        DateTime d = DataConverter.CDate(datetimes);

        // Hour and minute are not zero-padded, so 9:05 on 3 March renders as 3月3日 9:5.
        return d.Month + "月" + d.Day + "日&nbsp;&nbsp;" + d.Hour + ":" + d.Minute;
    }

    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // The search text is URL-encoded into the query string, and the redirect happens through a
        // script written to the response.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }

    public string GetUserName(string userid)
    {
        return ull.GetUserByUserID(DataConverter.CLng(userid)).UserName;
    }

    /// <summary>
    /// Each condition rereads DateTime.Now.Hour. Hours 13–19 get an afternoon greeting, 6–11
    /// morning, 12 noon, 20–22 evening, and 23 or 0–5 late night.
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
        {
            return "凌晨好";
        }
    }

    public string GetRemark(string remark)
    {
        // Cuts text longer than seven characters to seven and adds "...".
        if (remark.Length > 7)
        {
            return remark.Substring(0, 7) + "...";
        }
        else
        {
            return remark;
        }

    }

    /// <summary>
    /// 被关注的人
    /// </summary>
    public void BindPeo()
    {
        // Loads the users with the most followers, limited to ten rows.
        DataTable dt = mll.GetSelectByFans(10);
        if (dt != null && dt.Rows.Count > 0)
        {
            Repeater3.DataSource = dt.DefaultView;
            Repeater3.DataBind();
        }
    }

    /// <summary>
    /// Builds a follow-toggle link for the given user: an unfollow link when the viewer already has
    /// a friend record for them, a follow link otherwise. Visitors who are not logged in get an
    /// empty string.
    /// </summary>
    public string GetAttion(string userid)
    {
        if (ull.CheckLogin())
        {
            M_UserInfo loginUser = ull.GetLogin();
            M_UserFriendTable uf = buserfriend.GetUserFriendByUserIDAndFriendID(loginUser.UserID, DataConverter.CLng(userid));
            if (uf != null && uf.ID > 0)
            {
                // Attionss receives 1 to unfollow or 0 to follow, then the target id, the constant
                // 2, and the viewer's id.
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + loginUser.UserID + ")'>取消关注</a>";
            }
            else
            {
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + loginUser.UserID + ")'>关注TA</a>";
            }
        }
        return "";
    }

}
