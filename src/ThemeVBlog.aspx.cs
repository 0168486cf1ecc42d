/*
 * Code-behind for a microblog page built around one topic, whose id comes from the "id" query
 * string. On the first request it shows the topic's text and post count, pages the topic's posts
 * into Repeater1 with 15 per page, and pre-fills the post box with "#topic#". It then requires a
 * login, creates an empty microblog record for the user if none exists, and fills the profile,
 * hot-topic and recommendation panels. Button1_Click stores a new post and attaches it to the
 * topic named between '#' marks, creating that topic when it is new. The remaining protected and
 * public helpers return HTML fragments for the repeater templates.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.Common;
using System.Text.RegularExpressions;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Components;

public partial class Microb_ThemeVBlog : System.Web.UI.Page, ICallbackEventHandler
{
    /// <summary>
    /// Business objects created once per page instance and shared by every handler and template
    /// helper below.
    /// </summary>
    B_MbTheme bmbtheme = new B_MbTheme();
    B_Mbtopic tll = new B_Mbtopic();
    B_User ull = new B_User();

    /// <summary>
    /// Replaced by the logged-in user in Page_Load; GetAttion uses its own local copy instead.
    /// </summary>
    protected EvreTix.Model.M_UserInfo userInfo = new EvreTix.Model.M_UserInfo();
    protected EvreTix.Model.M_Uinfo uinfo = new EvreTix.Model.M_Uinfo();
    protected EvreTix.Model.M_Microb microb = new EvreTix.Model.M_Microb();
    protected B_Microb mll = new B_Microb();

    protected B_UserFriend buserfriend = new B_UserFriend();

    #region 回调函数
    /// <summary>
    /// Returned to the client by GetCallbackResult after a client callback.
    /// </summary>
    private string result;
    public void RaiseCallbackEvent(string eventArgument)
    {
        // Callback arguments are joined by the literal token "|gzjoin|"; StringSplitOptions.None
        // keeps empty pieces so positions stay aligned.
        string[] parameters = { "|gzjoin|" };
        string[] strArray = eventArgument.Split(parameters, StringSplitOptions.None);
    }
    public string GetCallbackResult()
    {
        return result;
    }
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        // All loading runs only on the first request, so a postback from Button1 or ibSearch shows
        // the state kept in view state.
        if (!Page.IsPostBack)
        {
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            int id = DataConverter.CLng(Request.QueryString["id"]);
            // The topic is read before the login check, so its text and post list are set even
            // when the visitor is then redirected.
            EvreTix.Model.M_MbTheme mod = bmbtheme.GetSelect(id);
            liTheme.Text = mod.ThemeCon;
            liCondi.Text = mod.TopicNum.ToString();
            Bind();

            Page.RegisterStartupScript("script", @"<script>function clickhuati() {addcontent(""#" + mod.ThemeCon + @"#"");}</script>");
            // Pre-filling the box with "#topic#" lets Button1_Click find this topic again by
            // splitting the content on '#'.
            txt_Content.Text = txt_Content.Text + "#" + mod.ThemeCon + "#";


            // Anonymous visitors go to Default.aspx, and the rest of the first-load setup is
            // skipped.
            if (!ull.CheckLogin())
            {
                Response.Redirect("Default.aspx");
                return;
            }

            userInfo = ull.GetLogin();
            BindPeo();
            // A missing record or an id of zero or less counts as no microblog; a default one is
            // inserted with zero counters and Start set to 1, so the reload at the later
            // GetSelectUserid call finds it.
            if (mll.GetSelectUserid(userInfo.UserID) == null || mll.GetSelectUserid(userInfo.UserID).id <= 0)
            {
                EvreTix.Model.M_Microb mmod = new EvreTix.Model.M_Microb();
                mmod.UserId = userInfo.UserID;
                mmod.Keywords = "";
                mmod.MbAdd = "";
                mmod.MbContent = "";
                mmod.Mbtitle = userInfo.UserName + "正在使用" + EvreTix.Components.SiteConfig.SiteInfo.SiteName + "微博";
                mmod.Record = "";
                mmod.Description = "";
                mmod.Attention = 0;
                mmod.BlogURL = "";
                mmod.Certification = 0;
                mmod.Comment = 0;
                mmod.Elect = 0;
                mmod.Fans = 0;
                mmod.MicroBoUrl = "";
                mmod.Reprinted = 0;
                mmod.Start = 1;
                mmod.AddTime = DateTime.Now;
                mll.GetInsert(mmod);

            }



            // A non-empty HoneyName is preferred as the display name; otherwise the login name is
            // used.
            EvreTix.Model.M_Uinfo info = ull.GetUserBaseByuserid(userInfo.UserID);
            string displayname = "";
            //显示名
            if (info.HoneyName != null && info.HoneyName != "")
            {
                lblName.Text = info.HoneyName;
                displayname = info.HoneyName;
            }
            else
            {

                lblName.Text = userInfo.UserName;
                displayname = userInfo.UserName;
            }
            // The greeting comes from GetGreeting, and the logout link returns the user to /t/.
            logtxt.Text = displayname + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";
            userface.ImageUrl = info.UserFace;
            // Province and county are HTML-encoded because they are user-entered text written into
            // a label.
            lblAddress.Text = HttpUtility.HtmlEncode(info.Province) + "   " + HttpUtility.HtmlEncode(info.County);
            microb = mll.GetSelectUserid(userInfo.UserID);
            Fans.Text = microb.Fans.ToString();
            Attention.Text = microb.Attention.ToString();

            // The post count is looked up by user name, not by user id.
            Allnum.Text = mll.Select_Unum(userInfo.UserName).ToString();

            // showinput is attached to several mouse and key events so the client-side input
            // display refreshes while the user types or leaves the box.
            txt_Content.Attributes.Add("onmousemove", "javascript:showinput();");
            txt_Content.Attributes.Add("oninit", "javascript:showinput();");
            txt_Content.Attributes.Add("onkeyup", "javascript:showinput();");
            txt_Content.Attributes.Add("onkeydown", "javascript:showinput();");
            txt_Content.Attributes.Add("onblur", "javascript:showinput();");

            sear_input.Attributes.Add("onFocus=this.value", "");
            BindTheme();



            #region 推荐人

            // No CurrentPageIndex is set, so the paged source shows the first page: at most 5 of
            // the rows HouseUser returns.
            DataTable dthouse = ull.HouseUser(7);
            if (dthouse != null)
            {
                PagedDataSource pdshouse = new PagedDataSource();
                pdshouse.AllowPaging = true;
                pdshouse.PageSize = 5;
                pdshouse.DataSource = dthouse.DefaultView;
                Repeater2.DataSource = pdshouse;
                Repeater2.DataBind();

            }
            #endregion
            // The raw topic id is kept in view state for later postbacks.
            ViewState["sID"] = Request.QueryString["id"];

        }

    }
    /// <summary>
    /// Pages the topic's posts into Repeater1 and writes the pager links into PageList; CurrPage in
    /// the query string is 1-based.
    /// </summary>
    private void Bind()
    {
        //根据REQUEST分页
        int CurrPage = DataConverter.CLng(Request.QueryString["CurrPage"]);
        PagedDataSource objPds = new PagedDataSource();

        int id = DataConverter.CLng(Request.QueryString["id"]);
        // Posts whose ParentID is the topic id; with no rows, neither Repeater1 nor PageList is
        // touched.
        DataTable dt = tll.Select_ParentID(id, "0,1", 0);
        if (dt != null && dt.Rows.Count > 0)
        {




            objPds.DataSource = dt.DefaultView;
            objPds.AllowPaging = true;
            objPds.PageSize = 15;
            // Ceiling division for the page count: 31 rows give 31 / 15 = 2 with remainder 1, so
            // pagenum becomes 3.
            int i = dt.Rows.Count % objPds.PageSize;
            int pagenum = dt.Rows.Count / objPds.PageSize;
            if (i > 0)
            {
                pagenum = pagenum + 1;

            }
            // CurrPage is clamped into range: 0 or less gives index 0, and with 3 pages CurrPage 5
            // gives index 2 while CurrPage 2 gives index 1.
            if (CurrPage <= 0)
            {
                objPds.CurrentPageIndex = 0;
            }
            else if (CurrPage >= pagenum)
            {
                objPds.CurrentPageIndex = pagenum - 1;
            }
            else
            {
                objPds.CurrentPageIndex = CurrPage - 1;
            }

            Repeater1.DataSource = objPds;
            Repeater1.DataBind();

            PageList.InnerHtml = "";
            // The zero-based current index equals the 1-based number of the page before it, so
            // index 2 links to CurrPage=2.
            if (objPds.CurrentPageIndex > 0)
            {
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:75px'><a href='ThemeVBlog.aspx?CurrPage=" + (objPds.CurrentPageIndex) + "&id=" + id + "' >上一页</a></div>";
            }

            // Near the start, or when there are at most 10 pages, pages 1 to min(10, PageCount)
            // are listed and the current one gets the pagelistCurr class.
            if (objPds.CurrentPageIndex < 5 || objPds.PageCount <= 10)
            {
                for (int s = 1; s <= 10; s++)
                {
                    if (s <= objPds.PageCount)
                    {
                        if (s == objPds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelistCurr'><a href='ThemeVBlog.aspx?CurrPage=" + s.ToString() + "&id=" + id + "' >" + s.ToString() + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='ThemeVBlog.aspx?CurrPage=" + s.ToString() + "&id=" + id + "' >" + s.ToString() + "</a></div>";
                        }
                    }
                }
            }
            else
            {
                // Otherwise page 1 and an ellipsis come first, then a window from index-3 to
                // index+6 capped at PageCount; with index 7 and 20 pages that lists pages 4 to 13.
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='ThemeVBlog.aspx?CurrPage=1&id=" + id + "' >1</a></div>";
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagesh'>...</div>";
                for (int s = objPds.CurrentPageIndex - 3; s <= objPds.CurrentPageIndex + 6; s++)
                {
                    if (s <= objPds.PageCount)
                    {
                        if (s == objPds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelistCurr'><a href='ThemeVBlog.aspx?CurrPage=" + s.ToString() + "&id=" + id + "' >" + s.ToString() + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='ThemeVBlog.aspx?CurrPage=" + s.ToString() + "&id=" + id + "' >" + s.ToString() + "</a></div>";
                        }
                    }
                }

            }


            // No next link on the last page; the target is index+2 because CurrPage is 1-based.
            if (objPds.CurrentPageIndex != objPds.PageCount - 1)
            {
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:75px'><a href='ThemeVBlog.aspx?CurrPage=" + (objPds.CurrentPageIndex + 2).ToString() + "&id=" + id + "' >下一页</a></div>";
            }

        }


        if (dt != null)
        {
            dt.Dispose();
        }
    }
    /// <summary>
    /// Binds repTheme with the topics from SelectOrderAtten(10, 0, -1); when none come back, the
    /// repeater is left unbound.
    /// </summary>
    private void BindTheme()
    {


        #region 热门话题的绑定

        //大家都在说的数据
        DataTable dt = bmbtheme.SelectOrderAtten(10, 0, -1);
        if (dt != null && dt.Rows.Count > 0)
        {
            repTheme.DataSource = dt.DefaultView;
            repTheme.DataBind();
        }


        #endregion


        if (dt != null)
        {
            dt.Dispose();
        }


    }

    /// <summary>
    /// Template helper turning a stored time into a relative label; Duration() makes the gap
    /// positive, so times in the future are labelled the same way as times in the past.
    /// </summary>
    protected string GetTime(string times)
    {
        string sdateDiff = null;
        TimeSpan dateDiff;
        DateTime MostDate = DataConverter.CDate(times); //MostDate 最近的日期                
        TimeSpan ts1 = new TimeSpan(MostDate.Ticks);
        TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
        dateDiff = ts1.Subtract(ts2).Duration();// 获取 ts1 和 ts2 之间的间隔。  
        sdateDiff = GetDayDiff(ref MostDate, ref sdateDiff, ref dateDiff);
        return sdateDiff;

    }
    /// <summary>
    /// Picks the greeting by hour: 13 to 19, 6 to 11, 12 and 20 to 22 each have their own text, and
    /// every other hour (23 and 0 to 5) falls into the final branch.
    /// </summary>
    protected string GetGreeting()
    {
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
        else
        {
            return "凌晨好";
        }
    }
    /// <summary>
    /// Works from the whole days in ts. Under a day, a post from the previous calendar date is
    /// labelled as yesterday with its time; otherwise hours, then minutes, then seconds above 10
    /// are shown, and anything newer gets a single fixed label.
    /// </summary>
    protected string GetDayDiff(ref DateTime MostDate, ref string dateDiff, ref TimeSpan ts)
    {

        if (ts.Days == 0) //如果是当天 
        {
            if (DateTime.Now.Date != MostDate.Date) //但不是现在                
            {
                dateDiff = " 昨天 " + MostDate.ToShortTimeString();
            }
            else if (ts.Hours > 0)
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
        else
        {
            // The checks run in sequence and the last one that matches wins, so 4 days gives the
            // four-day label and any gap of 7 days or more stays at the seven-day label.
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
    /// Resolves user name to user id, then to base info, and drops "~" so the face path can be used
    /// from the browser.
    /// </summary>
    protected string GetUserFace(string username)
    {
        return ull.GetUserBaseByuserid(ull.GetUserIDByUserName(username).UserID).UserFace.Replace("~", "");

    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        if (ViewState["sID"] != null)
        {
            string sID = ViewState["sID"].ToString();
        }
        // GetLogin is called again at each use below instead of being cached, so every call asks
        // B_User for the current login again.
        if (ull.GetLogin() == null || ull.GetLogin().UserID <= 0)
        {
            ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('请先登录！');</script>");

        }
        else
        {
            if (!string.IsNullOrEmpty(txt_Content.Text.Trim()))
            {
                EvreTix.BLL.B_IPScaner ip = new EvreTix.BLL.B_IPScaner();
                EvreTix.Model.M_Mbtopic tlc = new EvreTix.Model.M_Mbtopic();

                tlc.ChangeIP = ip.IPLocation();
                tlc.ChangeTime = DateTime.Now;
                tlc.ClassID = 0;
                tlc.Comment = 0;
                // Image, video and music values are read from raw form fields named txtimages,
                // txtvidio and txtmusic, not from server controls.
                string txtimages = Request.Form["txtimages"].ToString();
                string txtvideo = Request.Form["txtvidio"].ToString();
                string txtmusics = Request.Form["txtmusic"].ToString();
                string ls_videos = "";
                if (txtvideo != "")
                {
                    // The video address is HTML-encoded and wrapped in [video] tags, which ShowIco
                    // later expands into an embedded player.
                    ls_videos = "[video]" + HttpUtility.HtmlEncode(txtvideo) + "[/video]";
               }

                #region 音乐盒
                if (txtmusics != "")
                {
                    string musicText = HttpUtility.HtmlEncode(txtmusics);
                    Uri musicUri;
                    // Only an absolute http, https or ftp URI becomes a link, with its href
                    // attribute-encoded; any other text is stored encoded and not linked.
                    if (Uri.TryCreate(txtmusics, UriKind.Absolute, out musicUri)
                        && (musicUri.Scheme == Uri.UriSchemeHttp || musicUri.Scheme == Uri.UriSchemeHttps || musicUri.Scheme == Uri.UriSchemeFtp))
                    {
                        txtmusics = "<a target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(txtmusics) + "\">" + musicText + "</a>";
                    }
                    else
                    {
                        txtmusics = musicText;
                    }
                }
                #endregion

                string txtde = txt_Content.Text;
                if (txtde == "" && ls_videos != "")
                {
                    txtde = "分享视频";
                }
                // The stored content is the checked text, the video tag, a line break and the
                // music part, in that order.
                string contents = BaseClass.CheckInjection(txtde) + ls_videos + "<br />" + txtmusics;


                tlc.Content = contents;
                tlc.CreateIP = ip.IPLocation();
                tlc.CreateTime = DateTime.Now;
                tlc.Inputer = ull.GetLogin().UserName;
                tlc.MbID = ull.GetLogin().UserID;
                // Input such as <IMG src="a.jpg" x> splits on '<' into an empty piece and 'IMG
                // src="a.jpg" x'; the regex keeps just a.jpg. Every piece, the empty one too, is
                // appended with a trailing comma.
                string[] timg = txtimages.Split('<');
                if (timg != null && timg.Length > 0)
                {
                    for (int i = 0; i < timg.Length; i++)
                    {
                        string yimg = Regex.Replace(timg[i], "IMG src=\"(.*?)\" (.*)", "$1");
                        tlc.ImgUrl = tlc.ImgUrl + yimg + ",";
                    }
                }

                tlc.ParentID = 0;
                int themeid = 0;
                // Text between pairs of '#' lands at odd indices: "a #x# b" splits into "a ", "x",
                // " b", so only "x" is treated as a topic name.
                string[] tt = tlc.Content.Split('#');
                if (tt != null && tt.Length > 0)
                {
                    for (int i = 0; i < tt.Length; i++)
                    {
                        if (i % 2 == 1)
                        {
                            // Blank names and names containing '@' are skipped; when several
                            // topics appear, the last one processed sets ParentID.
                            if (!string.IsNullOrEmpty(tt[i].Trim()) && tt[i].IndexOf("@") <= -1)
                            {

                                // Single quotes are doubled because the name is placed inside a
                                // quoted SQL literal.
                                DataTable ds = bmbtheme.Select_con(" where ThemeCon='" + tt[i].Trim().Replace("'", "''") + "'", "");
                                if (ds != null && ds.Rows.Count > 0)
                                {
                                    tlc.ParentID = DataConverter.CLng(ds.Rows[0]["id"]);
                                    themeid = DataConverter.CLng(ds.Rows[0]["id"]);
                                    // An existing topic has its TopicNum raised by one and its id
                                    // kept in themeid for the redirect.
                                    bmbtheme.GetUpdateNum(tlc.ParentID, DataConverter.CLng(ds.Rows[0]["TopicNum"]) + 1);
                                }
                                else
                                {
                                    EvreTix.Model.M_MbTheme omod = new M_MbTheme();
                                    omod.ThemeCon = BaseClass.CheckInjection(tt[i].Trim());
                                    omod.Attention = 0;
                                    omod.ClassId = 0;
                                    omod.Creater = ull.GetLogin().UserID;
                                    omod.CreateTime = DateTime.Now;
                                    omod.Hot = 0;
                                    omod.IsUse = 0;
                                    omod.Recommon = 0;
                                    omod.TopicNum = 1;
                                    // A new topic starts with TopicNum 1; its id becomes ParentID
                                    // but not themeid, so the user is sent to Content.aspx unless
                                    // an existing topic was also matched.
                                    tlc.ParentID = bmbtheme.GetInsert(omod);
                                }
                            }
                        }
                    }
                }

                tlc.Recommend = 0;
                tlc.Sendto = 0;
                tlc.Title = "";
                tlc.TopicClass = 1;
                tlc.Elect = 0;
                tlc.SendType = 0;
                tlc.Start = 1;


                tlc.TopicType = 0;
                tlc.ForwardTID = 0;
                tlc.ForId = 0;
                tll.GetInsert(tlc);
                txt_Content.Text = "";
                // Records the posting time against the user's microblog.
                ull.UpadateMicrob(ull.GetLogin().UserID, System.DateTime.Now);
                if (themeid > 0)
                {
                    Response.Redirect("ThemeVBlog.aspx?id=" + themeid.ToString());
                }
                else
                {
                    Response.Redirect("Content.aspx");
                }

            }
            else
            {
                // Whitespace-only input is cleared and answered with an alert instead of being
                // saved.
                txt_Content.Text = "";
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('请输入发表内容！');</script>");
            }
        }
    }
    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Redirects through a written script, with the search text URL-encoded into the key
        // parameter.
        Response.Write( "<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }


    /// <summary>
    /// 情绪图片的显示
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    protected string ShowIco(string id)
    {
        // Loads the post content by id, then turns each [name] icon code into an image from the
        // Microblog theme folder.
        string strContent = tll.GetContents(id);
        string strIcos = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif";
        string[] arricos = strIcos.Split('|');
        foreach (string ico in arricos)
        {
            string[] parts = ico.Split(',');
            // Brackets are escaped because each code is used as a regex pattern in Replace.
            string sicont = parts[0].Replace("[", "\\[").Replace("]", "\\]");
            string simgurl = parts[1];
            strContent = Replace(strContent, sicont, "<img src=\"/App_Themes/Microblog/images/" + simgurl + "\"  />");

            Match match = null;
            try
            {
                // The video pattern runs once per icon entry, and each run expands the first
                // remaining [video]http...[/video] tag into a Flash embed, replacing every
                // identical copy of it.
                string temp = @"\[video\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\[/video\]";

                Regex reg = new Regex(temp, RegexOptions.IgnoreCase);

                match = reg.Match(strContent);
                if (match.Success)
                {
                    string videourl = match.Value.Replace("[video]", "").Replace("[/video]", "");
                    string embedvideo = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=" + videourl + " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file=" + videourl + "\"></EMBED>";
                    strContent = strContent.Replace(match.Value, embedvideo);
                }
            }
            catch (ArgumentException e)
            {
                // RE表达式有错误，不处理
            }
        }

        return strContent;

    }
    /// <summary>
    /// Regex replace helper; on an invalid pattern it returns null rather than the input.
    /// </summary>
    protected string Replace(string content, string fromtxt, string totxt)
    {
        string result = null;
        try
        {
            Regex temp = new Regex(fromtxt);
            result = temp.Replace(content, totxt);
        }
        catch (ArgumentException ex)
        {
            //RE表达式有错误，不处理
        }
        return result;
    }
    /// <summary>
    /// 最新转发
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetLastMob(string userid)
    {

        // Loads the user's latest post by numeric user id and strips embedded players, keeping
        // only the text.
        EvreTix.Model.M_Mbtopic tmod = tll.GetSelect_userid(DataConverter.CLng(userid));
        string content = "";
        if (tmod != null && tmod.id > 0)
        {
            content = Regex.Replace(tmod.Content, "<EMBED(.*?)</EMBED>", "");
            // Content longer than 7 characters is cut to 7 plus "...": "abcdefghij" becomes
            // "abcdefg...".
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
    /// Binds Repeater3 with the rows from GetSelectByFans(10); with no rows the repeater is not
    /// bound.
    /// </summary>
    public void BindPeo()
    {


        #region 好友推荐
        DataTable ds = mll.GetSelectByFans(10);
        if (ds != null && ds.Rows.Count > 0)
        {
            Repeater3.DataSource = ds.DefaultView;
            Repeater3.DataBind();
        }
        #endregion

    }
    /// <summary>
    /// Returns nothing for anonymous visitors. Otherwise it builds a follow or unfollow link,
    /// passing 1 to Attionss when a friend record already exists and 0 when it does not.
    /// </summary>
    public string GetAttion(string userid)
    {
        if (ull.CheckLogin())
        {
            EvreTix.Model.M_UserInfo userInfo = ull.GetLogin();
            EvreTix.Model.M_UserFriendTable modef = buserfriend.GetUserFriendByUserIDAndFriendID(userInfo.UserID, DataConverter.CLng(userid));
            if (modef != null && modef.ID > 0)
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
    public string GetBroads(string id)
    {
        return tll.GetNewBroads(id);
    }
    public string GetUserinfo(string MbID, string inputer, string topictype)
    {
        return "<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + MbID + "' ><font color='#1A74E2'>" + inputer + "</font></a>";

    }
    /// <summary>
    /// Builds the action links under a post. When IsUserMircobo returns "1" for the inputer, it
    /// shows forward and comment; any other value gives delete and a greyed forward.
    /// </summary>
    public string GetLink(string Inputer, string id)
    {
        EvreTix.Model.M_UserInfo tsumod = ull.GetUserByUserID(DataConverter.CLng(Inputer));
        string tsname = tsumod != null ? tsumod.UserName : "";
        if (tll.IsUserMircobo(Inputer) == "1")
        {
            EvreTix.Model.M_Mbtopic tlc = tll.GetSelect(DataConverter.CLng(id));
            string ttxt = "";
            string ttxt2 = "";
            if (tlc != null && tlc.id > 0)
            {
                // For a post that is itself a forward, the preview shows the post it forwards, and
                // ttxt2 carries the current post as "|| @author：content||" so the forward chain is
                // kept.
                if (tlc.ForId > 0)
                {
                    EvreTix.Model.M_Mbtopic tld = tll.GetSelect(tlc.ForId);
                    if (tld != null && tld.id > 0)
                    {
                        // Previews longer than 50 characters are cut to 50 and followed by
                        // "......".
                        ttxt = "<font color=gray>转发 <strong>" + tld.Inputer + "：</strong>" + (tld.Content.Length > 50 ? tld.Content.Substring(0, 50) + "......" : tld.Content) + "</font>";
                    }
                    ttxt2 = " || @" + tlc.Inputer + "：" + tlc.Content + "||";
                }
                else
                {
                    ttxt = "<font color=gray>转发 <strong>" + tlc.Inputer + "：</strong>" + (tlc.Content.Length > 50 ? tlc.Content.Substring(0, 50) + "......" : tlc.Content) + "</font>";
                }
            }
            // JsArg is applied to the preview text before it goes into the single-quoted arguments
            // of addCon; the last argument is 1 for forward and 3 for comment.
            return "<a href='javascript:void(0)' onclick=\"addCon('" + BaseClass.JsArg(ttxt) + "','" + id + "','" + BaseClass.JsArg(ttxt2) + "','1')\" style=\"color: #39F\"> 转发</a>" + @"<font color=""#CCCCCC"">|</font>" + "<a href='javascript:void(0)' onclick=\"addCon('对" + tsname + "说：','" + id + "','','3')\"> 评论</a>";


        }
        else
        {
            return "<a href='javascript:void(0)' onclick=\"if(confirm('确定要删除?')){g_del('" + id + "');}\">删除</a>" + @"<font color=""#CCCCCC"">|</font>" + @"<font color=""#999999""> 转发</font>";

        }
    }
    /// <summary>
    /// 微博类型
    /// </summary>
    /// <param name="Type"></param>
    /// <returns></returns>
    public string GetTypes(string Type)
    {
        // Only "0" selects the first source label; any other value, null included, gives the
        // mobile label.
        if (Type == "0")
        {
            return "来自者吧";
        }
        return "来自手机";
    }
}
