/*
 * Renders the logged-in user's microblog home page. On the first request it sends anonymous
 * visitors to Default.aspx and creates a microblog record for users who lack one. It then fills
 * the profile panel and binds repeaters with recommended themes, popular accounts, family-bound
 * users and a paged timeline. Bind builds a comma-separated ID list from the user's friend group,
 * adding the user's own ID unless the users query value is nonzero, and writes page links by hand.
 * Button1_Click stores a new topic, links text between # marks to an existing or new theme, and
 * redirects back. The remaining helpers are called from the markup's data-binding expressions,
 * once per bound row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.Model;
using EvreTix.BLL;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Collections.Generic;

public partial class Microb_MyMicrob : CompressViewState, System.Web.UI.ICallbackEventHandler
{
    /// <summary>
    /// Sent back to the client by GetCallbackResult.
    /// </summary>
    string result;
    protected M_UserInfo userInfo = new M_UserInfo();
    protected M_Uinfo uinfo = new M_Uinfo();
    /// <summary>
    /// Holds a default-constructed model until Page_Load replaces it with the logged-in user's
    /// record, so any read before that replacement sees default values.
    /// </summary>
    protected M_Microb microb = new M_Microb();
    protected DataTable table = new DataTable();
    protected B_User ull = new B_User();
    protected B_Microb mll = new B_Microb();
    protected B_Mbtopic tll = new B_Mbtopic();
    protected B_MbTheme bmbtheme = new B_MbTheme();
    protected B_UserFriend buserfriend = new B_UserFriend();

    protected void Page_Load(object sender, EventArgs e)
    {
        // All binding happens on the first request; postbacks rely on view state to keep the bound
        // controls.
        if (!IsPostBack)
        {
            hfAtt.Text = "<a href='/t/Attation.aspx?Type=0&uid=" + microb.UserId + "' >关注</a>";
            liHfFans.Text = "<a href='/t/Attation.aspx?Type=1&uid=" + microb.UserId + "' > 粉丝</a>";
            liMicb.Text = "<a href='/t/userinfo/info_MyWeibo.aspx?uid=" + microb.UserId + "'>微博</a>";
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            BindRecommonTheme();
            //如果是未登陆
            if (ull.CheckLogin() == false)
            {
                // Response.Redirect with a single argument ends the response, so nothing below
                // runs for anonymous visitors.
                Response.Redirect("Default.aspx");
                return;
            }
            BindPeo();
            userInfo = ull.GetLogin();
            //如果不存在微博账号
            if (mll.GetSelectUserid(userInfo.UserID) == null || mll.GetSelectUserid(userInfo.UserID).id <= 0)
            {
                // Reached when no microblog row exists or its id is not positive. It seeds a row
                // with zero counters, empty text fields, Start = 1 and a title built from the user
                // name and site name, so the later GetSelectUserid lookup into microb finds a row.
                M_Microb mmodel = new M_Microb();
                mmodel.UserId = userInfo.UserID;
                mmodel.Keywords = "";
                mmodel.MbAdd = "";
                mmodel.MbContent = "";
                mmodel.Mbtitle = userInfo.UserName + "正在使用" + SiteConfig.SiteInfo.SiteName + "微博";
                mmodel.Record = "";
                mmodel.Description = "";
                mmodel.Attention = 0;
                mmodel.BlogURL = "";
                mmodel.Certification = 0;
                mmodel.Comment = 0;
                mmodel.Elect = 0;
                mmodel.Fans = 0;
                mmodel.MicroBoUrl = "";
                mmodel.Reprinted = 0;
                mmodel.Start = 1;
                mmodel.AddTime = DateTime.Now;
                mll.GetInsert(mmodel);
            }
            sear_input.Attributes.Add("onFocus=this.value", "");
            M_Uinfo mu = ull.GetUserBaseByuserid(userInfo.UserID);
            String hname = "";
            // The display name prefers HoneyName when it is neither null nor empty and falls back
            // to the login name.
            if (mu.HoneyName != null && mu.HoneyName != "")
            {
                hname = mu.HoneyName;

                lblName.Text = mu.HoneyName;
            }
            else
            {
                hname = userInfo.UserName;
                lblName.Text = userInfo.UserName;
            }

            // Joins the display name, the time-of-day text from GetGreeting and a logout link that
            // returns to /t/.
            logtxt.Text = hname + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";

            userface.ImageUrl = mu.UserFace;
            // Province and county are HTML-encoded because Label.Text is written to the page
            // without encoding.
            lblAddress.Text = HttpUtility.HtmlEncode(mu.Province) + "   " + HttpUtility.HtmlEncode(mu.County);
            microb = mll.GetSelectUserid(userInfo.UserID);
            Fans.Text = microb.Fans.ToString();
            Attention.Text = microb.Attention.ToString();
            Allnum.Text = mll.Select_Unum(userInfo.UserName).ToString();
            // Repeats the display-name choice now that microb is loaded, and appends a marker to
            // the label when Certification equals 1.
            if (mu.HoneyName != null && mu.HoneyName != "")
            {
                //认证
                if (microb.Certification == 1)
                {
                    lblName.Text = mu.HoneyName + "&nbsp;U";
                }
                hname = mu.HoneyName;

            }
            else
            {
                if (microb.Certification == 1)
                {
                    lblName.Text = userInfo.UserName + "&nbsp;U";
                }
                hname = userInfo.UserName;
            }
            // Each of these client events calls the page script showinput, so it runs on typing,
            // pointer movement, change and leaving the box.
            txt_Content.Attributes.Add("onmousemove", "javascript:showinput();");
            txt_Content.Attributes.Add("oninit", "javascript:showinput();");
            txt_Content.Attributes.Add("onkeyup", "javascript:showinput();");
            txt_Content.Attributes.Add("onchange", "javascript:showinput();");
            txt_Content.Attributes.Add("onkeydown", "javascript:showinput();");
            txt_Content.Attributes.Add("onblur", "javascript:showinput();");
            // Bind calls ull.GetLogin again, so it depends on the login check above having passed.
            this.Bind();
            //加载大家族绑定用户
            DataTable dt = new DataTable();
            // HouseUser(7) is shown through a PagedDataSource with page size 7 and the default
            // page index 0, so at most seven rows render.
            dt = ull.HouseUser(7);
            if (dt != null)
            {
                PagedDataSource pds = new PagedDataSource();
                pds.AllowPaging = true;
                pds.PageSize = 7;
                pds.DataSource = dt.DefaultView;
                Repeater2.DataSource = pds;
                Repeater2.DataBind();
                dt.Dispose();
            }
            BindTheme();
        }
    }
    private void Bind()
    {
        // CurrPage is 1-based in the URL. Type, key and users select the filter, and all of them
        // are carried into every page link below.
        int curr = DataConverter.CLng(Request.QueryString["CurrPage"]);
        PagedDataSource pds = new PagedDataSource();
        int type = DataConverter.CLng(Request.QueryString["Type"]);
        string key = Request.QueryString["key"];
        // A positive Type clears the keyword, so a type filter and a keyword search are never
        // combined in one query.
        if (type > 0)
        {
            key = "";
        }
        // Shows the keyword being searched back in the search box.
        top_s_input.Value = key;
        int UserID = ull.GetLogin().UserID;
        //绑定用户好友
        M_UserFriendGroup mufg = buserfriend.GetFriendGroupMoByUserID(UserID);
        string ID = "";
        //判断是否有分组
        if (mufg != null && mufg.ID > 0)
        {
            List<M_UserFriendTable> muf = buserfriend.GetUserFriendByUserID(UserID, 2, mufg.ID, 0);
            if (muf != null && muf.Count > 0)
            {
                foreach (M_UserFriendTable m in muf)
                {
                    // Every friend ID is followed by a comma, so a non-empty list always ends with
                    // one; the branches below remove it.
                    ID = ID + m.FriendID + ",";
                }
            }
        }
        // When users is absent or zero, the user's own ID is appended. With friends 5 and 9 and
        // user 3 this gives "5,9,3"; with no friends it gives "3".
        if(DataConverter.CLng(Request.QueryString["users"]) == 0)
        {
            if (ID != "" && ID.Substring(ID.Length - 1, 1) == ",")
            {
                ID = ID.Substring(0, ID.Length - 1) + "," + UserID;
            }
            else
            {
                ID = UserID.ToString();
            }
        }
        else if (ID != "" && ID.Substring(ID.Length - 1, 1) == ",")
        {
            // When users is nonzero, only the trailing comma is dropped, so "5,9," becomes "5,9".
            // With no friends, ID stays "".
            ID = ID.Substring(0, ID.Length - 1);
        }
        DataTable dt = tll.Select_UserBKey(ID, key, type);
        if (dt != null && dt.Rows.Count > 0)
        {
            //分页
            pds.DataSource = dt.DefaultView;
            pds.AllowPaging = true;
            pds.PageSize = 20;
            // The page count rounds up. For 45 rows: 45 / 20 = 2 with remainder 5, so i becomes 3.
            int j = dt.Rows.Count % pds.PageSize;
            int i = dt.Rows.Count / pds.PageSize;
            if (j > 0)
            {
                i++;
            }
            // Converts the 1-based CurrPage to the 0-based index and clamps it. A value of 0 or
            // less goes to index 0, CurrPage=2 gives index 1, and CurrPage=7 with 3 pages clamps
            // to index 2.
            if (curr <= 0)
            {
                pds.CurrentPageIndex = 0;
            }
            else if (curr >= i)
            {
                pds.CurrentPageIndex = i - 1;
            }
            else
            {
                pds.CurrentPageIndex = curr - 1;
            }
            Repeater1.DataSource = pds;
            Repeater1.DataBind();
            PageList.InnerHtml = "";
            // Key and users are URL-encoded and then HTML-attribute-encoded before being placed
            // inside the single-quoted href values below; null becomes an empty string.
            string keyParam = QueryValue(key);
            string usersParam = QueryValue(Request.QueryString["users"]);
            //如果不是首页
            if (pds.CurrentPageIndex > 0)
            {
               // The previous link uses CurrentPageIndex as CurrPage, because the 0-based current
               // index equals the 1-based number of the page before it. On index 2 (page 3) it
               // links to CurrPage=2.
               PageList.InnerHtml += "<div class='pagelist' style='width:65px'><a href='MyMicrob.aspx?CurrPage=" + pds.CurrentPageIndex + "&key=" + keyParam + "&Type=" + type + "&users=" + usersParam + "' >上一页</a></div>";
            }
            // On one of the first five pages, or when there are at most ten pages, links 1 to the
            // smaller of 10 and PageCount are written, with the current page in the pagelistCurr
            // style.
            if (pds.CurrentPageIndex < 5 || pds.PageCount <= 10)
            {
                for (int v = 1; v <= 10; v++)
                {
                    if (v <= pds.PageCount)
                    {
                        //如果是当前页
                        if (v == pds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='MyMicrob.aspx?CurrPage=" + v.ToString() + "&key=" + keyParam + "&Type=" + type + "&users=" + usersParam + "' >" + v.ToString() + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='MyMicrob.aspx?CurrPage=" + v.ToString() + "&key=" + keyParam + "&Type=" + type + "&users=" + usersParam + "' >" + v.ToString() + "</a></div>";
                        }
                    }
                }
            }
            else
            {
                // Otherwise a link to page 1 and an ellipsis come first, then a window from
                // CurrentPageIndex-3 to CurrentPageIndex+6 capped at PageCount. On index 7 (page
                // 8) of 20 pages this shows pages 4 to 13.
                PageList.InnerHtml += "<div class='pagelist'><a href='MyMicrob.aspx?CurrPage=1&key=" + keyParam + "&Type=" + type + "&users=" + usersParam + "' >1</a></div>";
                PageList.InnerHtml += "<div class='pagesh'>...</div>";
                for (int v = pds.CurrentPageIndex - 3; v <= pds.CurrentPageIndex + 6; v++)
                {
                    if (v <= pds.PageCount)
                    {
                        //如果是当前页
                        if (v == pds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='MyMicrob.aspx?CurrPage=" + v.ToString() + "&key=" + keyParam + "&Type=" + type + "&users=" + usersParam + "' >" + v.ToString() + "</a></div>";
                        }
                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='MyMicrob.aspx?CurrPage=" + v.ToString() + "&key=" + keyParam + "&Type=" + type + "&users=" + usersParam + "' >" + v.ToString() + "</a></div>";
                        }
                    }
                }
            }
            //如果不是最后一页
            if (pds.CurrentPageIndex != pds.PageCount - 1)
            {
                PageList.InnerHtml += "<div class='pagelist' style='width:65px'><a href='MyMicrob.aspx?CurrPage=" + (pds.CurrentPageIndex + 2).ToString() + "&key=" + keyParam + "&Type=" + type + "&users=" + usersParam + "' >下一页</a></div>";
            }
            dt.Dispose();
        }
    }
    /// <summary>
    /// Null becomes empty. URL-encoding and then attribute-encoding lets any keyword sit inside an
    /// href attribute value.
    /// </summary>
    private static string QueryValue(string value)
    {
        return HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(value ?? ""));
    }
    #region 回调方法
    /// <summary>
    /// 回调方法
    /// </summary>
    /// <param name="eventArgument">参数</param>
    public void RaiseCallbackEvent(String eventArgument)
    {
        // Client arguments are separated by the literal token |gzjoin|. StringSplitOptions.None
        // keeps empty segments, so their positions stay fixed.
        string[] strArr = new string[] { "|gzjoin|" };
        string[] argArr = eventArgument.Split(strArr, StringSplitOptions.None);
    }
    #endregion
    #region 回调返回方法
    /// <summary>
    /// 回调返回方法
    /// </summary>
    /// <returns></returns>
    public String GetCallbackResult()
    {
        return result;
    }
    #endregion
    private void BindRecommonTheme()
    {
        // Selects themes through the raw WHERE fragment Recommon=0. AllowPaging is left false on
        // the PagedDataSource, so every returned row is rendered.
        DataTable dt = bmbtheme.Select_con(" WHERE Recommon=0 ", "");
        if (dt != null && dt.Rows.Count > 0)
        {
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = dt.DefaultView;
            repeateTheme.DataSource = pds;
            repeateTheme.DataBind();
            dt.Dispose();
        }
    }
    private void BindTheme()
    {
        // Binds the themes returned by SelectOrderAtten to repTheme. A null or empty table leaves
        // the repeater unbound.
        DataTable dt = bmbtheme.SelectOrderAtten(10, 0, -1);
        if (dt != null && dt.Rows.Count > 0)
        {
            repTheme.DataSource = dt.DefaultView;
            repTheme.DataBind();
            dt.Dispose();
        }
    }

    #region 发布的时间
    /// <summary>
    /// 发布的时间
    /// </summary>
    /// <param name="times"></param>
    /// <returns></returns>
    protected string GetTime(string times)
    {
        // Converts the stored text to a date and takes the absolute difference from now through
        // Duration, so times after now are measured the same way as past ones. GetDayDiff then
        // formats that difference.
        DateTime Created = EvreTix.Common.DataConverter.CDate(times);
        string dateDiff = null;
        TimeSpan TS = new TimeSpan(Created.Ticks);
        TimeSpan NewTime = new TimeSpan(DateTime.Now.Ticks);
        TimeSpan ts = TS.Subtract(NewTime).Duration();
        dateDiff = GetDayDiff(ref Created, ref dateDiff, ref ts);
        return dateDiff;
    }
    #endregion
    #region 问候语
    /// <summary>
    /// 问候语
    /// </summary>
    protected string GetGreeting()
    {
        //下午好 
        if (DateTime.Now.Hour > 12 && DateTime.Now.Hour <= 19)
        {
            return "下午好";
        }
        //上午好
        else if (DateTime.Now.Hour < 12 && DateTime.Now.Hour > 5)
        {
            return "上午好";
        }
        //中午好
        else if (DateTime.Now.Hour == 12)
        {
            return "中午好";
        }
        //晚上
        else if (DateTime.Now.Hour < 23 && DateTime.Now.Hour > 19)
        {
            return "晚上好";
        }
        else
        {
            return "凌晨好";
        }
    }
    #endregion
    #region 天时间处理
    /// <summary>
    /// 天时间处理
    /// </summary>
    /// <param name="MostDate">时间</param>
    /// <param name="dateDiff">不用</param>
    /// <param name="ts">传进来的天数</param>
    /// <returns></returns>
    protected string GetDayDiff(ref DateTime MostDate, ref string dateDiff, ref System.TimeSpan ts)
    {
        // Under a full day, a different calendar date shows yesterday with the time; for example,
        // a post at 23:50 viewed at 00:10 gives " 昨天 " followed by 23:50. Otherwise the text falls
        // back from hours, to minutes, to seconds above 10, and then to just now.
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
                dateDiff = ts.Seconds + " 秒钟前";
            }
            else
            {
                dateDiff = " 刚刚";
            }
        }
        else
        {
            // These checks are not chained with else, so each later match overwrites the earlier
            // text and the largest threshold wins. Four days gives the four-day label, and eight
            // or more days still gives the seven-day label.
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
    #region 创建按钮
    /// <summary>
    /// 创建按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Posting requires a logged-in user with a positive UserID; otherwise an alert script is
        // registered and nothing is stored.
        if (ull.GetLogin() == null || ull.GetLogin().UserID <= 0)
        {
            ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('请先登录！');</script>");
            return;
        }
        if (!string.IsNullOrEmpty(this.txt_Content.Text.Trim()))
        {
            B_IPScaner ips = new B_IPScaner();
            M_Mbtopic model = new M_Mbtopic();
            model.ChangeIP = ips.IPLocation();
            model.ChangeTime = DateTime.Now;
            model.ClassID = 0;
            model.Comment = 0;
            // The form must post txtimages, txtvidio and txtmusic, because each value is read with
            // ToString directly.
            string txtimages = Request.Form["txtimages"].ToString();//得到图片的URL
            string vidio = Request.Form["txtvidio"].ToString();//得到视频的URL
            string music = Request.Form["txtmusic"].ToString();//得到音频的URL
            string strvidio = "";
            if (vidio != "")
            {
                // The video URL is attribute-encoded once and used twice: as the EMBED src and as
                // the vcastr_file FlashVars value.
                string vidioAttr = HttpUtility.HtmlAttributeEncode(vidio);
                strvidio = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=\"" + vidioAttr + "\" allowFullScreen=\"true\" quality=\"high\" FlashVars=\"vcastr_file=" + vidioAttr + "\"></EMBED>";

            }
            // The link is always built but replaces music only when a URL was given. Without one,
            // music stays empty and the content ends with a bare "<br />".
            String str = "<a target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(music) + "\">" + HttpUtility.HtmlEncode(music) + "</a>";
            if (music != "")
            {
                music = str;
            }
            // Content is the text box text, then the optional video embed, a line break and the
            // optional music link.
            model.Content = txt_Content.Text + strvidio + "<br />" + music;
            model.CreateIP = ips.IPLocation();
            model.CreateTime = DateTime.Now;
            model.Inputer = ull.GetLogin().UserName;
            model.MbID = ull.GetLogin().UserID;
            model.ParentID = 0;
            // The image list is split on '<' and the regex keeps each src value; pieces that don't
            // match are kept whole. For example, '<IMG src="a.jpg" />' gives ImgUrl ",a.jpg,",
            // where the empty piece before the first '<' adds the leading comma.
            if (!string.IsNullOrEmpty(txtimages) && txtimages.Trim() != ",")
            {
                string[] arr = txtimages.Split('<');
                if (arr != null && arr.Length > 0)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        string v = System.Text.RegularExpressions.Regex.Replace(arr[i], "IMG src=\"(.*?)\" (.*)", "$1");
                        model.ImgUrl += v + ",";

                    }
                }
            }
            //获取微博话题
            string[] parts = model.Content.Split('#');
            // Splitting on '#' puts hashtag text at odd indexes. For "hi #cats# and #dogs#" the
            // parts are "hi ", "cats", " and ", "dogs" and "". Blank segments and segments
            // containing @ are skipped, and each matched topic overwrites ParentID, so the last
            // topic wins.
            if (parts != null && parts.Length > 0)
            {
                for (int i = 0; i < parts.Length; i++)
                {
                    //如果是两个#之间的内容并且不包含@
                    if (i % 2 == 1 && !string.IsNullOrEmpty(parts[i].Trim()) && parts[i].IndexOf("@") <= -1)
                    {
                        // Single quotes are doubled before the text is placed in the WHERE
                        // literal. A matching theme becomes the parent, and its TopicNum is raised
                        // by one.
                        DataTable dt = bmbtheme.Select_con(" where ThemeCon='" + parts[i].Trim().Replace("'", "''") + "'", "");
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            model.ParentID = DataConverter.CLng(dt.Rows[0]["id"]);
                            bmbtheme.GetUpdateNum(model.ParentID, DataConverter.CLng(dt.Rows[0]["TopicNum"]) + 1);
                            dt.Dispose();
                        }
                        else{
                            // With no match, a new theme is created with TopicNum 1, Hot 1 and
                            // Recommon 1, its text passed through BaseClass.CheckInjection. The id
                            // returned by GetInsert becomes the parent.
                            M_MbTheme mt = new M_MbTheme();
                            mt.ThemeCon = BaseClass.CheckInjection(parts[i].Trim());
                            mt.Attention = 0;
                            mt.ClassId = 0;
                            mt.Creater = ull.GetLogin().UserID;
                            mt.CreateTime = DateTime.Now;
                            mt.Hot = 1;
                            mt.IsUse = 0;
                            mt.Recommon = 1;
                            mt.TopicNum = 1;
                            int mtid = bmbtheme.GetInsert(mt);
                            model.ParentID = mtid;

                        }

                    }
                }
            }
            model.Recommend = 0;
            model.Sendto = 0;
            model.Title = "";
            model.TopicClass = 1;
            model.Elect = 0;
            model.SendType = 0;
            model.Start = 1;
            model.TopicType = 0;
            model.ForwardTID = 0;
            model.ForId = 0;
            // After the topic is stored, the user's microblog time is updated. The redirect to a
            // GET means refreshing the page does not resubmit the post.
            tll.GetInsert(model);
            txt_Content.Text = "";
            ull.UpadateMicrob(ull.GetLogin().UserID, DateTime.Now);
            Response.Redirect("MyMicrob.aspx");
        }
        else
        {
            txt_Content.Text = "";
            ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('请输入发表内容！');</script>");
        }
    }
    #endregion
    #region 获取用户头像
    protected string GetUserFace(string username)
    {
        // Resolves the user ID from the name, then loads the base profile. Removing "~" turns an
        // app-relative path such as "~/face.gif" into "/face.gif".
        M_Uinfo mu = ull.GetUserBaseByuserid(ull.GetUserIDByUserName(username).UserID);
        return mu.UserFace.Replace("~", "");
    }
    #endregion

    #region 搜索
    /// <summary>
    /// 搜索
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Navigation happens in the browser through a written script, with the search text
        // URL-encoded into the query.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }
    #endregion
    #region 获取图片
    /// <summary>
    /// 获取图片
    /// </summary>
    /// <param name="url">图片URL</param>
    /// <param name="id">话题ID</param>
    /// <returns></returns>
    public string GetImg(string url, string id)
    {
        // A non-empty URL is wrapped in a link to ThemeVBlog.aspx for the given id; a null or
        // empty URL yields no markup.
        if (!string.IsNullOrEmpty(url))
        {
            return "<a href='ThemeVBlog.aspx?id=" + id + "'><img src='" + url + "'></a>";
        }
        else
        {
            return "";
        }
    }
    #endregion

    #region  获取话题内容
    /// <summary>
    /// 获取话题内容
    /// </summary>
    /// <param name="id">话题ID</param>
    /// <returns></returns>
    public String GetNewTheme(string id)
    {
        // Returns the Content of the first row that Select_ParentID yields for this id, or "" when
        // there is none.
        DataTable dt = tll.Select_ParentID(DataConverter.CLng(id), "0,1", 1);
        if (dt != null && dt.Rows.Count > 0)
        {
            string str = dt.Rows[0]["Content"].ToString();
            dt.Dispose();
            return str;
        }
        return "";
    }
    #endregion
    #region  表情符号
    /// <summary>
    /// 表情符号
    /// </summary>
    /// <param name="id">Mbtopic的ID</param>
    /// <returns></returns>
    protected string ShowIco(string id)
    {
        string content = tll.GetContents(id);
        //表情字符集合
        string str = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif";
        // Entries are separated by '|' and each is "[label],file". Brackets are escaped so each
        // label matches literally as a regex, and every occurrence becomes an image under
        // /App_Themes/Microblog/images/.
        string[] icons = str.Split('|');
        foreach (string s in icons)
        {
            string[] icon = s.Split(',');
            string p = icon[0].Replace("[", "\\[").Replace("]", "\\]");
            string file = icon[1];
            content = Replace(content, p, @"<img src=""/App_Themes/Microblog/images/" + file + @"""/>");//////图片
            Match m = null;
            try
            {
                // Runs inside the icon loop, once per entry. Each pass turns the first remaining
                // [video]...[/video] tag with an http, https or ftp URL into an EMBED, and
                // string.Replace converts every copy of that exact tag.
                Regex reg = new Regex(@"\[video\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\[/video\]", RegexOptions.IgnoreCase);
                m = reg.Match(content);
                if (m.Success)
                {
                    string video = m.Value.Replace("[video]", "").Replace("[/video]", "");
                    string video1 = "<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=" + video + " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file=" + video + "\"></EMBED>";
                    content = content.Replace(m.Value, video1);
                }
            }
            catch (ArgumentException ex)
            {
            }
        }

        return content;
    }
    /// <summary>    
    /// 替换文本    
    /// </summary>    
    /// <param name="content">要搜搜的文本内容</param>    
    /// <param name="fromtxt">被替换的文本</param>    
    /// <param name="totxt">替换后的文本</param>    
    /// <returns></returns>    
    protected string Replace(string content, string fromtxt, string totxt)
    {
        string dist = null;
        try
        {
            // fromtxt is compiled as a regular expression, not matched as plain text. An invalid
            // pattern raises ArgumentException, which is caught, and the method then returns null.
            Regex reg = new Regex(fromtxt);
            dist = reg.Replace(content, totxt);
        }
        catch (ArgumentException ex)
        {
        }
        return dist;
    }

    #endregion
    #region 获取转载链接
    /// <summary>
    /// 获取转载链接
    /// </summary>
    /// <param name="Inputer">被转载发布者ID</param>
    /// <param name="id">被转载TopicID</param>
    /// <returns></returns>
    public String GetLink(string Inputer, string id)
    {
        B_Microb bll = new B_Microb();
        M_UserInfo uif = ull.GetUserByUserID(DataConverter.CLng(Inputer));
        string txt = uif != null ? uif.UserName : "";
        // Links are produced only when B_Microb reports a logged-in user; anonymous visitors get
        // "".
        if (bll.CheckLogin())
        {
            M_Mbtopic mmodel = tll.GetSelect(DataConverter.CLng(id));
            String str = "";
            String strend = "";
            //如果Model不为空
            if (mmodel != null && mmodel.id > 0)
            {
                //如果是转发
                if (mmodel.ForId > 0)
                {
                    //得到转发源
                    M_Mbtopic mmodel1 = tll.GetSelect(mmodel.ForId);
                    //如果转发源不空
                    if (mmodel1 != null && mmodel1.id > 0)
                    {
                        // Content longer than 50 characters after flattening is cut to 50 and
                        // followed by "......"; a 60-character text keeps its first 50.
                        str = "<font color=gray>转发 <strong>" + mmodel1.Inputer + "：</strong>" + (replacebr(mmodel1.Content).Length > 50 ? replacebr(mmodel1.Content).Substring(0, 50) + "......" : replacebr(mmodel1.Content)) + "</font>";
                    }
                    strend = " || @" + mmodel.Inputer + "：" + mmodel.Content + "||";
                }
                else
                {
                    str = "<font color=gray>转发 <strong>" + mmodel.Inputer + "：</strong>" + (replacebr(mmodel.Content).Length > 50 ? replacebr(mmodel.Content).Substring(0, 50) + "......" : replacebr(mmodel.Content)) + "</font>";
                }
            }
            string delstr = "";
            // The delete link is added only when IsUserMircobo for the inputer returns anything
            // other than "1".
            if (tll.IsUserMircobo(Inputer) != "1")
            {
                delstr = @"<a href='javascript:void(0)' onclick=""if(confirm('你确定要删除吗？')){g_del('" + id + @"');}"">删除</a>";
            }

            // Both strings pass through BaseClass.JsArg before being placed in single-quoted
            // addCon arguments. The last argument is '1' for the forward link and '3' for the
            // comment link, and the counts come from the topic's Sendto and Comment.
            return delstr + @" <a href='javascript:void(0)' onclick=""addCon('" + BaseClass.JsArg(replacebr(str)) + @"','" + id + @"','" + BaseClass.JsArg(strend) + @"','1')"" style=""color: #39F""> 转发(" + mmodel.Sendto + @")</a><font color=""#CCCCCC"">|</font><a href='javascript:void(0)' onclick=""addCon('对" + txt + @"说：','" + id + @"','','3')""> 评论(" + mmodel.Comment + ")</a>";
        }
        return "";
    }
    //去掉换行和空格
    private static string replacebr(string content)
    {
        // Removes form feed, newline, carriage return, tab and vertical tab, so the following
        // Replace calls find no '\r' or '\n' left. Ordinary spaces stay.
        string dist = Regex.Replace(content, "[\f\n\r\t\v]", "");
        dist = dist.Replace('\r', '\0');
        dist = dist.Replace('\n', '\0');
        return dist;
    }
    #endregion
    #region 获取微博最新评论

    /// <summary>
    /// 获取微博最新评论
    /// </summary>
    /// <param name="id">微博的ID</param>
    /// <returns></returns>
    public string GetBroads(string id)
    {
        return tll.GetNewBroads(id);
    }
    #endregion
    #region 我的足迹最新内容
    /// <summary>
    /// 我的足迹最新内容
    /// </summary>
    /// <param name="userid">用户ID</param>
    /// <returns></returns>
    public string GetLastMob(string userid)
    {
        M_Mbtopic model = tll.GetSelect_userid(DataConverter.CLng(userid));
        string str = "";
        if (model != null && model.id > 0)
        {
            // Strips EMBED blocks, then keeps at most seven characters plus "..."; "hello world"
            // becomes "hello w...". The pattern's dot does not cross line breaks.
            str = System.Text.RegularExpressions.Regex.Replace(model.Content, "<EMBED(.*?)</EMBED>", "");
            if (str.Length <= 7)
            {
                return str;
            }
            else
            {
                return str.Substring(0, 7) + "...";
            }
        }
        return str;
    }
    #endregion
    #region 微博搜索
    /// <summary>
    /// 微博搜索
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void sear_Click(object sender, ImageClickEventArgs e)
    {
        // Passing users=1 makes Bind leave the user's own ID out of the timeline query.
        Response.Redirect("MyMicrob.aspx?key=" + top_s_input.Value + "&users=1");
    }
    #endregion
    #region 获取用户
    /// <summary>
    ///  获取用户
    /// </summary>
    /// <param name="MbID"></param>
    /// <param name="inputer"></param>
    /// <param name="topictype"></param>
    /// <returns></returns>
    public String GetUserinfo(string MbID, string inputer, string topictype)
    {
        M_UserInfo MbInfo  = ull.GetUserByUserID(DataConverter.CLng(MbID));
        // Falls back to the raw MbID text when no user matches it.
        string mname = (MbInfo==null)?MbID:MbInfo.UserName;
        // Topic type "2" renders "A 对 B 说：" with links to both users; any other type renders a
        // single link labeled with inputer.
        if (topictype == "2")//微语
        {
            //如果是msgTopic以inputer为主
            M_UserInfo InputerInfo = ull.GetUserByUserID(DataConverter.CLng(inputer));
            if (InputerInfo != null)
            {
                return "<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + MbID + "' ><font color='#1A74E2'>" + mname + "</font></a>&nbsp;&nbsp;对&nbsp;&nbsp;<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + InputerInfo.UserID + "' ><font color='#1A74E2'>" + InputerInfo.UserName + "</font></a>&nbsp;&nbsp;说：";
            }
            else
            {
                // When no user matches inputer, its raw value is used both as the link uid and as
                // the label.
                return "<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + MbID + "' ><font color='#1A74E2'>" + mname + "</font></a>&nbsp;&nbsp;对&nbsp;&nbsp;<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + inputer + "' ><font color='#1A74E2'>" + inputer + "</font></a>&nbsp;&nbsp;说：";
            }

        }
        else
        {
            return "<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + MbID + "' ><font color='#1A74E2'>" + inputer + "</font></a>";
        }
    }
    #endregion
    #region 判断备注是否超出
    /// <summary>
    /// 判断备注是否超出
    /// </summary>
    /// <param name="remark"></param>
    /// <returns></returns>
    public string GetRemark(string remark)
    {
        // Remarks longer than seven characters are cut: a 10-character remark becomes its first
        // seven followed by "...".
        if (remark.Length > 7)
        {
            return remark.Substring(0, 7) + "...";
        }
        else
        {
            return remark;
        }
    }
    #endregion
    #region 获取用户粉丝
    public void BindPeo()
    {
        // Binds the accounts returned by GetSelectByFans(10) to Repeater3; a null or empty table
        // leaves it unbound.
        DataTable dt = mll.GetSelectByFans(10);
        if (dt != null && dt.Rows.Count > 0)
        {
            Repeater3.DataSource = dt.DefaultView;
            Repeater3.DataBind();
        }
    }
    #endregion
    #region  获取已关注人数
    /// <summary>
    /// 获取已关注人数
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetAttion(string userid)
    {
        //判断是否已经登录
        if (ull.CheckLogin())
        {
            M_UserInfo mu = ull.GetLogin();
            // An existing friend row between the logged-in user and the target means already
            // followed. Attionss then receives 1 to cancel or 0 to follow, along with both user
            // IDs.
            M_UserFriendTable mut = buserfriend.GetUserFriendByUserIDAndFriendID(mu.UserID, DataConverter.CLng(userid));
            if (mut != null && mut.ID > 0)
            {
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + mu.UserID + ")'>取消关注</a>";
            }
            else
            {
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + mu.UserID + ")'>关注TA</a>";
            }
        }
        return "";
    }
    #endregion
}
