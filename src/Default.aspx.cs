/*
 * Serves the microblog landing page. A signed-in visitor is given a default microblog record if
 * none exists and is then redirected to Content.aspx. Anyone else sees a paged topic list with
 * hand-built page links and a short user list. The first non-postback request also fills the site
 * link and both theme repeaters. The login button authenticates the user, runs the config-driven
 * user-center and forum sync steps, then checks or creates the microblog record before
 * redirecting. The remaining helpers take row values as strings and return display strings:
 * relative times, icons, excerpts and avatars.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using EvreTix.Components;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.API;
using System.Web.Configuration;


public partial class weibo_Default : CompressViewState
{
    /// <summary>
    /// Replaced with the logged-in user in Page_Load. Until then it is an empty instance.
    /// </summary>
    protected M_UserInfo userInfo = new M_UserInfo();
    protected M_Uinfo uinfo = new M_Uinfo();
    protected M_Microb microb = new M_Microb();
    protected B_WBUser wbuser = new B_WBUser();

    protected B_User bll = new B_User();
    protected B_Mbtopic tll = new B_Mbtopic();
    protected B_MbTheme bmbtheme = new B_MbTheme();
    protected ApiAction api = new ApiAction();
    protected B_BBS_Users bull = new B_BBS_Users();
    protected B_Microb bmicrob = new B_Microb();
    /// <summary>
    /// Its Discuz flag decides whether ibLogin_Click first tries the external user-center login.
    /// </summary>
    private ApiConfig ApiCfg = new ApiConfig("~/Config/pdo.config");
    protected string ImgUrl = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // The site link and theme repeaters are bound only on the first request, so postbacks keep
        // them from view state.
        if (!IsPostBack)
        {
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            this.BindTheme();
            this.BindRecommonTheme();
        }
        // Response.Redirect ends the request by default, so for logged-in users nothing after it
        // runs, not even the list binding or GC.Collect.
        if (bll.CheckLogin())
        {
            userInfo = bll.GetLogin();
            //判断是否开通微博
            if (bmicrob.GetSelectUserid(userInfo.UserID)==null || bmicrob.GetSelectUserid(userInfo.UserID).id <= 0)
            {
                // A missing record (null, or id not positive) gets a blank default profile with
                // zero counters. Start = 1 is the value ibLogin_Click treats as enabled.
                M_Microb mb = new M_Microb();
                mb.UserId = userInfo.UserID;
                mb.Keywords = "";
                mb.MbAdd = "";
                mb.MbContent = "";
                mb.Mbtitle = userInfo.UserName + "正在使用" + SiteConfig.SiteInfo.SiteName + "微博";
                mb.Record = "";
                mb.Description = "";
                mb.Attention = 0;
                mb.BlogURL = "";
                mb.Certification = 0;
                mb.Comment = 0;
                mb.Elect = 0;
                mb.Fans = 0;
                mb.MicroBoUrl = "";
                mb.Reprinted = 0;
                mb.Start = 1;
                mb.AddTime = DateTime.Now;
                bmicrob.GetInsert(mb);
            }
            Response.Redirect("Content.aspx");
        }
        else 
        {
            this.Bind();
            // The paged source stays on page index 0 with size 7, so at most the first 7 rows are
            // shown.
            DataTable dt = bll.HouseUser(7);
            if (dt != null)
            {
                PagedDataSource pds = new PagedDataSource();
                pds.AllowPaging = true;
                pds.PageSize = 7;
                pds.DataSource = dt.DefaultView;
                Repeater2.DataSource = pds;
                Repeater2.DataBind();
            }
        }
        GC.Collect();
        
    }
    /// <summary>
    /// 分页
    /// </summary>
    private void Bind()
    {
        // CurrPage in the URL is 1-based, while Pds.CurrentPageIndex is 0-based. The branches
        // below convert between the two.
        int CurrPage = DataConverter.CLng(Request.QueryString["CurrPage"]);

        //绑定话题
        PagedDataSource Pds = new PagedDataSource();
        DataTable dt = tll.Select_ParentID(-1,"0,1",-1);
        if (dt != null)
        {
            Pds.DataSource = dt.DefaultView;
            Pds.AllowPaging = true;
            Pds.PageSize = 15;
            int pageNo;
            // zong is the page count rounded up. For example, 31 rows: 31 % 15 = 1 and 31 / 15 =
            // 2, so zong becomes 3.
            int yushu = dt.Rows.Count % Pds.PageSize;
            int zong = dt.Rows.Count / Pds.PageSize;
            if (yushu > 0)
            {
                zong = zong + 1;
            }
            // Values at or below zero go to the first page, and values at or above zong go to the
            // last. With zong = 3, CurrPage = 9 gives index 2 and CurrPage = 2 gives index 1.
            if (CurrPage <= 0)
            {
                Pds.CurrentPageIndex = 0;
            }
            else if (CurrPage >= zong)
            {
                Pds.CurrentPageIndex = zong-1;
            }
            else
            {
                Pds.CurrentPageIndex = CurrPage - 1;
            }
            Repeater1.DataSource = Pds;
            Repeater1.DataBind();

            PageList.InnerHtml = "";
            // The previous link uses the 0-based index as the 1-based page number. Index 2 (page
            // 3) therefore links to CurrPage = 2.
            if (Pds.CurrentPageIndex > 0)
            {
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:75px'><a href='Default.aspx?CurrPage=" + (Pds.CurrentPageIndex) + "' >上一页</a></div>";
            }
            // Near the start, or with 10 pages or fewer, the links run from 1 to min(10,
            // PageCount).
            if (Pds.CurrentPageIndex < 5 || Pds.PageCount <= 10)
            {
                for (pageNo = 1; pageNo <= 10; pageNo++)
                {
                    if (pageNo <= Pds.PageCount)
                    {
                        PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='Default.aspx?CurrPage=" + pageNo.ToString() + "' >" + pageNo.ToString() + "</a></div>";
                    }
                }
            }
            else
            {
                // Otherwise the links are page 1, an ellipsis, then a window from index-3 to
                // index+6 capped at PageCount. With index 7 and 20 pages, that gives links 4 to
                // 13.
                PageList.InnerHtml += "<div class='pagelist'><a href='Default.aspx?CurrPage=1' >1</a></div>";
                PageList.InnerHtml += "<div class='pagesh'>...</div>";
                for (int i = Pds.CurrentPageIndex - 3; i <= Pds.CurrentPageIndex + 6; i++)
                {
                    if (i <= Pds.PageCount)
                    {
                        PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist'><a href='Default.aspx?CurrPage=" + i.ToString() + "' >" + i.ToString() + "</a></div>";
                    }
                }
            }
            // Adding 2 turns the 0-based current index into the 1-based next page. The link is
            // omitted on the last page.
            if (Pds.CurrentPageIndex != Pds.PageCount - 1)
            {
                PageList.InnerHtml = PageList.InnerHtml + "<div class='pagelist' style='width:75px'><a href='Default.aspx?CurrPage=" + (Pds.CurrentPageIndex + 2) + "' >下一页</a></div>";
            }
        }
    }

    /// <summary>
    /// 登入验证
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibLogin_Click(object sender, ImageClickEventArgs e)
    {
        string UserName = txtLoginId.Text.Trim();
        string Pwd = txtPwd.Text.Trim();
        M_UserInfo mu = new M_UserInfo();
        #region Discuz魔改
        // The flag must equal "True" exactly. On a successful external login, the local password
        // is overwritten with the MD5 of the typed password before AuthenticateUser checks it.
        if (ApiCfg.Discuz == "True")
        {
            int uid = ucApi.Func.uc_user_login(UserName, Pwd).Uid;
            if (uid> 0)
            {
                M_UserInfo mu1 = bll.GetUserByName(UserName);
                mu1.UserPwd = StringHelper.MD5(Pwd);
                bll.UpDateUser(mu1);
            }
        }
        #endregion
        mu = bll.AuthenticateUser(UserName, Pwd);       
        // WriteErrMsg shows the error and the method returns without setting login state.
        if (mu.IsNull)
        {
            function.WriteErrMsg("<li>用户名或密码错误！</li>", "/t/Default.aspx");   
            return;
        }
        // Any Status other than 0 is treated as unverified or locked.
        if (mu.Status != 0)
        {
            function.WriteErrMsg("<li>你的帐户未通过验证或被锁定，请与网站管理员联系</li>", "../../t/Default.aspx");
        }
        #region X-UCenter
        // The external login call receives the plain typed password, not the stored hash.
        api.Login(mu.UserName, Pwd, 1);
        #endregion
        // Login state is set before the forum sync and microblog checks, so it is in place
        // whichever redirect or alert follows.
        bll.SetLoginState(mu, "Day");

        //数据同步
        if (WebConfigurationManager.AppSettings["PlugDataBase"].ToLower() == "true")
        {
            //根据登陆用户名是否已经存在论坛用户表中
            //*注意（不存在则插入数据表）
            M_BBS_Users bbs = bull.GetBBsUserByName(mu.UserName);
            // A UserID of 0 means no forum user has this name. One is created with the stored
            // password value, role 4 and current timestamps.
            if (bbs.UserID == 0)
            {
                B_BBS_Users bbs_bll = new B_BBS_Users();
                M_BBS_Users bbs_mod = new M_BBS_Users();
                bbs_mod.UserName = mu.UserName;
                bbs_mod.UserMoney = 0;
                bbs_mod.UserEmail = mu.Email;
                bbs_mod.UserPassword = mu.UserPwd;
                bbs_mod.UserRoleID = 4;
                bbs_mod.UserRegisterTime = mu.RegTime;
                bbs_mod.UserPostTime = System.DateTime.Now;
                bbs_mod.UserActivityTime = System.DateTime.Now;
                bbs_mod.Birthday = System.DateTime.Now;
                bbs_mod.BankDate = System.DateTime.Now;
                bbs_bll.GetInsert(bbs_mod);

            }
        }


        //判断是否开通微博
        M_Microb mb = bmicrob.GetSelectUserid(mu.UserID);
        // An existing record with Start = 1 redirects. Any other Start value shows an alert and
        // leaves the user on this page.
        if (mb != null && mb.id > 0)
        {
            if (mb.Start == 1)
            {
                Response.Redirect("Content.aspx");
            }
            else 
            {
                ClientScript.RegisterClientScriptBlock(GetType(), "script", "<script>alert('您的帐户已禁用,不能登入微博,请与管理员联系！');</script>");   
            }
            
        }
        else 
        {
            // Here the new row's id is set to UserID, unlike in Page_Load. The redirect happens
            // only when GetInsert returns a positive id.
            M_Microb mb_mod = new M_Microb();
                mb_mod.id = mu.UserID;
                mb_mod.UserId = mu.UserID;
                mb_mod.Keywords = "";
                mb_mod.MbAdd = "";
                mb_mod.MbContent = "";
                mb_mod.Mbtitle = mu.UserName + "正在使用" + SiteConfig.SiteInfo.SiteName + "微博";
                mb_mod.Record = "";
                mb_mod.Description = "";
                mb_mod.Attention = 0;
                mb_mod.BlogURL = "";
                mb_mod.Certification = 0;
                mb_mod.Comment = 0;
                mb_mod.Elect = 0;
                mb_mod.Fans = 0;
                mb_mod.MicroBoUrl = "";
                mb_mod.Reprinted = 0;
                mb_mod.AddTime = System.DateTime.Now;
                mb_mod.Start = 1;
                int id = bmicrob.GetInsert(mb_mod);
                if (id > 0)
                {
                    Response.Redirect("Content.aspx");
                }
        }
        
    }
    /// <summary>
    /// 绑定热门分类
    /// </summary>
    private void BindTheme()
    {
        
        // An empty or null result leaves repeater unbound, so it renders nothing.
        DataTable dt = bmbtheme.SelectOrderAtten(10,0,-1);
        if (dt != null && dt.Rows.Count > 0)
        {
            repTheme.DataSource = dt.DefaultView;
            repTheme.DataBind();
        }
    }
    /// <summary>
    /// A null or empty url yields an empty string, so rows without an image render no link.
    /// </summary>
    public string GetImg(string url,string id)
    {
        if (!string.IsNullOrEmpty(url))
        {
            return "<a href='ThemeVBlog.aspx?id=" + id + "'><img src='" + url + "'></a>";
        }
        return "";
    }
    /// <summary>
    /// 距今时间描述
    /// </summary>
    /// <param name="times"></param>
    /// <returns></returns>
    protected string GetTime(string times)
    {
        // Duration() makes the difference absolute, so a future time is described like a past one
        // of the same distance.
        DateTime dt=DataConverter.CDate(times);

        string dateDiff = null;

        TimeSpan TS = new TimeSpan(dt.Ticks);
        TimeSpan TS2 = new TimeSpan(System.DateTime.Now.Ticks);

        TimeSpan ts = TS.Subtract(TS2).Duration();


        dateDiff = GetDayDiff(ref dt, ref dateDiff, ref ts);
        return dateDiff;
    }
    /// <summary>
    /// 获取
    /// </summary>
    /// <param name="MostDate"></param>
    /// <param name="dateDiff"></param>
    /// <param name="ts"></param>
    /// <returns></returns>
    protected string GetDayDiff(ref DateTime MostDate, ref string dateDiff, ref TimeSpan ts)
    {
        // Under one full day but on a different calendar date counts as yesterday. For example, a
        // post at 23:50 viewed at 00:10 has ts.Days = 0, but the dates differ. Otherwise the
        // largest nonzero unit among hours and minutes is used. Seconds are shown only above 10;
        // anything less gives the "just now" text.
        if (ts.Days == 0)
        {
            if (System.DateTime.Now.Date != MostDate.Date)
            {
                dateDiff =  " 昨天 " + MostDate.ToShortTimeString();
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
                        else
                        {
                            dateDiff = " 刚刚";
                        }
                    }
                }
            }
        }
        else
        {
            // Each later check overwrites the earlier result, so the highest threshold reached
            // wins. For example, 4 days 3 hours ends at the four-days text, and 7 or more days
            // always gives the seven-days text.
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
    /// 最新话题
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetNewTheme(string id)
    {
        // Returns the Content of the first row, or an empty string when the table is null or
        // empty.
        DataTable dt = tll.Select_ParentID(DataConverter.CLng(id), "0,1",1);
        if (dt != null && dt.Rows.Count > 0)
        {
            return dt.Rows[0]["Content"].ToString();
        }
        return "";
    }
    /// <summary>
    /// 获取头像
    /// </summary>
    /// <param name="username"></param>
    /// <returns></returns>
    protected string GetUserFace(string username)
    {
        // Every "~" is removed from the stored avatar path, not only a leading one.
        return bll.GetUserBaseByuserid(bll.GetUserIDByUserName(username).UserID).UserFace.Replace("~", "");
    }
    /// <summary>
    /// 搜索话题
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Event handlers run after Page_Load, so these unpaged bindings replace the paged list and
        // the 7-row user page that Bind set up.
        string content = Request.Form["sear_input"];
        DataTable dt=tll.GetSelByContent(content);
        Repeater1.DataSource = dt;
        Repeater1.DataBind();
        DataTable dt1 = bll.HouseUser(7);
        Repeater2.DataSource = dt1;
        Repeater2.DataBind();
    }
    /// <summary>
    /// 绑定推荐主题
    /// </summary>
    private void BindRecommonTheme() 
    {
        // The paged source stays on index 0, so only the first 12 matching themes are shown.
        DataTable dt = bmbtheme.Select_con(" WHERE Recommon=0","");
        if (dt != null && dt.Rows.Count > 0)
        {
            PagedDataSource pds = new PagedDataSource();
            pds.AllowPaging = true;
            pds.PageSize = 12;
            pds.DataSource = dt.DefaultView;
            repeateTheme.DataSource = pds;
            repeateTheme.DataBind();
        }
    }
    protected string ShowIco(string id)
    {
        string str = tll.GetContents(id);

        // Each entry is "[tag],file". Entries are separated by '|', and the tag and file name by
        // ','.
        string emoticons = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|"
                            + "[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|"
                            + "[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|"
                            + "[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|"
                            + "[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|"
                            + "[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif";


        foreach (string entry in emoticons.Split('|'))
        {

            string[] pair = entry.Split(',');

            // The brackets are escaped so the regex built in Replace matches the tag literally
            // rather than as a character class.
            string Key = pair[0].Replace("[", "\\[").Replace("]", "\\]");

            string pic = pair[1];


            // Replace returns null if the pattern is rejected. In that case later passes work on
            // that null value.
            str = Replace(str, Key, "<img src=\"/App_Themes/Microblog/images/" + pic + "\"  />");
            Match matche = null;
            try
            {
                // Because this match sits inside the loop, each pass converts at most one
                // [video]...[/video] span whose URL uses http, https or ftp. Case is ignored.
                Regex regex = new Regex(@"\[video\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\[/video\]", RegexOptions.IgnoreCase);
                matche = regex.Match(str);
                if (matche.Success)
                {
                    // The tag markers are stripped, and the bare URL is used both as the embed
                    // source and in FlashVars.
                    string jxUrl = matche.Value.Replace("[video]", "").Replace("[/video]", "");
                    string toStr = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=" + jxUrl + "" +
                                            " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file=" + jxUrl + "\"></EMBED>";
                    str = str.Replace(matche.Value, toStr);
                }


            }
            catch (ArgumentException ex)
            { }
        }

        return str;
    }
    /// <summary>
    /// Treats fromtxt as a regex pattern and replaces every match. An invalid pattern throws
    /// ArgumentException, which is swallowed, so the result is null.
    /// </summary>
    protected string Replace(string content, string fromtxt, string totxt)
    {
        string result = null;
        try
        {
            Regex regex = new Regex(fromtxt);
            result = regex.Replace(content, totxt);

        }
        catch (ArgumentException ex)
        {
        }
        return result;
    }
    /// <summary>
    /// 最新一条微博
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetLastMob(string userid)
    {
        // Embedded player markup is removed before the content is cut. Results of 7 characters or
        // fewer are returned whole. A 10-character body becomes its first 7 characters plus "...".
        M_Mbtopic mb = tll.GetSelect_userid(DataConverter.CLng(userid));
        string str = "";
        if (mb != null && mb.id > 0)
        {
            str = Regex.Replace(mb.Content, "<EMBED(.*?)</EMBED>", "");
            if (str.Length <= 7)
            {
                return str;
            }
            return str.Substring(0, 7) + "...";
        }
        return str;
    }
    /// <summary>
    /// 最新广播
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetBroads(string id)
    {
        return tll.GetNewBroads(id);
    }
    /// <summary>
    /// 描述信息
    /// </summary>
    /// <param name="remark"></param>
    /// <returns></returns>
    public string GetRemark(string remark)
    {
        // Uses the same 7-character rule as GetLastMob: a 9-character remark returns its first 7
        // characters followed by "...".
        if (remark.Length > 7)
        {
            return remark.Substring(0, 7) + "...";
        }
        return remark;
    }
}
