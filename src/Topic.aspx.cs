/*
 * Builds the microblog topic page for a logged-in user and sends anonymous visitors to
 * Default.aspx. On the first request only, Page_Load creates a microblog profile record if the
 * user has none, then fills the profile panel with name, greeting, avatar, region and counters. It
 * also binds the recommended-theme, recommended-user, weekly-hot and paged topic lists. The
 * remaining string helpers each build an HTML fragment from a BLL lookup (latest topic text, theme
 * image link, emoticon and video markup, follow link). The search button sends the browser to
 * Search.aspx with the URL-encoded keyword.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.Common;
using EvreTix.Components;
using System.Text.RegularExpressions;

public partial class Weibo_Topic : System.Web.UI.Page
{
    /// <summary>
    /// Starts as an empty model; Page_Load replaces it with the logged-in user before any field of
    /// it is read.
    /// </summary>
    protected EvreTix.Model.M_UserInfo userInfo = new EvreTix.Model.M_UserInfo();
    protected EvreTix.BLL.B_User ull = new EvreTix.BLL.B_User();
    /// <summary>
    /// Filled from the user's microblog record in Page_Load and used for the certification mark and
    /// the fan and attention counts.
    /// </summary>
    protected EvreTix.Model.M_Microb microb = new EvreTix.Model.M_Microb();
    protected EvreTix.BLL.B_Microb mll = new EvreTix.BLL.B_Microb();
    protected EvreTix.BLL.B_Mbtopic tll = new EvreTix.BLL.B_Mbtopic();
    protected EvreTix.BLL.B_MbTheme mbtheme = new EvreTix.BLL.B_MbTheme();
    protected EvreTix.BLL.B_UserFriend buserfriend = new EvreTix.BLL.B_UserFriend();
    protected void Page_Load(object sender, EventArgs e)
    {
        // All binding happens only on the initial request, so on a postback such as the search
        // click the controls keep their view-state values.
        if (!IsPostBack)
        {
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";

            // Runs before the login check, so the theme repeater is bound even on a request that
            // ends in the redirect below.
            BindRecommonTheme();
            if (ull.CheckLogin())
            {
                #region 验证
                userInfo = ull.GetLogin();
                BindPeo();//推荐用户

                // A null result short-circuits, so the second lookup only runs when a record
                // exists; a missing record or one with id 0 or less leads to creating a default
                // one.
                if (mll.GetSelectUserid(userInfo.UserID) == null || mll.GetSelectUserid(userInfo.UserID).id <= 0)
                {
                    EvreTix.Model.M_Microb model = new EvreTix.Model.M_Microb();
                    model.UserId = userInfo.UserID;
                    model.Keywords = "";
                    model.MbAdd = "";
                    model.MbContent = "";
                    // The new record gets a generated title, zeroed counters and Start = 1, so
                    // later reads of Fans, Attention and Certification find a stored row.
                    model.Mbtitle = userInfo.UserName + "正在使用" + SiteConfig.SiteInfo.SiteName + "微博";
                    model.Record = "";
                    model.Description = "";
                    model.Attention = 0;
                    model.BlogURL = "";
                    model.Certification = 0;
                    model.Comment = 0;
                    model.Elect = 0;
                    model.Fans = 0;
                    model.MicroBoUrl = "";
                    model.Reprinted = 0;
                    model.Start = 1;
                    model.AddTime = System.DateTime.Now;
                    mll.GetInsert(model);
                }
                sear_input.Attributes.Add("onFocus=this.value", "");
                lblName.Text = userInfo.UserName;

                // A non-empty HoneyName wins over the login name, both here and again in the
                // certification block below.
                EvreTix.Model.M_Uinfo ubmodel = ull.GetUserBaseByuserid(userInfo.UserID);
                string username = "";
                if (ubmodel.HoneyName != null && ubmodel.HoneyName != "")
                {
                    lblName.Text = ubmodel.HoneyName;
                    username = ubmodel.HoneyName;

                }
                else
                {
                    lblName.Text = userInfo.UserName;
                    username = userInfo.UserName;
                }
                // The logout link passes /t/ as the return URL.
                logtxt.Text = username + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";
                userface.ImageUrl = ubmodel.UserFace;
                lblAddress.Text = HttpUtility.HtmlEncode(ubmodel.Province) + "   " + HttpUtility.HtmlEncode(ubmodel.County);//省市
                #region 用户其他信息
                int uid = userInfo.UserID;
                // Read again after the possible insert so a newly created record is used for the
                // counters.
                microb = mll.GetSelectUserid(uid);
                if (ubmodel.HoneyName != null && ubmodel.HoneyName != "")//昵称审核
                {

                    // A Certification value of 1 appends a "U" marker to the displayed name.
                    if (microb.Certification == 1)
                    {
                        lblName.Text = ubmodel.HoneyName + "&nbsp;U";
                    }
                    username = ubmodel.HoneyName;
                }
                else
                {

                    if (microb.Certification == 1)
                    {
                        lblName.Text = userInfo.UserName + "&nbsp;U";
                    }
                    username = userInfo.UserName;
                }
                Fans.Text = microb.Fans.ToString();//粉丝
                Attention.Text = microb.Attention.ToString();//关注数	
                // The published-message count is looked up by the login name, not the user ID.
                Allnum.Text = mll.Select_Unum(userInfo.UserName).ToString();//发布信息           
                #endregion
                #endregion

            }
            else
            {
                // Response.Redirect(string) ends the response, so BindThemeHot and Bind below run
                // only for logged-in users.
                Response.Redirect("Default.aspx");
            }
             BindThemeHot();
            Bind();
        }
    }

    /// <summary>
    /// 问候
    /// </summary>
    protected string GetGreeting()
    {
        // Hours map as 13–19 afternoon, 6–11 morning, 12 noon, 20–22 evening; 23 and 0–5 fall
        // through to the last greeting. For example, hour 5 fails every test and returns 凌晨好.
        if (System.DateTime.Now.Hour > 12 && System.DateTime.Now.Hour <= 19)
        {
            return "下午好";
        }
        else if (System.DateTime.Now.Hour < 12 && System.DateTime.Now.Hour > 5)
        {
            return "上午好";
        }
        else if (System.DateTime.Now.Hour == 12)
        {
            return "中午好";
        }
        else if (System.DateTime.Now.Hour < 23 && System.DateTime.Now.Hour > 19)
        {
            return "晚上好";
        }
    return "凌晨好";
    }

    /// <summary>
    /// 本周热门推荐
    /// </summary>
    private void BindThemeHot()
    {
        // The page index is never set, so with PageSize 5 only the first five returned rows are
        // bound.
        DataTable dt = ull.HouseUser(7);
        if (dt != null)
        {
            PagedDataSource pds = new PagedDataSource();
            pds.AllowPaging = true;
            pds.PageSize = 5;
            pds.DataSource = dt.DefaultView;
            Repeater1.DataSource = pds;
            Repeater1.DataBind();
            // Disposing after DataBind is fine because the repeater has already copied out the
            // rows it renders.
            dt.Dispose();
        }

    }
    /// <summary>
    ///微博内容
    /// </summary>
    /// <param name="id">查询ID值</param>
    /// <returns></returns>
    public string GetCon(string id)
    {
        // Only the first returned row is used; its ID is passed to GetContents to get the display
        // text, and an empty string is returned when no row comes back.
        DataTable dt = tll.Select_ParentID(DataConverter.CLng(id), "0,1", 1);
        string str = "";
        if (dt != null && dt.Rows.Count > 0)
        {
            str = tll.GetContents(dt.Rows[0]["ID"].ToString());
            dt.Dispose();
            return str;
        }
        return "";
    }

    /// <summary>
    /// 搜索
    /// </summary>
 

    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // The keyword is URL-encoded before being placed in the query string; navigation happens
        // client-side through the written script.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }
    /// <summary>
    /// 绑定话题图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetImg(string url,string id)
    {
        // An empty or null URL yields no markup, so themes without an image render nothing.
        if (!string.IsNullOrEmpty(url))
        {
            return "<a href='ThemeVBlog.aspx?id=" + id + "'><img src='" + url + "'></a>";
        }
        return "";
    }

    /// <summary>
    /// 最新话题
    /// </summary>
    /// <param name="id">查询参数id</param>
    /// <returns></returns>
    public string GetNewTheme(string id)
    {
        // Same lookup as GetCon, but returns the raw Content column of the first row instead of
        // going through GetContents.
        DataTable dt = tll.Select_ParentID(DataConverter.CLng(id), "0,1", 1);
        string str = "";
        if (dt != null && dt.Rows.Count > 0)
        {
            str = dt.Rows[0]["Content"].ToString();
            dt.Dispose();
            return str;
        }
        return "";
    }


    /// <summary>
    /// 绑定不正常主题
    /// </summary>
    private void BindRecommonTheme()
    {
        // The filter and order strings are passed straight to the BLL; only the first two matching
        // themes are shown.
        DataTable dt = mbtheme.Select_con(" WHERE Recommon=0","");
        if (dt != null && dt.Rows.Count > 0)
        {
            PagedDataSource pds = new PagedDataSource();
            pds.AllowPaging = true;
            pds.PageSize = 2;
            pds.DataSource = dt.DefaultView;
            repeateTheme.DataSource = pds;
            repeateTheme.DataBind();
            dt.Dispose();
        }
    }

    /// <summary>
    /// 替换表情
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    protected string ShowIco(string content)
    {
        // Each entry separated by '|' is a bracketed emoticon token and an image file name joined
        // by a comma.
        string strSource = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif";


        foreach (string src in strSource.Split('|'))
        {
            string[] a = src.Split(',');
            // Brackets are escaped because the token is used as a regex pattern; unescaped, "[呵呵]"
            // would be a character class matching a single 呵 instead of the whole token.
            string n = a[0].Replace("[", "\\[").Replace("]", "\\]");
            string m = a[1];
            // Every occurrence of the token is replaced with an img tag pointing at the Microblog
            // theme image folder.
            content = Replace(content, n, "<img src=\"/App_Themes/Microblog/images/" + m + "\"  />");

            //判断是否有视频链接
            #region 判断是否有视频链接
            Match match = null;
            try
            {
                // Matches [video]URL[/video] where the URL uses http, https or ftp, followed by a
                // domain and an optional path and query, case-insensitively.
                Regex reg_s = new Regex(@"\[video\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\[/video\]", RegexOptions.IgnoreCase);

                match = reg_s.Match(content);
                // Each pass of the emoticon loop converts at most one video tag, so the number of
                // tags converted is bounded by the number of emoticon entries.
                if (match.Success)
                {
                    string matchstr = match.Value.Replace("[video]", "").Replace("[/video]", "");
                    // The bare URL goes into both the EMBED src and the vcastr_file FlashVars
                    // value, with a fixed 360×280 size.
                    string matchstrs = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=" + matchstr + " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file=" + matchstr + "\"></EMBED>";
                    content = content.Replace(match.Value, matchstrs);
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

    /// <summary>
    /// Treats fromtxt as a regular expression and replaces every match with totxt.
    /// </summary>
    protected string Replace(string content, string fromtxt, string totxt)
    {
        System.String source = null;
        try
        {
            Regex reg_s = new Regex(fromtxt);
            source = reg_s.Replace(content, totxt);
        }
        catch (ArgumentException)
        {
            // Syntax error in the regular expression
        }
        // If the pattern fails to compile, null is returned rather than the original content.
        return source;
    }
    /// <summary>
    /// 用户最新发布微博
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetLastMob(string userid)
    {
        EvreTix.Model.M_Mbtopic model = tll.GetSelect_userid(DataConverter.CLng(userid));
        string content = "";
        if (model != null && model.id > 0)
        {
            // Embedded EMBED elements are removed first, so the preview counts only text. Because
            // '.' does not match newlines, only EMBED elements on a single line are removed.
            content = Regex.Replace(model.Content, "<EMBED(.*?)</EMBED>", "");
            // Content of up to 7 characters is returned whole; a 10-character text becomes its
            // first 7 characters plus "...".
            if (content.Length <= 7)
            {
                return content;
            }
            return content.Substring(0, 7) + "...";
        }
        // Returns an empty string when the user has no topic.
        return content;
    }
    /// <summary>
    /// 话题
    /// </summary>
    private void Bind()
    {
        // CurrPage is a 1-based page number from the pager links built below.
        int index = DataConverter.CLng(Request.QueryString["CurrPage"]);

        PagedDataSource pds = new PagedDataSource();
        //--------------关注数
        DataTable dt = mbtheme.SelectOrderAtten(9, 0, -1);
        if (dt != null)
        {
            pds.DataSource = dt.DefaultView;
            pds.AllowPaging = true;
            pds.PageSize =10;
            //总页数
            int yushu = dt.Rows.Count % pds.PageSize;
            int yeshu = dt.Rows.Count / pds.PageSize;
            if (yushu > 0)
            {
                yeshu += 1;
            }
            // Clamps the 1-based request to a 0-based index: a value of 0 or less goes to the
            // first page, a value at or beyond the page count goes to the last page, and otherwise
            // 1 is subtracted. For example, CurrPage=2 with 3 pages gives index 1.
            if (index <= 0)
            {
                pds.CurrentPageIndex = 0;
            }
            else if (index >= yeshu)
            {
                pds.CurrentPageIndex = yeshu - 1;
            }
            else
            {
                pds.CurrentPageIndex = index - 1;
            }

            this.repHot.DataSource = pds;
            this.repHot.DataBind();
            PageList.InnerHtml = "";

            // Since the index is 0-based, CurrentPageIndex itself is the 1-based number of the
            // previous page; index 3 (page 4) links to CurrPage=3.
            if (pds.CurrentPageIndex > 0)
            {
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:75px'><a href='Topic.aspx?CurrPage=" + pds.CurrentPageIndex + "' >上一页</a></div>";
            }

            // Near the start, or when there are 10 or fewer pages, links 1 through min(10,
            // PageCount) are listed, and the current page gets the pagelistCurr class.
            if (pds.CurrentPageIndex < 5 || pds.PageCount <= 10)
            {
                for (int ip = 1; ip <= 10; ip++)
                {
                    if (ip <= pds.PageCount)
                    {
                        if (ip == pds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelistCurr'><a href='Topic.aspx?CurrPage=" + ip + "' >" + ip + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='Topic.aspx?CurrPage=" + ip + "' >" + ip + "</a></div>";
                        }
                    }
                }
            }
            else
            {
                // Otherwise a fixed link to page 1 and an ellipsis come first, then a window from
                // index−3 to index+6 capped at PageCount. For example, index 7 of 20 pages shows 1
                // … 4–13 with 8 highlighted.
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='Topic.aspx?CurrPage=1' >1</a></div>";
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagesh'>...</div>";
                for (int ip = pds.CurrentPageIndex - 3; ip <= pds.CurrentPageIndex + 6; ip++)
                {
                    if (ip <= pds.PageCount)
                    {
                        if (ip == pds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelistCurr'><a href='Topic.aspx?CurrPage=" + ip + "' >" + ip + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='Topic.aspx?CurrPage=" + ip + "' >" + ip + "</a></div>";
                        }
                    }
                }

            }
            // The next link, shown on every page but the last, uses index+2 as the 1-based page
            // after the current one; index 0 links to CurrPage=2.
            if (pds.CurrentPageIndex != pds.PageCount - 1)
            {
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:75px'><a href='Topic.aspx?CurrPage=" + (pds.CurrentPageIndex + 2) + "' >下一页</a></div>";
            }
            dt.Dispose();

        }
    }
    /// <summary>
    /// 达人推荐
    /// </summary>
    public void BindPeo()
    {
        // The returned rows are bound only when at least one exists, so an empty result leaves the
        // repeater unbound.
        DataTable dt = mll.GetSelectByFans(10);
        if (dt != null && dt.Rows.Count>0 )
        {
            Repeater3.DataSource = dt.DefaultView;
            Repeater3.DataBind();
        }
    }
    /// <summary>
    /// 关注
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetAttion(string userid)
    {
        // Login is checked on each call; when no one is logged in the link is omitted.
        if (ull.CheckLogin())
        {
            EvreTix.Model.M_UserInfo userInfo = ull.GetLogin();
            // Uses a local user model that shadows the page field and looks up whether the current
            // user already has the target user as a friend.
            EvreTix.Model.M_UserFriendTable model = buserfriend.GetUserFriendByUserIDAndFriendID(userInfo.UserID, DataConverter.CLng(userid));
            // Passes 1 to Attionss to unfollow when a friend record exists, and 0 to follow
            // otherwise, together with the target user ID and the current user ID.
            if (model != null && model.ID > 0)
            {
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + userInfo.UserID + ")'>取消关注</a>";
            }
            else
            {
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + userInfo.UserID + ")'>关注TA</a>";
            }
        }

        return "";
    }
}
