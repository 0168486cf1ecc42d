/*
 * Renders a city-based microblog page for the logged-in user and accepts new posts from it.
 * Page_Load sends anonymous visitors to Default.aspx and creates a microblog profile on a user's
 * first visit. It then picks a city: the user's County, a fixed fallback, or the CityName query
 * value. That city is passed to Bind for the paged topic list and to BindCityHot for the hot-city
 * list. The other helpers return HTML fragments for display: relative times, avatars, emoticon and
 * video expansion, forward, comment and delete links, and follow links. Button1_Click builds a
 * post from the text box and hidden media fields, links it to a #topic#, stores it and redirects.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;
using System.Text.RegularExpressions;
using EvreTix.Components;
public class Weibo_TongCheng : CompressViewState,System.Web.UI.ICallbackEventHandler
{
    protected HtmlGenericControl txtContent;
    protected TextBox TextBox2;
    protected Button Button3;
    protected TextBox TextBox1;
    protected Button Button4;
    protected Button Button5;
    protected Repeater repHotCity;
    protected ImageButton ibSearch;
    protected TextBox sear_input;
    protected Repeater Repeater2;
    protected Repeater Repeater3;
    protected Literal liSite;
    protected Literal logtxt;
    protected TextBox txt_Content;
    protected HiddenField txtimages;
    protected HiddenField txtmusic;
    protected HiddenField txtvidio;
    protected Button Button1;
    protected Literal City;
    protected Repeater Repeater1;
    protected HtmlGenericControl PageList;
    protected HtmlForm form1;

    /// <summary>
    /// Page_Load replaces this placeholder with ull.GetLogin(), so it holds the current user only
    /// after the first, non-postback load.
    /// </summary>
    protected M_UserInfo userInfo = new M_UserInfo();
    protected B_User ull = new B_User();
    protected B_Mbtopic tll = new B_Mbtopic();
    protected B_MbTheme bmbtheme = new B_MbTheme();
    protected B_Microb mll = new B_Microb();
    protected B_UserFriend buserfriend = new B_UserFriend();
    
    #region Call Back
    string result;   //call back event handler return result.
    public void RaiseCallbackEvent(string eventArgument)
    {
        string[] str = eventArgument.Split(new string[] { "|gzjoin|" }, StringSplitOptions.None);
    }
    public string GetCallbackResult()
    {
        return result;
    }
    #endregion
   
    protected void Page_Load(object sender, EventArgs e)
    {
        // All setup runs only on the first GET; postbacks keep the bound repeaters through view
        // state.
        if (!IsPostBack)
        {
            //当前城市
            liSite.Text = "<a href='"+SiteConfig.SiteInfo.SiteUrl+"'>"+SiteConfig.SiteInfo.SiteName+"首页</a>";
            // Redirect comes before any database work, so every call below can assume a logged-in
            // user.
            if (ull.CheckLogin() == false)
            {
                Response.Redirect("Default.aspx");
                return;
            }
            BindPeo();
            userInfo = ull.GetLogin();//取出当前登录信息。
            // A missing profile or one whose id is below 1 counts as absent. A blank profile with
            // zero counters and Start = 1 is then inserted so later microblog lookups for this
            // user find a row.
            if (mll.GetSelectUserid(userInfo.UserID) == null || mll.GetSelectUserid(userInfo.UserID).id < 1)
            {
                M_Microb profile = new M_Microb();
                profile.UserId = userInfo.UserID;
                profile.Keywords = "";
                profile.MbAdd = "";
                profile.MbContent = "";
                profile.Mbtitle = userInfo.UserName + "正在使用" + SiteConfig.SiteInfo.SiteName + "微博";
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
            M_Uinfo userBase = ull.GetUserBaseByuserid(userInfo.UserID);
            string str_Show=string.Empty;
            // A non-blank HoneyName takes priority as the display name; otherwise the login name
            // is shown.
            if (!string.IsNullOrEmpty(userBase.HoneyName.Trim()))//如果存在真实姓名
            {
                str_Show = userBase.HoneyName;                
            }
            else
            {
                str_Show = userInfo.UserName;
            }
            logtxt.Text = str_Show+","+GetGreeting()+" [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";  //显示登录信息
                sear_input.Attributes.Add("onFocus=this.value", "");
            txt_Content.Attributes.Add("onmousemove", "javascript:showinput();");
            txt_Content.Attributes.Add("oninit", "javascript:showinput();");
            txt_Content.Attributes.Add("onkeyup", "javascript:showinput();");
            txt_Content.Attributes.Add("onkeydown", "javascript:showinput();");
            txt_Content.Attributes.Add("onblur", "javascript:showinput();");
            // Precedence, lowest to highest: the fixed fallback when County is an empty string,
            // then the user's County, then the CityName query value.
            string DefaultCity = userBase.County;//设置默认城市
            if (DefaultCity == "")//如果未设置，则默认这[南昌]
                DefaultCity = "南昌";
            if (Request.QueryString["CityName"]!= null)//有GET参传递，则获取
                DefaultCity = Request.QueryString["CityName"].ToString();

            Bind(DefaultCity);
            BindCityHot(DefaultCity);
            // A fresh PagedDataSource starts at page index 0, so with PageSize 7 only the first
            // seven rows returned are shown.
            DataTable dt = ull.HouseUser(7);//推荐的地方网友
            if (dt != null)
            {
                PagedDataSource pp = new PagedDataSource();
                pp.AllowPaging = true;
                pp.PageSize = 7;
                pp.DataSource = dt.DefaultView;
                Repeater2.DataSource = pp;
                Repeater2.DataBind();
                dt.Dispose();
            }
        };
    }
    //绑定热门城市
    private void BindCityHot(string DefaultCity)
    {
        // Binds only when the lookup returns a table; on null the hot-city repeater stays unbound.
        DataTable dt = bmbtheme.SelectCity(DefaultCity, 8);
        if (dt != null)
        {
            repHotCity.DataSource = dt.DefaultView;
            repHotCity.DataBind();
            dt.Dispose();
        }
    }
    //绑定
    private void Bind(string DefaultCity)
    {
        // CurrPage is the 1-based page number taken from the query string; a missing or
        // non-numeric value is treated as no page, which lands on the first page below.
        int CurrPage = DataConverter.CLng(Request.QueryString["CurrPage"]);
        PagedDataSource pp = new PagedDataSource();
        // The city is HTML-encoded for the label and URL-encoded separately for the paging links
        // built below.
        City.Text = HttpUtility.HtmlEncode(DefaultCity);
        string cityQuery = HttpUtility.UrlEncode(DefaultCity);
        DataTable dt_topic = tll.SelectCity(DefaultCity,-1);
        if (dt_topic != null)
        {
            pp.DataSource = dt_topic.DefaultView;
            pp.AllowPaging = true;
            pp.PageSize = 20;//每页是20条内容
            // Ceiling division: 45 rows with 20 per page gives 2 full pages plus a remainder of 5,
            // so pageCount is 3.
            int countMod = dt_topic.Rows.Count % pp.PageSize;//取出当前记录条数的模数
            int pageCount = dt_topic.Rows.Count / pp.PageSize;
            if (countMod > 0)
            {
                pageCount += 1;
            }
            // Clamps the requested page into range. CurrPage 0 or below gives index 0, a value at
            // or above pageCount gives the last page, and otherwise the index is CurrPage - 1. For
            // example, CurrPage 2 gives index 1.
            if (CurrPage <= 0)
            {
                pp.CurrentPageIndex = 0;
            }
            else if (CurrPage >= pageCount)
            {
                pp.CurrentPageIndex = pageCount - 1;
            }
            else
            {
                pp.CurrentPageIndex = CurrPage - 1;
            }
            Repeater1.DataSource = pp;//数据源
            Repeater1.DataBind();//绑定数据
            PageList.InnerHtml = "";
            //上一页
            if (pp.CurrentPageIndex > 0)
            {
                // The index is zero-based while links carry 1-based numbers, so the current index
                // equals the previous page's number. On index 3 (page 4) the link points to
                // CurrPage=3.
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:75px'><a href='TongCheng.aspx?CurrPage=" + (pp.CurrentPageIndex) + "&CityName=" + cityQuery + "' >上一页</a></div>";
            }
            //当前页小于6或总页数不超过10
            if (pp.CurrentPageIndex < 5 || pp.PageCount <= 10)
            {
                // Near the start, or when there are at most 10 pages, links run from page 1 to the
                // smaller of 10 and PageCount, and the current page gets the pagelistCurr class.
                for (int i = 1; i <= 10; i++)
                {
                    if (i <= pp.PageCount)
                    {
                        if (i == pp.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelistCurr'><a href='TongCheng.aspx?CurrPage=" + i + "&CityName=" + cityQuery + "' >" + i + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='TongCheng.aspx?CurrPage=" + i + "&CityName=" + cityQuery + "' >" + i + "</a></div>";
                        }
                    }
                }
            }
            else
            {
                // Deeper pages always show page 1 and an ellipsis first.
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='TongCheng.aspx?CurrPage=1&CityName=" + cityQuery + "' >1</a></div>";
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagesh'>...</div>";
                // The window runs from three below to six above the current index and stops at
                // PageCount. With index 9 (page 10) and 20 pages it shows 6 to 16. Because index
                // is at least 5 here, the window never starts below page 2.
                for (int i = pp.CurrentPageIndex - 3; i <= pp.CurrentPageIndex + 6; i++)
                {
                    if (i <= pp.PageCount)
                    {
                        if (i == pp.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelistCurr'><a href='TongCheng.aspx?CurrPage=" + i + "&CityName=" + cityQuery + "' >" + i + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='TongCheng.aspx?CurrPage=" + i + "&CityName=" + cityQuery + "' >" + i + "</a></div>";
                        }
                    }
                }
            }

            // The next link is omitted only on the last page and points to index + 2, the 1-based
            // number of the following page.
            if (pp.CurrentPageIndex != (pp.PageCount - 1))
            {
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:75px'><a href='TongCheng.aspx?CurrPage=" + (pp.CurrentPageIndex + 2) + "&CityName=" + cityQuery + "' >下一页</a></div>";
            }
            dt_topic.Dispose();
        }
    }

    //自定义当前几点的提示
    protected string GetGreeting()
    {
        // Maps the server's current hour: 13-19 afternoon, 6-11 morning, 12 noon, 20-22 evening,
        // and 0-5 plus 23 fall to the last branch.
        if (DateTime.Now.Hour > 12 && DateTime.Now.Hour<=19)
        {
            return "下午好"; 
            
        }
        else if (DateTime.Now.Hour <12 && DateTime.Now.Hour>5)
        {
            return  "上午好";
        }
        else if (DateTime.Now.Hour == 12)
        {
            return "中午好";
        }
        else if (DateTime.Now.Hour < 23 && DateTime.Now.Hour > 19)
        {
            return "晚上好";
        }else
        {
            return  "凌晨好";
        }
    }
    protected string GetTime(string times)
    {    
                                                       
            DateTime MostDate=DataConverter.CDate(times);
            string dateDiff = null;
            TimeSpan ts1 = new TimeSpan(MostDate.Ticks);
            TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
            // Duration makes the gap non-negative, so timestamps before and after now are measured
            // the same way.
            TimeSpan ts = ts1.Subtract(ts2).Duration();
            // dateDiff is passed in null and fully set by GetDayDiff; only the returned string is
            // used.
            dateDiff=GetDayDiff(ref MostDate, ref dateDiff, ref ts);
            return dateDiff;
    }

   //判断出天数解决文件放心方法
    protected string GetDayDiff(ref DateTime MostDate,ref string dateDiff,ref TimeSpan ts)
    {
        // Days == 0 means the gap is under 24 hours. Within that, a different calendar date wins
        // over hour and minute counts. For example, 23:50 seen at 00:20 shows the yesterday label,
        // not 30 minutes.
        if (ts.Days == 0)
        {
            if (DateTime.Now.Date != MostDate.Date)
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
                // Ten seconds or less falls through to the "just now" text; 11 seconds shows a
                // seconds count.
                dateDiff = ts.Seconds + " 秒钟前";
            }
            else
            {
                dateDiff = " 刚刚";
            }
        }
        else
        {
            // The ifs do not chain with else, so the highest threshold reached wins. A gap of 3
            // days and 2 hours ends on the three-days text, and 7 days or more always ends on the
            // seven-days text.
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
    #region 取出头像
    protected string GetUserFace(string username)
    {
        // Resolves username to user ID to base profile, and strips "~" so an app-relative path
        // such as ~/face.gif becomes /face.gif.
        return ull.GetUserBaseByuserid(ull.GetUserIDByUserName(username).UserID).UserFace.Replace("~", "");
    }
    #endregion
    //站内搜索
    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Navigates with client script rather than Response.Redirect; the search text is
        // URL-encoded into the key parameter.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }
    //发表
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Login is checked again on postback because the session can have ended since the page was
        // first rendered.
        if (ull.GetLogin() == null|| ull.GetLogin().UserID<=0)
        {
            this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('请先登录！');</script>");
            return;
        }
        if (!string.IsNullOrEmpty(txt_Content.Text.Trim()))
        {
            B_IPScaner scanbll = new B_IPScaner();
            M_Mbtopic chuanins = new M_Mbtopic();
            chuanins.ChangeIP = scanbll.IPLocation();//改变时间的IP地址  转发用到将原微博的发表IP记录
            chuanins.ChangeTime = DateTime.Now; //改变时间 转发的时间
            chuanins.ClassID = 0;//发表的微博类 可以设只有粉丝才可以浏览
            chuanins.Comment = 0;//评论数目

            // The three hidden fields are read by their form names; their values are filled on the
            // client before submit.
            string save_images = Request.Form["txtimages"].ToString();//微博图片地址
            string Url_video = Request.Form["txtvidio"].ToString();//视屏地址
            string Url_music = Request.Form["txtmusic"].ToString();//音乐单地址
            string videostyle = "";
            if (Url_video != "")//如果视屏不等于空则发表视屏样式
            {
                // The [video] marker is stored in the content and later turned into an embed by
                // ShowIco when the post is displayed.
                videostyle = "[video]"+HttpUtility.HtmlEncode(Url_video)+"[/video]";
            }
            // The music URL is attribute-encoded for href and HTML-encoded for the link text; the
            // link replaces Url_music only when a URL was given, otherwise an empty string is
            // appended.
            string musicLink = "<a target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(Url_music) + "\">" + HttpUtility.HtmlEncode(Url_music) + "</a>";
            if (Url_music != "")
            {
                Url_music = musicLink;
            }
            string txt = txt_Content.Text;//内容
            if (txt == "" && videostyle != "")
                txt = "分享视频";
            // Stored content is the checked text, then any video marker, then a line break and the
            // optional music link, in that order.
            string microboContent = BaseClass.CheckInjection(txt)+ videostyle+"<br />"+ Url_music;//发表的微博内容
            chuanins.Content = microboContent;
            chuanins.CreateIP = scanbll.IPLocation();//发表微博的IP
            chuanins.CreateTime = DateTime.Now;//发表时间
            chuanins.Inputer = ull.GetLogin().UserName;//发表用户名
            chuanins.MbID = ull.GetLogin().UserID;//发表对象ID
            chuanins.ParentID = 0;//关联ID
            //图片
            if (!string.IsNullOrEmpty(save_images) && save_images.Trim() != ",")//微博图片搜索
            {
                // The image field holds IMG tags. Splitting on '<' isolates each tag, and the
                // regex keeps only the src value. For example, <IMG src="/a.jpg" alt=""> yields
                // pieces "" and /a.jpg, so ImgUrl becomes ",/a.jpg,". Pieces that do not match are
                // appended unchanged, and the match is case-sensitive on "IMG".
                string[] arri = save_images.Split('<');
                if (arri != null && arri.Length > 0)
                {
                    for (int i = 0; i < arri.Length; i++)
                    {
                        string a = Regex.Replace(arri[i], @"IMG src=""(.*?)"" (.*)", "$1");
                        chuanins.ImgUrl += a + ",";

                    }
                }
            }
            // Splitting on '#' puts text between a pair of '#' at odd indexes. For example, "hi
            // #news# there" gives ["hi ", "news", " there"], and index 1 is the topic. The split
            // runs over the assembled content, including the appended media markup. Pieces
            // containing '@' are skipped.
            string[] arr = microboContent.Split('#');//用来分离话题
            //添加话题
            if (arr != null && arr.Length > 0)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    //用户发表的时是一对标签如#是什么#
                    //当查到大于1的偶数时候的标签即是话题
                    if (i % 2 == 1 && !string.IsNullOrEmpty(arr[i].Trim()) && arr[i].IndexOf("@") <= -1)
                    {
                        // Apostrophes in the topic are doubled so the text stays inside the quoted
                        // ThemeCon literal of the where clause.
                        DataTable dt_ = bmbtheme.Select_con(" where ThemeCon='" + arr[i].Trim().Replace("'", "''") + "'", "");
                        if (dt_ != null && dt_.Rows.Count > 0)//如果存在则将此话题对应ID取出
                        {
                            // With several topics in one post, each match overwrites ParentID, so
                            // the last topic found is the one linked.
                            chuanins.ParentID = DataConverter.CLng(dt_.Rows[0]["id"]);
                            dt_.Dispose();
                        }
                        else//否则添加一个新的话的题存将话题对应的ID
                        {
                            M_MbTheme minfo = new M_MbTheme();
                            minfo.ThemeCon =EvreTix.Common.BaseClass.CheckInjection(arr[i].Trim());
                            minfo.Attention = 0;
                            minfo.ClassId = 0;
                            minfo.Creater = ull.GetLogin().UserID;
                            minfo.CreateTime = DateTime.Now;
                            minfo.Hot = 0;
                            minfo.IsUse = 0;
                            minfo.Recommon = 0;
                            minfo.TopicNum = 1;
                            // A topic that has not been seen is created with TopicNum 1, and the
                            // new row's ID returned by GetInsert becomes the post's ParentID.
                            int returnID = bmbtheme.GetInsert(minfo);
                            chuanins.ParentID = returnID;
                        }
                    }
                }
            }
            chuanins.Recommend = 0; //转发
            chuanins.Sendto = 0;//转发数目
            chuanins.Title = "";//标题
            chuanins.TopicClass = 1;//是否是微指数 转发时为-1
            chuanins.Elect = 0;
            chuanins.SendType = 0;
            chuanins.Start = 1;
            chuanins.TopicType = 0;
            chuanins.ForwardTID = 0;//原微博ID
            chuanins.ForId = 0;//原创微博
            // The post is written only after ParentID has been settled by the topic loop.
            tll.GetInsert(chuanins);//添加一条微博
            txt_Content.Text = "";
            // Records the user's latest microblog activity time after a successful insert.
            ull.UpadateMicrob(ull.GetLogin().UserID,DateTime.Now);//刷新微博时间
            // Redirecting after the insert means a browser refresh reloads the page instead of
            // resubmitting the form.
            Response.Redirect("TongCheng.aspx");
        }
        else
        {
            // Whitespace-only input lands here, so the box is cleared before the alert is shown.
            txt_Content.Text = "";
            this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('请输入发表内容！');</script>");
        }
    }
    //内容的转化  把贴图抓来当前内容
    protected string ShowIco(string id)
    {
        // Content is loaded by post ID, then each emoticon token is replaced with its image tag.
        string contents = tll.GetContents(id);
        // Entries are "[token],file" pairs separated by '|'; the part before the comma is the
        // literal text to find.
        string ico = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif";
        string[] arr = ico.Split('|');
        foreach (string a in arr)
        {
            string[] c = a.Split(',');
            // Square brackets are escaped because Replace compiles the token as a regex, where an
            // unescaped [..] would be a character class.
            string d = c[0].Replace("[", "\\[").Replace("]", "\\]");
            string e = c[1];
            contents = Replace(contents, d, @"<img src=""/App_Themes/Microblog/images/" + e + @"""  />");
            Match match = null;
            try
            {
                // Accepts http, https or ftp, a host of letters, digits, dots and dashes, and an
                // optional path and query, ignoring case. The check runs inside the emoticon loop,
                // and each pass converts at most the first [video] marker still present.
                Regex re = new Regex(@"\[video\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\[/video\]", RegexOptions.IgnoreCase);
                match = re.Match(contents);
                if (match.Success)
                {
                    // The bare URL is used both as the embed src and as the vcastr_file flash
                    // variable.
                    string value = match.Value.Replace("[video]", "").Replace("[/video]", "");
                    string urlHtml = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=" + value + " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file=" + value + "\"></EMBED>";
                    contents = contents.Replace(match.Value, urlHtml);
                }
            }
            catch (ArgumentException)
            {
            }
        }
        return contents;
    }
   //替换内容
    protected string Replace(string content, string fromtxt, string totxt)
    {
        // Returns null when the pattern cannot be built or the input is null;
        // ArgumentNullException derives from ArgumentException and is caught too.
        string ptrtext = null;
        try
        {
            Regex reg = new Regex(fromtxt);
            ptrtext = reg.Replace(content, totxt);
        }
        catch (ArgumentException)
        {
        }

        return ptrtext;
    }
    //取出用户最新一条微博
    public string GetLastMob(string userid)
    {
        M_Mbtopic mbMicrob = tll.GetSelect_userid(DataConverter.CLng(userid));
        string sContent = "";
        if (mbMicrob != null && mbMicrob.id > 0)
        {
            // Embedded players are removed before truncating. Without RegexOptions.Singleline, '.'
            // does not match a newline, so an EMBED block spanning lines is kept.
            sContent = Regex.Replace(mbMicrob.Content, @"<EMBED(.*?)</EMBED>", "");
            // Content of up to 7 characters is returned whole. A 10-character post returns its
            // first 7 characters plus "...".
            if (sContent.Length <= 7)//小于七个字符不用转化 ...
            {
                return sContent;
            }
            else
            {
                return sContent.Substring(0, 7) + "...";
            }
        }
        else
            return sContent;
    }
    //引用
    public string GetLink(string Inputer, string id)
    {
        B_Microb mbbind = new B_Microb();//实例化微博基类
        // Inputer is parsed as a numeric user ID here; an unknown ID leaves inputerName empty in
        // the comment prompt.
        M_UserInfo inputerUser = ull.GetUserByUserID(DataConverter.CLng(Inputer));
        string inputerName = ""+(inputerUser != null ? inputerUser.UserName : "");
        M_Mbtopic dt = tll.GetSelect(DataConverter.CLng(id));
        string forTitle = "";
        string id_type = "";
        if (dt != null && dt.id > 0)
        {
            //如果属于转发，取出原创微博
            if (dt.ForId > 0)
            {
                // For a forward, the quoted text comes from the original post, and id_type carries
                // this post's author and content for the comment box.
                M_Mbtopic foritem = tll.GetSelect(dt.ForId);
                if (foritem != null && foritem.id > 0)
                {
                    forTitle = "<font color=gray>转发 <strong>" + foritem.Inputer + "：</strong>" + (replacebr(foritem.Content).Length > 50 ? replacebr(foritem.Content).Substring(0, 50) + "......" : replacebr(foritem.Content)) + "</font>";
                }
                id_type = " || @" + dt.Inputer + "：" + dt.Content + "||"; //评论微博用于显示
            }
            else
            {
                // For an original post, the quote is the post itself, with control characters
                // removed and cut to 50 characters plus "......".
                forTitle = "<font color=gray>转发 <strong>" + dt.Inputer + "：</strong>" + (replacebr(dt.Content).Length > 50 ? replacebr(dt.Content).Substring(0, 50) + "......" : replacebr(dt.Content)) + "</font>";
            }
        }
       
        //判断是否是微指数微博
        string msg = "";
        // The delete link is offered unless IsUserMircobo reports "1" for this inputer.
        if (tll.IsUserMircobo(Inputer) != "1")
        {
            msg = "<a href='javascript:void(0)' onclick=\"if(confirm('你确定要删除吗？')){g_del('" + id + "');}\">删除</a>";
        }
        // Text passed into the onclick handlers goes through JsArg so it can sit inside
        // single-quoted JavaScript strings. addCon is called with mode '1' for forwarding and '3'
        // for commenting, and the counts link to ShowMicrob.aspx and Comment.aspx.
        return msg + " <a href='javascript:void(0)' onclick=\"addCon('"+BaseClass.JsArg(replacebr(forTitle))+"','" + id +"','" + BaseClass.JsArg(id_type) + "','1')\" style=\"color: #39F\">转发</a>(<a href='ShowMicrob.aspx?id=" + dt.id + "'>"+dt.Sendto+"</a>)<font color=\"#CCCCCC\">|</font> <a href='javascript:void(0)' onclick=\"addCon('对" + inputerName + "说：','" + id + "','','3')\">评论</a>(<a href='Comment.aspx?id=" + dt.id+"'>"+(dt != null ? dt.Comment.ToString() : "0")+"</a>)";
    }
    //转发的时候滤掉特殊字符  
    private static string replacebr(string content)
    {
        // Removes form feed, newline, carriage return, tab and vertical tab so the quoted text
        // stays on one line inside the inline script arguments.
        string tempont = System.Text.RegularExpressions.Regex.Replace(content, @"[\f\n\r\t\v]", "");
        tempont = tempont.Replace('\r', ' ');
        tempont = tempont.Replace('\n', ' ');
        return tempont;
    }
    //取得遣词造句的
    public string GetBroads(string id)
    {
        // Passes the ID straight to tll.GetNewBroads and returns its result unchanged.
        return tll.GetNewBroads(id);
    }

    public void BindPeo()
    {
        // Binds only when rows come back; on an empty or null result Repeater3 stays unbound.
        DataTable dt_user = mll.GetSelectByFans(10);
        if (dt_user != null && dt_user.Rows.Count > 0)
        {
            Repeater3.DataSource = dt_user.DefaultView;
            Repeater3.DataBind();
        }
    }

    /// <summary>
    /// 判断此用户ID是否已关注
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetAttion(string userid)
    {
        // Anonymous viewers get an empty string, so no follow link is shown.
        if (ull.CheckLogin())
        {
            M_UserInfo minfo = ull.GetLogin();
            M_UserFriendTable friendinfo = buserfriend.GetUserFriendByUserIDAndFriendID(minfo.UserID, DataConverter.CLng(userid));
            if (friendinfo != null && friendinfo.ID > 0)
            {
                // Attionss gets 1 when the viewer already follows this user (unfollow) and 0 when
                // not (follow), plus the target ID, the value 2 and the viewer's ID.
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + minfo.UserID + ")'>取消关注</a>";
            }
            else
            {
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + minfo.UserID + ")'>关注TA</a>";
            }
        }
        return "";
    }
}
