/*
 * Serves a microblog home page for the logged-in user. On the first GET it sends visitors who are
 * not logged in to Default.aspx. For a logged-in user with no microblog profile row it creates
 * one, then fills the header, the counters, the paged post list and the theme and recommended-user
 * repeaters. Button1_Click turns the composer text and the hidden image, video and music fields
 * into a stored post, links an @mention and attaches #theme# tags to an existing or new theme,
 * then redirects back here. The remaining helpers turn stored values into display HTML: relative
 * times, emoticon images, action links and follow links.
 */
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.Model;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;

public partial class Weibo_Content : CompressViewState, ICallbackEventHandler
{
    #region 成员
    /// <summary>
    /// Replaced by the current login in Page_Load. The later loop over the recommended-user table
    /// overwrites it again, so after that point it no longer holds the logged-in user.
    /// </summary>
    protected M_UserInfo userInfo = new M_UserInfo();
    protected M_Uinfo uinfo = new M_Uinfo();
    /// <summary>
    /// Filled at the point where the profile is re-read in Page_Load. After that its Certification,
    /// Fans, Attention and UserId drive the header and the counter on the final Literal2 count.
    /// </summary>
    protected M_Microb microb = new M_Microb();
    protected DataTable table = new DataTable();
    /// <summary>
    /// Business-layer objects shared by every handler in one request. Each page instance creates
    /// its own set.
    /// </summary>
    protected B_User ull = new B_User();
    protected B_Microb mll = new B_Microb();
    protected B_Mbtopic tll = new B_Mbtopic();
    protected B_MbTheme bmbtheme = new B_MbTheme();
    protected B_MbComment mbcomment = new B_MbComment();
    protected B_UserFriend buserfriend = new B_UserFriend();
    #endregion

