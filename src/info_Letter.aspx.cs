/*
 * Renders a signed-in user's microblog page and supplies the HTML-building helpers its data-bound
 * lists use. Page_Load sends anonymous visitors to Default.aspx. Otherwise it makes sure the user
 * has a microblog record, fills the profile panel and counters, and binds several lists:
 * recommended users, hot themes, the user's own paged topics and their labels. The shared microb
 * field is replaced twice during the load, and the counts are read only after the record is known
 * to exist. The public and protected string helpers take raw column values as strings and return
 * ready-to-insert HTML: emoticons and video embeds, relative times, user and follow links, and
 * label links.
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
using EvreTix.Model;
using EvreTix.BLL;
using System.Text.RegularExpressions;

public partial class Microb_info_Letter : System.Web.UI.Page
{
    protected M_UserInfo userInfo = new M_UserInfo();
    protected B_User ull = new B_User();
    /// <summary>
    /// Holds the current user's microblog record once Page_Load reassigns it, first with a freshly
    /// built default when none is stored and then with the stored row.
    /// </summary>
    protected M_Microb microb = new M_Microb();
    protected B_Microb mll = new B_Microb();
    protected B_Mbtopic tll = new B_Mbtopic();
    protected B_MbTheme mbtheme = new B_MbTheme();
    protected B_UserFriend buserfriend = new B_UserFriend();
    protected B_WBUser wbUser = new B_WBUser();

    protected void Page_Load(object sender, EventArgs e)
    {
        hfAtt.Text = "<a href='/t/Attation.aspx?Type=0&uid=" + microb.UserId + "' >关注</a>";
        liHfFans.Text = "<a href='/t/Attation.aspx?Type=1&uid=" + microb.UserId + "' > 粉丝</a>";
        liMicb.Text = "<a href='/t/userinfo/info_MyWeibo.aspx?uid=" + microb.UserId + "'>微薄</a>";
        liSite.Text = "<a href='" + EvreTix.Components.SiteConfig.SiteInfo.SiteUrl + "'>" + EvreTix.Components.SiteConfig.SiteInfo.SiteName + "首页</a>";

        // Response.Redirect ends the response, so nothing below runs for a visitor who is not
        // signed in.
        if (!ull.CheckLogin())
        {
            Response.Redirect("Default.aspx");
        }
        else
        {
            BindPeo();

            EvreTix.Model.M_UserInfo Uinfo = ull.GetLogin();
            //如果发微博的人没有发过微博.直接授权他发微博
            if (mll.GetSelectUserid(Uinfo.UserID) == null || mll.GetSelectUserid(Uinfo.UserID).id <= 0)
            {
                #region
                microb = new M_Microb();
                microb.UserId = Uinfo.UserID;
                microb.Keywords = "";
                microb.MbAdd = "";
                microb.MbContent = "";
                microb.Mbtitle = Uinfo.UserName + "正在使用" + EvreTix.Components.SiteConfig.SiteInfo.SiteName + "微博";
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
                microb.AddTime = System.DateTime.Now;
                mll.GetInsert(microb);
                #endregion
            }
            // Keeps the signed-in user's ID in the hfid control's Value.
            hfid.Value = Uinfo.UserID.ToString();
            M_Uinfo infou = ull.GetUserBaseByuserid(Uinfo.UserID);
            string strName = "";
            // The profile nickname (HoneyName) wins when it is non-null and non-empty. Otherwise
            // the login name is shown.
            if (infou.HoneyName != null && infou.HoneyName != "")
            {
                lblName.Text = infou.HoneyName;
                strName = infou.HoneyName;
            }
            else
            {
                lblName.Text = Uinfo.UserName;
                strName = Uinfo.UserName;
            }
            // The name is HTML-encoded before it is put into markup. The logout link returns to
            // /t/ afterwards.
            logtxt.Text = HttpUtility.HtmlEncode(strName) + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";
            // Overwrites the unencoded name set just above with the encoded one.
            lblName.Text = HttpUtility.HtmlEncode(strName);

            if (labQQ.Text == null && BirthDay.Text == null && lbqMSN.Text == null)
            {
                p123.Visible = true;
            }
            else
            {
                p123.Visible = false;
                labQQ.Text = "QQ:" + infou.QQ;
                BirthDay.Text = "生日:" + infou.BirthDay;
                lbqMSN.Text = "MSN:" + infou.MSN;
            }

            // Reloaded from the store so Fans and Attention show the saved counters, including the
            // zeros of a row inserted above.
            microb = mll.GetSelectUserid(Uinfo.UserID);
            Fans.Text = microb.Fans.ToString();
            Attention.Text = microb.Attention.ToString();
            Allnum.Text = mll.Select_Unum(Uinfo.UserName).ToString();

            // Seven rows are requested and the page size is 7. CurrentPageIndex is never set, so
            // the repeater shows the first page only, at most 7 rows.
            DataTable dt = ull.HouseUser(7);
            if (dt != null)
            {
                PagedDataSource myPDS = new PagedDataSource();
                myPDS.AllowPaging = true;
                myPDS.PageSize = 7;
                myPDS.DataSource = dt.DefaultView;
                Repeater1.DataSource = myPDS;
                Repeater1.DataBind();
                dt.Dispose();
            }
            BindTheme();
            BindMyMicrob();
            // Runs after BindMyMicrob, so the topic list bound above is fetched before this update
            // is made.
            tll.UpdateTopicByisRead(ull.GetLogin().UserName, 1);
            // Looks the microblog ID up again rather than reusing microb, then loads that record's
            // labels.
            int MicrobID = mll.GetSelectUserid(Uinfo.UserID).id;
            DataTable dttbq = wbUser.GetBiaoQianById(MicrobID);
            if (dttbq != null && dttbq.Rows.Count > 0)
            {
                string s = "";
                // Only the last row's BiaoQian survives the loop, so visibility depends on that
                // row alone. With a null or empty table neither panel's visibility is touched.
                foreach (DataRow dr in dttbq.Rows)
                {
                    s = dr["BiaoQian"].ToString();
                }
                if (s == "")
                {
                    lables.Visible = false;
                    labless.Visible = true;
                }
                else
                {
                    lables.Visible = true;
                    labless.Visible = false;
                    dlBiaoQian.DataSource = dttbq;
                    dlBiaoQian.DataBind();
                    dttbq.Dispose();
                }
            }
        }
    }

    private void BindTheme()
    {
        //==================================绑定热门主题================
        DataTable dtTheme = mbtheme.SelectOrderAtten(10, 0, -1);
        if (dtTheme != null && dtTheme.Rows.Count > 0)
        {
            repTheme.DataSource = dtTheme.DefaultView;
            repTheme.DataBind();
            dtTheme.Dispose();
        }
    }
    #region 微博
    //==============添加图片================
    protected string ShowIco(string id)
    {
        // The content is loaded here by topic ID, not taken from the bound row, and then rewritten
        // in place.
        string content = tll.GetContents(id);
        // Each entry is "code,file". Splitting on '|' gives 32 pairs, and every pass of the loop
        // below handles one pair.
        string[] strarray = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif".Split('|');
        foreach (string s in strarray)
        {
            string[] sarray = s.Split(',');
            // Brackets are escaped so the code matches literally as a regex. For example, "[呵呵]"
            // becomes "\[呵呵\]" and is replaced everywhere by an img tag for smile.gif.
            string r = sarray[0].Replace("[", "\\[").Replace("]", "\\]");
            string sr = sarray[1];
            content = Replace(content, r, "<img src=\"/App_Themes/Microblog/images/" + sr + "\"  />");
            Match m = null;
            try
            {
                // Runs inside the emoticon loop, and each pass turns the first remaining
                // [video]URL[/video] into an embed. Identical copies of that tag are replaced
                // together, so up to 32 distinct video tags are converted. Matching ignores case.
                // The host may contain only letters, digits, dots and hyphens.
                Regex reg = new Regex(@"\[video\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\[/video\]", RegexOptions.IgnoreCase);
                m = reg.Match(content);
                if (m.Success)
                {
                    // The bare URL is used both as the embed src and as the vcastr_file flash
                    // variable.
                    string v = m.Value.Replace("[video]", "").Replace("[/video]", "");
                    string embedHtml = "<br /><EMBED class=embedCL type=application/x-shockwave-flash" +
                              " pluginspage=http://www.macromedia.com/go/getflashplayer" +
                              " src=" + v + " allowFullScreen=\"true\"" +
                              " quality=\"high\"" +
                              " width=\"360px\"" +
                              " height=\"280px\"" +
                              " FlashVars=\"vcastr_file=" + v + "\"></EMBED>";
                    content = content.Replace(m.Value, embedHtml);
                }
            }
            catch (ArgumentException)
            {
            }
        }
        return content;
    }

    /// <summary>
    /// Treats fromtxt as a regex pattern, not literal text. It returns null when the pattern is
    /// invalid or content is null, because ArgumentNullException derives from the caught
    /// ArgumentException.
    /// </summary>
    protected string Replace(string content, string fromtxt, string totxt)
    {
        string newcontent = null;
        try
        {
            Regex reg = new Regex(fromtxt);
            newcontent = reg.Replace(content, totxt);
        }
        catch (ArgumentException)
        {
        }
        return newcontent;
    }
    private void BindMyMicrob()
    {
        // CurrPage is 1-based. Missing or non-numeric values convert to 0 and land on the first
        // page.
        int currPage = DataConverter.CLng(Request.QueryString["CurrPage"]);
        PagedDataSource pdsContents = new PagedDataSource();
        EvreTix.Model.M_UserInfo Uinfo = ull.GetLogin();
        int type = DataConverter.CLng(Request.QueryString["Type"]);
        DataTable dtContents = new DataTable();
        // Type 0 loads topics for the user name with the argument 3. Any other Type loads by user
        // ID. Every pager link carries Type forward so the same list stays selected.
        if (type == 0)
        {
            dtContents = tll.Select_Topic(Uinfo.UserName, 3);
        }
        else
        {
            dtContents = tll.Select_UserTop(Uinfo.UserID);
        }

        if (dtContents != null && dtContents.Rows.Count > 0)
        {
            pdsContents.DataSource = dtContents.DefaultView;
            pdsContents.AllowPaging = true;
            pdsContents.PageSize = 7;
            // Ceiling division for the page count. For example, 15 rows at 7 per page gives 2 with
            // remainder 1, so 3 pages.
            int remainder = dtContents.Rows.Count % pdsContents.PageSize;
            int result = dtContents.Rows.Count / pdsContents.PageSize;
            if (remainder > 0)
            {
                result++;
            }
            // Clamps the requested page. With 3 pages, CurrPage 0 or below maps to index 0,
            // CurrPage 3 or above maps to index 2, and CurrPage 2 maps to index 1.
            if (currPage <= 0)
            {
                pdsContents.CurrentPageIndex = 0;
            }
            else if (currPage >= result)
            {
                pdsContents.CurrentPageIndex = result - 1;
            }
            else
            {
                pdsContents.CurrentPageIndex = currPage - 1;
            }

            MicrobList.DataSource = pdsContents;
            MicrobList.DataBind();
            PageList.InnerHtml = "";
            if (pdsContents.CurrentPageIndex > 0)
            {
                // CurrentPageIndex is 0-based, so used as a 1-based CurrPage it already names the
                // previous page. At index 2 the link asks for page 2.
                PageList.InnerHtml += "<div class='pagelist' style='width:65px'><a href='info_Letter.aspx?CurrPage=" + pdsContents.CurrentPageIndex + "&Type=" + type + "' >上一页</a></div>"; //上一页
            }
            // With 10 or fewer pages, or before the sixth page, the pager lists pages 1 to 10,
            // capped at PageCount.
            if (pdsContents.CurrentPageIndex < 5 || pdsContents.PageCount <= 10)//判断如果当前页大于5时.左侧才显示
            {
                for (int i = 1; i <= 10; i++)
                {
                    if (i <= pdsContents.PageCount)
                    {
                        if (i == pdsContents.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='info_Letter.aspx?CurrPage=" + i.ToString() + "&Type=" + type + "' >" + i.ToString() + "</a></div>"; //选中页
                        }
                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='info_Letter.aspx?CurrPage=" + i.ToString() + "&Type=" + type + "' >" + i.ToString() + "</a></div>";
                        }
                    }
                }
            }
            else
            {
                PageList.InnerHtml += "<div class='pagelist'><a href='info_Letter.aspx?CurrPage=1&Type=" + type + "' >1</a></div>";// 首页
                PageList.InnerHtml += "<div class='pagesh'>...</div>";
                // Far from the start, the pager shows "1", an ellipsis, and a window from the
                // 0-based index minus 3 to the index plus 6, capped at PageCount. At index 7 of 20
                // pages it lists 4 to 13, with 8 highlighted.
                for (int i = pdsContents.CurrentPageIndex - 3; i <= pdsContents.CurrentPageIndex + 6; i++)
                {
                    if (i <= pdsContents.PageCount)
                    {
                        if (i == pdsContents.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='info_Letter.aspx?CurrPage=" + i.ToString() + "&Type=" + type + "' >" + i.ToString() + "</a></div>"; //选中页
                        }
                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='info_Letter.aspx?CurrPage=" + i.ToString() + "&Type=" + type + "' >" + i.ToString() + "</a></div>";
                        }
                    }


                }
            }
            // Index plus 2 is the 1-based number of the following page. The link is omitted on the
            // last page.
            if (pdsContents.CurrentPageIndex != pdsContents.PageCount - 1)
            {
                PageList.InnerHtml += "<div class='pagelist' style='width:65px'><a href='info_Letter.aspx?CurrPage=" + (pdsContents.CurrentPageIndex + 2).ToString() + "&Type=" + type + "' >下一页</a></div>"; //下一页
            }
            dtContents.Dispose();
        }
    }
    #endregion

    protected string GetGreeting()
    {
        // Hours 6–11 give morning, 12 gives noon, 13–19 give afternoon and 20–22 give evening.
        // Hours 0–5 and 23 fall through to the small-hours greeting.
        return (((System.DateTime.Now.Hour <= 12) || (System.DateTime.Now.Hour > 19)) ? ((DateTime.Now.Hour < 12) && (DateTime.Now.Hour > 5)) ? "上午好" : ((DateTime.Now.Hour == 12) ? "中午好" : ((DateTime.Now.Hour < 23) && (System.DateTime.Now.Hour > 19)) ? "晚上好" : "凌晨好") : "下午好");
    }
    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // The search box text is URL-encoded into the key parameter, and the redirect is done by a
        // written script rather than on the server.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }
    //取最新微博
    public string GetLastMob(string userid)
    {
        EvreTix.Model.M_Mbtopic topic = tll.GetSelect_userid(DataConverter.CLng(userid));
        string strc = "";
        if (topic != null && topic.id > 0)
        {
            // Embed blocks are removed before truncating so a preview does not cut one open. Text
            // over 7 characters keeps its first 7 plus "...", and a user with no topic gets "".
            strc = System.Text.RegularExpressions.Regex.Replace(topic.Content, "<EMBED(.*?)</EMBED>", "");
            if (strc.Length > 7)
            {
                return strc.Substring(0, 7) + "...";
            }
            else
            {
                return strc;
            }
        }
        else
        {
            return strc;
        }
    }
    public string GetUserinfo(string MbID, string inputer, string topictype, string ForwardTID)
    {
        EvreTix.Model.M_UserInfo Uinfo = ull.GetUserByUserID(DataConverter.CLng(MbID));
        // Falls back to showing the raw MbID when no user has that ID.
        string UserName = HttpUtility.HtmlEncode(Uinfo == null ? MbID : Uinfo.UserName);
        string inputerText = HttpUtility.HtmlEncode(inputer);
        // For topic type "3", list Type 0 words the entry from the reader's side as "X replied to
        // you" or "X said to you". Other Types word it as "you replied to Y" or "you said to Y". A
        // positive ForwardTID selects the reply wording.
        if (topictype == "3")
        {
            if (DataConverter.CLng(Request.QueryString["Type"]) == 0)
            {
                if (DataConverter.CLng(ForwardTID) > 0)
                {
                    return "<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + Uinfo.UserID + "' ><font color='#1A74E2'>" + UserName + "</font></a>&nbsp;&nbsp;回复您";
                }
                else
                {
                    return "<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + Uinfo.UserID + "' ><font color='#1A74E2'>" + UserName + "</font></a>&nbsp;&nbsp;对您说";
                }
            }
            else
            {
                // The recipient is looked up by name. If no account matches, the encoded raw name
                // is shown without a profile link.
                EvreTix.Model.M_UserInfo UserBase = ull.GetUserByName(inputer);
                if (UserBase != null && UserBase.UserID > 0)
                {
                    if (DataConverter.CLng(ForwardTID) > 0)
                        return "您回复&nbsp;&nbsp;<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + UserBase.UserID + "' ><font color='#1A74E2'>" + HttpUtility.HtmlEncode(UserBase.UserName) + "</font></a>";
                    else
                        return "您对&nbsp;&nbsp;<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + UserBase.UserID + "' ><font color='#1A74E2'>" + HttpUtility.HtmlEncode(UserBase.UserName) + "</font></a>说";
                }
                else
                {
                    if (DataConverter.CLng(ForwardTID) > 0)
                        return "您回复&nbsp;&nbsp;" + inputerText;
                    else
                        return "您对&nbsp;&nbsp;" + inputerText + "说";
                }
            }
        }
        else
        {
            // Other topic types link the encoded inputer name to the MbID profile.
            return "<a href='/t/UserInfo/info_MyWeibo.aspx?uid=" + HttpUtility.UrlEncode(MbID) + "' ><font color='#1A74E2'>" + inputerText + "</font></a>";
        }
    }
    protected string GetTime(string times)
    {
        DateTime MostDate = EvreTix.Common.DataConverter.CDate(times);
        string dateDiff = null;
        TimeSpan ts1 = new TimeSpan(MostDate.Ticks);
        TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
        // Duration makes the gap absolute, so a time in the future is described like one equally
        // far in the past.
        TimeSpan ts = ts1.Subtract(ts2).Duration();
        dateDiff = GetDayDiff(ref MostDate, ref dateDiff, ref ts);
        return dateDiff;
    }
    /// <summary>
    /// Of the ref parameters, only dateDiff is assigned, and it is also the return value.
    /// </summary>
    protected string GetDayDiff(ref DateTime MostDate, ref string dateDiff, ref TimeSpan ts)
    {

        if (ts.Days == 0)
        {
            // Under 24 hours but on another calendar date still reads as yesterday. A post at
            // 23:50 seen at 00:20 shows "yesterday 23:50", not "30 minutes ago".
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
            // These checks all run in order, so the highest threshold reached wins. 1 day gives
            // yesterday, 2 gives the day before, 3 to 6 give "N days ago", and 7 or more always
            // reads "seven days ago".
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
    public string GetLink(string id)
    {
        // Reply calls the page script SelectLet with the ID. Delete calls g_del only after a
        // confirm dialog.
        return "<a href='javascript:void(0)' onclick=\"SelectLet('" + id + "')\">回复</a> | <a href='javascript:void(0)' onclick=\"if(confirm('确定要删除?')){g_del('" + id + "');}\">删除</a>";
    }
    public string GetBord(string forwordID)
    {
        // Builds a bordered quote of the forwarded topic with its author's profile link. It
        // returns "" when the ID does not resolve to a topic.
        EvreTix.Model.M_Mbtopic topic = tll.GetSelect(DataConverter.CLng(forwordID));
        if (topic != null && topic.id > 0)
        {
            EvreTix.Model.M_UserInfo Uinfo = ull.GetUserByUserID(topic.MbID);
            string UserName = HttpUtility.HtmlEncode(Uinfo != null ? Uinfo.UserName : topic.MbID.ToString());
            // The author name is encoded, but the topic content is inserted exactly as stored.
            return "<div style=\"border:1px solid #999;margin-left:5px;width:90%; padding:5px;\"><a href=\"/t/UserInfo/info_MyWeibo.aspx?uid=" + topic.MbID + "\">" + UserName + "</a>：&nbsp;&nbsp;" + topic.Content + "</div>";
        }
        else
        {
            return "";
        }
    }
    public string GetRemark(string remark)
    {
        // Expects a non-null string, since Length is read directly. It keeps the first 7
        // characters plus "...".
        if (remark.Length > 7)
        {
            return remark.Substring(0, 7) + "...";
        }
        else
        {
            return remark;
        }
    }
    public void BindPeo()
    {
        // Binds up to 10 users ranked through GetSelectByFans, and only when rows come back.
        DataTable dtPeo = mll.GetSelectByFans(10);
        if (dtPeo != null && dtPeo.Rows.Count > 0)
        {
            Repeater3.DataSource = dtPeo.DefaultView;
            Repeater3.DataBind();
        }
    }
    public string GetAttion(string userid)
    {
        if (ull.CheckLogin())
        {
            EvreTix.Model.M_UserInfo Uinfo = ull.GetLogin();
            // A friend row from the signed-in user to userid means they already follow. The link
            // then offers unfollow with Attionss mode 1, and otherwise follow with mode 0.
            // Visitors who are not signed in get "".
            EvreTix.Model.M_UserFriendTable userF = buserfriend.GetUserFriendByUserIDAndFriendID(Uinfo.UserID, DataConverter.CLng(userid));
            if (userF != null && userF.ID > 0)
            {
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + Uinfo.UserID + ")'>取消关注</a>";
            }
            else
            {
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + Uinfo.UserID + ")'>关注TA</a>";
            }
        }
        else
        {
            return "";
        }
    }
    public string GetCont(string lables)
    {
        string s = "";
        if (!string.IsNullOrEmpty(lables))
        {
            // Empty pieces are skipped, so "a,,b" yields two label links. Each key is URL-encoded
            // and then attribute-encoded for the href, and the visible text is HTML-encoded.
            string[] result = lables.Split(',');  //定义一个分隔符
            if (result != null && result.Length > 0)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    if (!string.IsNullOrEmpty(result[i]))
                    {
                        s += "<span class='lables'><a href='Search.aspx?key=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(result[i])) + "&Types=lab&type=2'>" + HttpUtility.HtmlEncode(result[i]) + "</a>&nbsp;&nbsp;&nbsp;&nbsp;</span>";
                    }
                }
            }
        }
        return s;
    }
}