    #region Load
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            // Recommended themes are bound before the login check, so they are loaded even for a
            // visitor who is about to be redirected.
            BindRecommonTheme();
            if (ull.CheckLogin() == false)
            {
                Response.Redirect("Default.aspx");
            }
            else
            {
                userInfo = ull.GetLogin();
                // A missing profile is either a null result or a row whose id is not positive. In
                // either case a default profile is created, with every counter zero and Start set
                // to 1.
                if (mll.GetSelectUserid(userInfo.UserID) == null || (mll.GetSelectUserid(userInfo.UserID).id <= 0))
                {
                    // This local shadows the microb field, so it only carries the insert. The
                    // field is filled afterwards by the fresh lookup, which then finds the row
                    // just inserted.
                    M_Microb microb = new M_Microb();
                    microb.UserId = userInfo.UserID;
                    microb.Keywords = "";
                    microb.MbAdd = "";
                    microb.MbContent = "";
                    microb.Mbtitle = userInfo.UserName + "正在使用" + SiteConfig.SiteInfo.SiteName + "微博";
                    microb.Record = "";
                    microb.Description = "";
                    microb.Attention = 0;
                    microb.BlogURL = "";
                    microb.Certification = 0;
                    microb.Comment = 0;
                    microb.Elect = 0;
                    microb.Fans = 0;
                    microb.MicroBoUrl = "";
                    microb.Reprinted = 0;
                    microb.Start = 1;
                    microb.AddTime = DateTime.Now;
                    mll.GetInsert(microb);
                }
                sear_input.Attributes.Add("onFocus=this.value", "");
                M_Uinfo ui = ull.GetUserBaseByuserid(userInfo.UserID);
                string honeyname = "";
                int id = userInfo.UserID;
                // Re-reads the profile after the possible insert above, so a first-time user still
                // gets a non-null record for the certification and counter lookups below.
                microb = mll.GetSelectUserid(id);
                // The display name is the nickname when one is set and the login name otherwise. A
                // certified profile (Certification == 1) also gets a red marker after the name.
                if (ui.HoneyName != null && ui.HoneyName != "")
                {
                    if (microb.Certification == 1)
                        lblName.Text = ui.HoneyName + "&nbsp;<font color='red' title='" + SiteConfig.SiteInfo.SiteName + "认证'>U</font>";
                    else
                        lblName.Text = ui.HoneyName;
                    honeyname = ui.HoneyName;
                }
                else
                {
                    if (microb.Certification == 1)
                        lblName.Text = userInfo.UserName + "&nbsp;<font color='red' title='" + SiteConfig.SiteInfo.SiteName + "认证'>U</font>";
                    else
                        lblName.Text = userInfo.UserName;
                    honeyname = userInfo.UserName;

                }
                // Greeting line: display name, the hour-based greeting from GetGreeting, then a
                // logout link that returns to /t/.
                logtxt.Text = honeyname + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";
                userface.ImageUrl = ui.UserFace;
                // Province and county are HTML-encoded before going into the Literal, because a
                // Literal writes its text without encoding.
                lblAddress.Text = HttpUtility.HtmlEncode(ui.Province) + "   " + HttpUtility.HtmlEncode(ui.County);
                Fans.Text = microb.Fans.ToString();
                Attention.Text = microb.Attention.ToString();
                Allnum.Text = mll.Select_Unum(userInfo.UserName).ToString();
                Literal1.Text = buserfriend.GetSelectFans(id, 1).ToString();

                #region 微博内容搜索
                txt_Content.Attributes.Add("onmousemove", "javascript:showinput();");
                txt_Content.Attributes.Add("oninit", "javascript:showinput();");
                txt_Content.Attributes.Add("onkeyup", "javascript:showinput();");
                txt_Content.Attributes.Add("onchange", "javascript:showinput();");
                txt_Content.Attributes.Add("onkeydown", "javascript:showinput();");
                txt_Content.Attributes.Add("onblur", "javascript:showinput();");
                #endregion

                #region 个人中心分享跳过来
                // A non-empty uid query value pre-fills the composer with "@UserName ", so the
                // post mentions that user. The trailing space matters because the mention pattern
                // in Button1_Click ends at a space.
                if (Request.QueryString["uid"] != null && Request.QueryString["uid"] != "")
                {
                    int uid = DataConverter.CLng(Request.QueryString["uid"]);
                    M_UserInfo userinfo_weibo = ull.GetUserByUserID(uid);
                    txt_Content.Text += "@" + userinfo_weibo.UserName + " ";
                }
                #endregion

                #region 程序功能区
                // Binds the main post list, whose page comes from the CurrPage query value.
                Bind(); // 微博列表数据绑定
                table = ull.HouseUser(7);
                if (table != null)
                {
                    foreach (DataRow item in table.Rows)
                    {
                        userInfo = new M_UserInfo();
                        userInfo.Remark = item["Remark"].ToString();
                    }
                    // Shows the first seven rows of the table returned for 7. PageSize matches
                    // that argument, and no page index is ever set, so only page one is bound.
                    PagedDataSource pd = new PagedDataSource();
                    pd.AllowPaging = true;
                    pd.PageSize = 7;
                    pd.DataSource = table.DefaultView;
                    this.Repeater2.DataSource = pd;
                    this.Repeater2.DataBind();
                    table.Dispose();
                }
                BindTheme(); // 微博话题
                BindPeo(); // 微博推荐达人相关
                GetLetters();//邀请函
                // The row count of this comment query is shown as a number, with "0" when the
                // query returns null. The same null-to-zero pattern is used for the Literal2 count
                // further down.
                DataTable dtot = mbcomment.GetSelectByUserAndType(ull.GetLogin().UserID, 0, 0);
                if (dtot != null)
                {
                    licom.Text = dtot.Rows.Count.ToString();
                    dtot.Dispose();
                }
                else
                {
                    licom.Text = "0";
                }
                DataTable dt = tll.Select_AttionMy(microb.UserId, 1);
                if (dt != null)
                {
                    Literal2.Text = dt.Rows.Count.ToString();
                    dt.Dispose();
                }
                else
                {
                    Literal2.Text = "0";
                }
                #endregion
            }
        }
        System.GC.Collect();
    }
    #endregion

    #region 列表数据绑定
    /// <summary>
    /// 列表数据绑定
    /// </summary>
    void Bind()
    {

        // CurrPage is a 1-based page number. If the value is missing or not numeric, it is treated
        // by the clamp below as page one.
        int currpage = DataConverter.CLng(Request.QueryString["CurrPage"]);
        PagedDataSource pd = new PagedDataSource();
        DataTable dt = tll.Select_ParentID(-1, "0,1", -1);
        if (dt != null)
        {
            pd.DataSource = dt.DefaultView;
            pd.AllowPaging = true;
            pd.PageSize = 15;
            // Ceiling division for the page count. For example, 40 rows at 15 per page gives 40 /
            // 15 = 2 with remainder 10, so zong becomes 3.
            int yushu = dt.Rows.Count % pd.PageSize;
            int zong = dt.Rows.Count / pd.PageSize;
            if (yushu > 0)
            {
                zong += 1;
            }
            // Clamps the 1-based request to a 0-based index. With zong = 3: CurrPage 0 gives index
            // 0, CurrPage 2 gives index 1, and CurrPage 3 or 9 both give index 2, the last page.
            if (currpage <= 0)
            {
                pd.CurrentPageIndex = 0;
            }
            else if (currpage >= zong)
            {
                pd.CurrentPageIndex = zong - 1;
            }
            else
            {
                pd.CurrentPageIndex = currpage - 1;
            }

            this.Repeater1.DataSource = pd;
            this.Repeater1.DataBind();

            #region 页码处理
            PageList.InnerHtml = "";
            //上一页
            if (pd.CurrentPageIndex > 0)
            {
                // CurrentPageIndex is 0-based, so used as a 1-based CurrPage it points at the
                // previous page. On index 2, for example, the link is CurrPage=2.
                PageList.InnerHtml += "<div class='pagelist' style='width:75px'><a href='Content.aspx?CurrPage=" + pd.CurrentPageIndex + "' >上一页</a></div>";
            }

            //当前页
            if (pd.CurrentPageIndex < 5 || pd.PageCount <= 10)
            {
                // When near the start, or when there are ten pages or fewer, this branch lists
                // pages 1 up to ten, capped at PageCount. The current page gets the pagelistCurr
                // style.
                for (int i = 1; i <= 10; i++)
                {
                    if (i <= pd.PageCount)
                    {
                        if (i == pd.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='Content.aspx?CurrPage=" + i + "' >" + i + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='Content.aspx?CurrPage=" + i + "' >" + i + "</a></div>";
                        }
                    }

                }
            }
            else
            {
                // Otherwise a link to page 1 and an ellipsis come first, followed by the window
                // described next.
                PageList.InnerHtml += "<div class='pagelist'><a href='Content.aspx?CurrPage=1' >1</a></div>";
                PageList.InnerHtml += "<div class='pagesh'>...</div>";

                // The window runs from three below the current index to six above it, capped at
                // PageCount. For example, index 7 (page 8) of 20 pages shows 1 ... 4 to 13.
                for (int i = pd.CurrentPageIndex - 3; i <= pd.CurrentPageIndex + 6; i++)
                {
                    if (i <= pd.PageCount)
                    {
                        if (i == pd.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='Content.aspx?CurrPage=" + i + "' >" + i + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='Content.aspx?CurrPage=" + i + "' >" + i + "</a></div>";
                        }
                    }
                }
            }
            //下一页
            if (pd.CurrentPageIndex != pd.PageCount - 1)
            {
                // A 0-based index plus 2 gives the next 1-based page number. The link is left out
                // on the last page.
                PageList.InnerHtml += "<div class='pagelist' style='width:75px'><a href='Content.aspx?CurrPage=" + (pd.CurrentPageIndex + 2) + "' >下一页</a></div>";
            }
            #endregion

            dt.Dispose();
        }
    }
    #endregion
    public void RaiseCallbackEvent(string eventArgument)
    {
        string[] values;
        values = eventArgument.Split(new string[] { "|gzjoin|" }, StringSplitOptions.None);
    }
    private string result;
    #region 获取回调结果
    /// <summary>
    /// 获取回调结果
    /// </summary>
    /// <returns></returns>
    public string GetCallbackResult()
    {
        return result;
    }
    #endregion
    #region bd推荐话题
    /// <summary>
    /// 绑定话题
    /// </summary>
    private void BindRecommonTheme()
    {
        // Selects themes by a hand-written WHERE clause with Recommon=0 and binds them all without
        // paging. Nothing is bound when the query returns no rows.
        DataTable dt = bmbtheme.Select_con(" WHERE Recommon=0 ", "");
        if (dt != null && dt.Rows.Count > 0)
        {
            PagedDataSource pd = new PagedDataSource();
            pd.DataSource = dt.DefaultView;
            this.repeateTheme.DataSource = pd;
            this.repeateTheme.DataBind();
            dt.Dispose();
        }
    }
    #endregion
    #region bd热门话题
    /// <summary>
    /// 绑定话题
    /// </summary>
    private void BindTheme()
    {
        // Binds the table returned by SelectOrderAtten(10, 0, -1) to repTheme. When it is null or
        // empty, the repeater keeps whatever it had before.
        DataTable dt = bmbtheme.SelectOrderAtten(10, 0, -1);
        if (dt != null && dt.Rows.Count > 0)
        {
            this.repTheme.DataSource = dt.DefaultView;
            this.repTheme.DataBind();
            dt.Dispose();
        }
    }
    #endregion
    #region 获取时间
    /// <summary>
    /// 获取时间
    /// </summary>
    /// <param name="times">时间值</param>
    /// <returns>时间</returns>
    protected string GetTime(string times)
    {
        // Returns a relative-time label for a stored date string. It builds an absolute TimeSpan
        // between that date and now, then hands it to GetDayDiff.
        DateTime MostDate = DataConverter.CDate(times);
        string dateDiff = null;
        TimeSpan ts1 = new TimeSpan(MostDate.Ticks);
        TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
        // Duration() makes the difference non-negative, so a date in the future is labelled the
        // same way as a past date the same distance away.
        TimeSpan ts = ts1.Subtract(ts2).Duration();
        dateDiff = GetDayDiff(ref MostDate, ref dateDiff, ref ts);
        return dateDiff;
    }
    #endregion
    #region 下拉时间差问候
    /// <summary>
    /// 下拉时间差问候
    /// </summary>
    /// <returns></returns>
    protected string GetGreeting()
    {
        // Hour bands: 13 to 19 is afternoon, 6 to 11 is morning and 12 is noon. Only 20 to 22
        // reach the evening greeting. Hours 0 to 5 and 23 fall through to the early-morning
        // greeting; hour 5, for example, fails the morning test because it needs an hour above 5.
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
        else if (DateTime.Now.Hour < 23)
        {
            if (DateTime.Now.Hour > 19)
            {
                return "晚上好";
            }
        }
        return "凌晨好";
    }
    #endregion
    #region 计算时间
    /// <summary>
    /// 计算时间
    /// </summary>
    /// <param name="MostDate"></param>
    /// <param name="dateDiff"></param>
    /// <param name="ts"></param>
    /// <returns></returns>
    protected string GetDayDiff(ref DateTime MostDate, ref string dateDiff, ref TimeSpan ts)
    {
        // Under one full day, a different calendar date still reads as yesterday with the time.
        // For example, 23:50 seen at 00:10 is only 20 minutes apart but shows "yesterday 23:50".
        if (ts.Days == 0)
        {
            if (DateTime.Now.Date != MostDate.Date)
            {
                dateDiff = " 昨天 " + MostDate.ToShortTimeString();
            }
            else if (ts.Hours > 0)
            {
                // Only the largest non-zero unit is shown. For example, 1 hour 40 minutes gives "1
                // 小时前", and differences of ten seconds or less give "刚刚".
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
            // These tests run in sequence and the last true one wins. Days = 4, for example,
            // passes the first four checks and ends as "四天前". Any span of seven days or more stays
            // "七天前".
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
    #endregion

    #region 发表微博推荐微博
    /// <summary>
    /// 发布微博 推荐微博
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Rechecks login at click time. Without one, the page only emits a script that navigates
        // to Default.aspx and stores nothing.
        if (ull.GetLogin() == null || ull.GetLogin().UserID <= 0)
        {
            //回到登录页
            this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>location.href='Default.aspx';</script>");
        }
        else
        {
            if (string.IsNullOrEmpty(txt_Content.Text.Trim()) == false)
            {
                B_IPScaner ip = new B_IPScaner();
                M_Mbtopic mbtopic = new M_Mbtopic();
                mbtopic.ChangeIP = ip.IPLocation();
                mbtopic.ChangeTime = DateTime.Now;
                mbtopic.ClassID = 0;
                mbtopic.Comment = 0;
                // The three attachment values are read from raw posted form fields named
                // txtimages, txtvidio and txtmusic, not from the server controls.
                string Fileimage = Request.Form["txtimages"].ToString();
                string Filevidio = Request.Form["txtvidio"].ToString();
                string FilemusiceW = Request.Form["txtmusic"].ToString();
                //视频插入
                string link = "";
                if (Filevidio != "")
                {
                    // The video URL is HTML-encoded and wrapped in [video] markers. ShowIco later
                    // turns that marker into an embedded player when the URL matches its pattern.
                    link = "[video]" + HttpUtility.HtmlEncode(Filevidio) + "[/video]";
                }
                // 音乐插入
                if (FilemusiceW != "")
                {
                    // Music text becomes a link only when IsLinkableUrl accepts it; otherwise it
                    // is stored as encoded plain text.
                    if (IsLinkableUrl(FilemusiceW))
                    {
                        FilemusiceW = "<a target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(FilemusiceW) + "\">" + HttpUtility.HtmlEncode(FilemusiceW) + "</a>";
                    }
                    else
                    {
                        FilemusiceW = HttpUtility.HtmlEncode(FilemusiceW);
                    }
                }
                string content = txt_Content.Text;
                if (content == "" && link != "")
                {
                    content = "分享视频";
                }
                // Only the typed text goes through CheckInjection. The video marker and the music
                // HTML built above are appended after it, separated by a line break.
                string value = BaseClass.CheckInjection(content) + link + "<br />" + FilemusiceW;
                string mention = "";
                string mentionLink = "";
                try
                {
                    // Lazy match from "@" up to the first following space. For "hi @amy ok", the
                    // match is "@amy ", which is trimmed to "@amy" and looked up as "amy".
                    string reg = @"\@.*? ";
                    System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(reg);
                    System.Text.RegularExpressions.Match mm = re.Match(value);
                    while (mm.Success)
                    {
                        mention = mm.Value.Trim();
                        mm = mm.NextMatch();
                        string mentionName = mention.Substring(1, mention.Length - 1);
                        // The mention name is looked up with GetUserByName, and the resulting
                        // UserID goes into a link to that user's page.
                        int uid = ull.GetUserByName(mentionName).UserID;
                        mentionLink = "<a href=/t/UserInfo/info_MyWeibo.aspx?uid=" + uid + ">" + mention + "</a> ";
                    }
                }
                catch (ArgumentException)
                {
                    // Syntax error in the regular expression
                }
                // When no mention matched, the content is stored as built. Otherwise the last
                // matched mention text is replaced everywhere with the last link built.
                if (mentionLink == "")
                {
                    mbtopic.Content = value;
                }
                else
                {
                    mbtopic.Content = value.Replace(mention, mentionLink);
                }


                mbtopic.CreateIP = ip.IPLocation();
                mbtopic.CreateTime = DateTime.Now;
                mbtopic.Inputer = ull.GetLogin().UserName;
                mbtopic.MbID = ull.GetLogin().UserID;
                mbtopic.ParentID = 0;
                if (string.IsNullOrEmpty(Fileimage) == false && Fileimage.Trim() != ",")
                {
                    // Image markup is split on '<', and each piece is reduced to its src value and
                    // appended with a trailing comma. For example, "<IMG src=\"/a.jpg\" />" adds
                    // "," for the empty first piece, then "/a.jpg,".
                    string[] split = Fileimage.Split('<');
                    if (split != null && split.Length > 0)
                    {
                        for (int i = 0; i < split.Length; i++)
                        {
                            string urlimg = System.Text.RegularExpressions.Regex.Replace(split[i], "IMG src=\"(.*?)\" (.*)", "$1");
                            mbtopic.ImgUrl = mbtopic.ImgUrl + urlimg + ",";
                        }
                    }
                }


                // Splitting on '#' puts the text between each pair of '#' at the odd indices. For
                // example, "go #music# now" splits into "go ", "music", " now", and only index 1,
                // "music", is treated as a theme.
                string[] spThemeCon = mbtopic.Content.Split('#');
                if (spThemeCon != null && spThemeCon.Length > 0)
                {
                    for (int i = 0; i < spThemeCon.Length; i++)
                    {
                        if (i % 2 == 1)
                        {
                            if (string.IsNullOrEmpty(spThemeCon[i].Trim()) == false)
                            {
                                // A tag containing '@' is skipped, so mention text is never made
                                // into a theme.
                                if (spThemeCon[i].IndexOf("@") <= -1)
                                {
                                    // Single quotes are doubled because the theme text goes into a
                                    // literal SQL WHERE clause.
                                    DataTable dtTheme = bmbtheme.Select_con(" where ThemeCon='" + spThemeCon[i].Trim().Replace("'", "''") + "'", "");
                                    if (dtTheme != null && dtTheme.Rows.Count > 0)
                                    {
                                        // For an existing theme, the post joins it and its
                                        // TopicNum is set to the stored count plus one. When
                                        // several tags are present, the last tag handled decides
                                        // ParentID.
                                        mbtopic.ParentID = DataConverter.CLng(dtTheme.Rows[0]["id"]);
                                        bmbtheme.GetUpdateNum(mbtopic.ParentID, DataConverter.CLng(dtTheme.Rows[0]["TopicNum"]) + 1);
                                        dtTheme.Dispose();
                                    }
                                    else
                                    {
                                        // An unknown tag creates a new theme with TopicNum 1, Hot
                                        // 1 and Recommon 1. The new id becomes the post's
                                        // ParentID.
                                        M_MbTheme mbth = new M_MbTheme();
                                        mbth.ThemeCon = BaseClass.CheckInjection(spThemeCon[i].Trim());
                                        mbth.Attention = 0;
                                        mbth.ClassId = 0;
                                        mbth.Creater = ull.GetLogin().UserID;
                                        mbth.CreateTime = DateTime.Now;
                                        mbth.Hot = 1;
                                        mbth.IsUse = 0;
                                        mbth.Recommon = 1;
                                        mbth.TopicNum = 1;
                                        int id = bmbtheme.GetInsert(mbth);
                                        mbtopic.ParentID = id;
                                    }
                                }
                            }
                        }

                    }
                }
                mbtopic.Recommend = 0;
                mbtopic.Sendto = 0;
                mbtopic.Title = "";
                mbtopic.TopicClass = 1;
                mbtopic.Elect = 0;
                mbtopic.SendType = 0;
                mbtopic.Start = 1;
                mbtopic.TopicType = 0;
                mbtopic.ForwardTID = 0;
                mbtopic.ForId = 0;
                // After the insert, the composer is cleared and UpadateMicrob is called for the
                // current user with the current time.
                tll.GetInsert(mbtopic);
                txt_Content.Text = "";
                ull.UpadateMicrob(ull.GetLogin().UserID, DateTime.Now);
                // Redirects after the post so that a browser refresh does not submit it again. A
                // uid query value is carried over.
                if (Request.QueryString["uid"] != null)
                {
                    Response.Redirect("Content.aspx?uid=" + (Request.QueryString["uid"]) + "");
                }
                else
                {
                    Response.Redirect("Content.aspx");
                }
            }
            else
            {
                txt_Content.Text = "";
                this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('请输入发表内容！');</script>");
            }
        }
    }
    /// <summary>
    /// Text with no colon counts as relative and is linkable. So does text where a '/', '?' or '#'
    /// comes before the first colon, because that colon is not a scheme separator. Otherwise the
    /// part before the colon must be http, https or ftp, case-insensitively; "javascript:x", for
    /// example, is rejected.
    /// </summary>
    private static bool IsLinkableUrl(string url)
    {
        int colon = url.IndexOf(':');
        if (colon < 0) return true;
        int sep = url.IndexOfAny(new char[] { '/', '?', '#' });
        if (sep >= 0 && sep < colon) return true;
        string scheme = url.Substring(0, colon).Trim().ToLowerInvariant();
        return scheme == "http" || scheme == "https" || scheme == "ftp";
    }
    #endregion
    #region 微博邀请函
    private void GetLetters()
    {
        // The invitation count is the number of rows SelectLitter returns for the login name with
        // 0, or "0" when it returns null.
        DataTable dt = tll.SelectLitter(ull.GetLogin().UserName, 0);
        if (dt != null)
        {
            liLetter.Text = dt.Rows.Count.ToString();
            dt.Dispose();
        }
        else
        {
            liLetter.Text = "0";
        }
    }
    #endregion
    #region 获取微博用户头像
    protected string GetUserFace(string username)
    {
        // Resolves a user name to an id and then to the profile face path, dropping every '~' from
        // that path.
        int userid = ull.GetUserIDByUserName(username).UserID;
        return ull.GetUserBaseByuserid(userid).UserFace.Replace("~", "");
    }
    #endregion
    #region 微博内容搜索
    /// <summary>
    /// 微博内容搜索
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // The search box text is URL-encoded into the key parameter, and the browser is sent to
        // Search.aspx by an emitted script.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }
    #endregion
    #region 绑定单一图片
    //绑定单一图片
    public string GetImg(string url, string id)
    {
        if (!string.IsNullOrEmpty(url))
        {
            // An empty or null url gives an empty string. Otherwise the image is wrapped in a link
            // to ThemeVBlog.aspx carrying the id.
            return "<a href='ThemeVBlog.aspx?id=" + id + "'><img src='" + url + "'></a>";
        }
        return "";
    }
    #endregion
    #region GetNewContent
    /// <summary>
    /// 获得该话题最新的内容
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetNewTheme(string id)
    {
        // Returns the Content of the first row Select_ParentID gives for this parent id with
        // arguments "0,1" and 1, or an empty string when there is none.
        DataTable threadtable = tll.Select_ParentID(DataConverter.CLng(id), "0,1", 1);
        if (threadtable != null && threadtable.Rows.Count > 0)
        {
            string value = threadtable.Rows[0]["Content"].ToString();
            threadtable.Dispose();
            return value;
        }
        return "";
    }
    #endregion
    #region 返回表情

    protected string ShowIco(string id)
    {
        string ContentText = tll.GetContents(id); //获取该微博内容
        // Entries are separated by '|', and each entry is "[token],file". The token is matched in
        // post text and replaced with an img tag for that file.
        string imgs = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif";
        string[] listEmo = imgs.Split('|');
        string ico, imgsrc;
        foreach (string entry in listEmo)
        {
            string[] pair = entry.Split(',');
            //需要处理的表情
            ico = pair[0].Replace("[", "\\[").Replace("]", "\\]");
            //替换成图片
            imgsrc = pair[1];
            //处理字符串             
            ContentText = Replace(ContentText, ico, "<img src=\"/App_Themes/Microblog/images/" + imgsrc + "\"/>");
            System.Text.RegularExpressions.Match m1 = null;
            try
            {
                //视频插入
                System.Text.RegularExpressions.Regex re1 = new System.Text.RegularExpressions.Regex(@"\[video\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\[/video\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // This runs once per emoticon entry. Each pass converts at most the first
                // remaining video marker, and a converted marker no longer matches on later
                // passes.
                m1 = re1.Match(ContentText);
                if (m1.Success)
                {
                    string urlappid = m1.Value.Replace("[video]", "").Replace("[/video]", "");
                    string resultval = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=" + urlappid + " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file=" + urlappid + "\"></EMBED>";
                    ContentText = ContentText.Replace(m1.Value, resultval);
                }
            }
            catch (ArgumentException)
            {
                // Syntax error in the regular expression
            }
        }
        return ContentText;
    }
    #endregion
    #region 实现正则表达式替换
    /// <summary>
    /// 实现正则表达式替换
    /// </summary>
    /// <param name="content">原字符串</param>
    /// <param name="fromtxt">匹配字符串</param>
    /// <param name="totxt">替换字符串</param>
    /// <returns></returns>
    protected string Replace(string content, string fromtxt, string totxt)
    {
        string result = null;
        try
        {
            // fromtxt is compiled as a pattern and every match is replaced with totxt. A pattern
            // that fails to compile makes the method return null.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(fromtxt);
            result = re.Replace(content, totxt);
        }
        catch (ArgumentException)
        {
            // Syntax error in the regular expression
        }
        return result;
    }
    #endregion
    #region 返回底部操作链接，包含操作连接转发，评论，删除
    /// <summary>
    /// 返回微博底部操作链接，包含操作连接转发，评论，删除
    /// 转发，评论 不能直接链接调到相应操作页去，这样会更加用户体验，这里使用JS先提交操作再处理
    /// </summary>
    ///<param name="Inputer">发现微博用户</param>
    ///<param name="id">微博ID</param>
    /// <returns></returns>
    public string GetLink(string Inputer, string id)
    {
        // The Inputer argument is read as a user id to get the name shown in "对…说：". A missing
        // user leaves that name empty.
        M_UserInfo userinfo = ull.GetUserByUserID(DataConverter.CLng(Inputer));
        string buserName = userinfo != null ? userinfo.UserName : "";
        if (mll.CheckLogin() == true)
        {
            M_Mbtopic mbtopic = tll.GetSelect(DataConverter.CLng(id));
            int cnum = mbtopic.Comment;
            string fcontent = "";
            string content = "";
            if (mbtopic != null && mbtopic.id > 0)
            {
                // A forwarded post previews the post it forwarded and carries " ||
                // @author：content" as the text to quote. An original post previews itself and
                // quotes nothing.
                if (mbtopic.ForId > 0)
                {
                    M_Mbtopic forMbtopic = tll.GetSelect(mbtopic.ForId);
                    if (forMbtopic != null && forMbtopic.id > 0)
                    {
                        // The preview keeps at most 50 characters after line breaks are stripped,
                        // followed by "......". The length test is made on the unstripped content.
                        fcontent = "<font color=gray>转发 <strong>" + forMbtopic.Inputer + "：</strong>" + (forMbtopic.Content.Length > 50 ? replacebr(forMbtopic.Content).Substring(0, 50) + "......" : replacebr(forMbtopic.Content)) + "</font>";
                    }
                    content = " || @" + mbtopic.Inputer + "：" + mbtopic.Content;
                }
                else
                {
                    fcontent = "<font color=gray>转发 <strong>" + mbtopic.Inputer + "：</strong>" + (mbtopic.Content.Length > 50 ? replacebr(mbtopic.Content).Substring(0, 50) + "......" : replacebr(mbtopic.Content)) + "</font>";
                }
            }
            StringBuilder strHTML = new StringBuilder();
            string scode = "";
            // The delete link is emitted only when IsUserMircobo for this Inputer returns
            // something other than "1".
            if (tll.IsUserMircobo(Inputer) != "1")
            {
                scode = "<a href='javascript:void(0)' onclick=\"if(confirm('你确定要删除吗？')){g_del('" + id + "');}\">删除</a>";
            }
            string noinputcontent = replacebr(fcontent);
            // The two string arguments are passed through BaseClass.JsArg before being placed
            // inside addCon('...') calls in the onclick attributes. The fourth addCon argument is
            // "1" for forward and "3" for comment. The count after the forward link is the post's
            // Sendto, and the one after the comment link is the Comment count read earlier.
            strHTML.AppendFormat("{0}<a href='javascript:void(0)' onclick=\"addCon('{1}','{2}','{3}','1')\" style=\"color: #39F\"> 转发</a>(<a href='ShowMicrob.aspx?id={4}'>{5}</a>)<font color=\"#CCCCCC\">|</font><a href='javascript:void(0)' onclick=\"addCon('对{6}说：','{7}','','3')\"> 评论</a><a href='Comment.aspx?id={8}' >({9})</a>", scode, BaseClass.JsArg(noinputcontent), id, BaseClass.JsArg(content), mbtopic.id, mbtopic.Sendto, buserName, id, DataConverter.CLng(id), cnum);
            return strHTML.ToString();
        }
        return "";
    }

    private static string replacebr(string content)
    {
        // Removes form-feed, newline, carriage-return, tab and vertical-tab characters, so the
        // text fits on one line in a JavaScript string.
        string HTML = System.Text.RegularExpressions.Regex.Replace(content, @"[\f\n\r\t\v]", "");
        // 去除HTML换行制表符
        HTML = HTML.Replace('\r', '\0');
        HTML = HTML.Replace('\n', '\0');
        return HTML;
    }
    #endregion
    #region Iframe中微博赞处理
    /// <summary>
    /// Iframe中微博赞处理
    /// </summary>
    /// <param name="id">当前微博ID</param>
    /// <returns>返回一个可直接展示的字符串</returns>
    public string GetBroads(string id)
    {
        // Returns the text GetNewBroads produces for this post id unchanged.
        return tll.GetNewBroads(id);
    }

    #endregion
    #region 获得最近微博信息最后一条
    /// <summary>
    /// 获得最近微博信息最后一条
    /// </summary>
    /// <param name="userid">用户ID</param>
    /// <returns></returns>
    public string GetLastMob(string userid)
    {
        M_Mbtopic mobtopic = tll.GetSelect_userid(DataConverter.CLng(userid));
        string content = "";
        if (mobtopic != null && mobtopic.id > 0)
        {
            // EMBED blocks are stripped from the user's post before truncating. The text is then
            // cut to seven characters plus "..."; for example, a ten-character text shows its
            // first seven characters.
            content = System.Text.RegularExpressions.Regex.Replace(mobtopic.Content, @"<EMBED(.*?)</EMBED>", "");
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
    #endregion
    #region 截处理用户简介
    public string GetRemark(string remark)
    {
        // Remarks longer than seven characters are cut to seven with "..." appended.
        if (remark.Length > 7) return remark.Substring(0, 7) + "...";
        return remark;
    }
    #endregion
    #region 绑定博主推荐
    /// <summary>
    /// 绑定博主推荐
    /// </summary>
    public void BindPeo()
    {
        // Binds the table returned by GetSelectByFans(10) to Repeater3, and skips binding when it
        // is null or empty.
        DataTable dt = mll.GetSelectByFans(10);
        if (dt != null && dt.Rows.Count > 0)
        {
            this.Repeater3.DataSource = dt.DefaultView;
            this.Repeater3.DataBind();
            dt.Dispose();
        }
    }
    #endregion
    #region 微博推荐关注
    /// <summary>
    /// 微博推荐关注
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetAttion(string userid)
    {
        if (ull.CheckLogin())
        {
            M_UserInfo userinfo = ull.GetLogin();
            // An existing friend row for the current user and this user id means the user is
            // already followed. That shows an unfollow link calling Attionss with 1; otherwise a
            // follow link calls it with 0. Both pass 2 and the current user id.
            M_UserFriendTable ft = buserfriend.GetUserFriendByUserIDAndFriendID(userinfo.UserID, DataConverter.CLng(userid));
            if (ft != null && ft.ID > 0)
            {
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + userinfo.UserID + ")'>取消关注</a>";
            }
            else
            {
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + userinfo.UserID + ")'>关注TA</a>";
            }
        }
        return "";
    }
    #endregion
}
