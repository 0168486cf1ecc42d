/// <summary>
/// Renders the page for a single microblog post chosen by the query-string id, plus the side
/// panels: top users, city topics, popular people and themes. All work in Page_Load runs only on a
/// first request, never on a postback. For a logged-in visitor it first makes sure the user has a
/// microblog record, creating a default one if needed, and shows a greeting. It then loads the
/// post, fills the emoticon-expanded body and the forward/comment links, and binds the paged list
/// of posts that forward it (BindMyMicrob) along with the side repeaters. BindMyMicrob reads the
/// same id from the query string again rather than receiving it from Page_Load. The remaining
/// helpers return HTML fragments; GetLink, GetAttion and GetLastMob build per-row links and
/// previews from a user or post id.
/// </summary>
public class t_ShowMicrob : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    protected System.Web.UI.WebControls.Repeater repHotCity;

    protected System.Web.UI.WebControls.ImageButton ibSearch;

    protected System.Web.UI.WebControls.TextBox sear_input;

    protected System.Web.UI.WebControls.Repeater Repeater1;

    protected System.Web.UI.WebControls.Repeater repTheme;

    protected System.Web.UI.WebControls.Repeater Repeater3;

    protected System.Web.UI.WebControls.Literal liSite;

    protected System.Web.UI.WebControls.Literal logtxt;

    protected System.Web.UI.WebControls.Image Image1;

    protected System.Web.UI.WebControls.Literal bTopic;

    protected System.Web.UI.WebControls.Literal liLink;

    protected System.Web.UI.WebControls.Literal liCom;

    protected System.Web.UI.WebControls.Literal liSendto;

    protected System.Web.UI.WebControls.Repeater MicrobList;

    protected System.Web.UI.HtmlControls.HtmlGenericControl PageList;

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Exposes the request's profile cast to DefaultProfile; the cast throws if the context holds
    /// another profile type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected EvreTix.Model.M_UserInfo userInfo = new EvreTix.Model.M_UserInfo();

    /// <summary>
    /// User business object used for login checks and for looking up users and their profiles by id
    /// or name.
    /// </summary>
    protected EvreTix.BLL.B_User ull = new EvreTix.BLL.B_User();

    protected EvreTix.Model.M_Microb microb = new EvreTix.Model.M_Microb();

    /// <summary>
    /// Microblog-account business object: the per-user record, the login check in GetLink, and the
    /// most-followed list.
    /// </summary>
    protected EvreTix.BLL.B_Microb mll = new EvreTix.BLL.B_Microb();

    /// <summary>
    /// Post (topic) business object: single posts, their contents, forwards and a user's latest
    /// post.
    /// </summary>
    protected EvreTix.BLL.B_Mbtopic tll = new EvreTix.BLL.B_Mbtopic();

    protected EvreTix.BLL.B_MbTheme bmbtheme = new EvreTix.BLL.B_MbTheme();

    protected EvreTix.BLL.B_UserFriend buserfriend = new EvreTix.BLL.B_UserFriend();

    protected EvreTix.BLL.B_WBUser wbUser = new EvreTix.BLL.B_WBUser();

    protected void Page_Load(object sender, System.EventArgs e) {
        // Binding happens only on the first request; on a postback such as the search click, the
        // controls keep their view state and nothing below reruns.
        if ((this.IsPostBack == false)) {
            this.liSite.Text = (("<a href=\'" 
                        + (EvreTix.Components.SiteConfig.SiteInfo.SiteUrl + ("\'>" 
                        + (EvreTix.Components.SiteConfig.SiteInfo.SiteName + "首页</a>")))));
            // Stays empty for anonymous visitors and is only filled from the profile's County,
            // falling back to a fixed city further down.
            string CurrentCity = "";
            if (this.ull.CheckLogin()) {
                EvreTix.Model.M_UserInfo userInfo = this.ull.GetLogin();
                // A missing record is either a null result or one whose id is zero or less; in
                // that case a default record is inserted so the user always has one after this
                // visit.
                if (((this.mll.GetSelectUserid(userInfo.UserID) == null) 
                            || (this.mll.GetSelectUserid(userInfo.UserID).id <= 0))) {
                    EvreTix.Model.M_Microb microb = new EvreTix.Model.M_Microb();
                    microb.UserId = userInfo.UserID;
                    microb.Keywords = "";
                    microb.MbAdd = "";
                    microb.MbContent = "";
                    // The title combines the user name with the site name; every counter starts at
                    // 0 and Start at 1.
                    microb.Mbtitle = (userInfo.UserName + ("正在使用" 
                                + (EvreTix.Components.SiteConfig.SiteInfo.SiteName + "微博")));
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
                    this.mll.GetInsert(microb);
                }
                EvreTix.Model.M_Uinfo info = this.ull.GetUserBaseByuserid(userInfo.UserID);
                CurrentCity = info.County;
                string username = "";
                // The nickname is preferred when it is non-blank; Trim assumes HoneyName itself is
                // not null.
                if ((string.IsNullOrEmpty(info.HoneyName.Trim()) != true)) {
                    username = info.HoneyName;
                }
                else {
                    username = userInfo.UserName;
                }
                this.logtxt.Text = (username 
                            + ("," + (this.GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]")));
            }
            // CLng turns a missing or non-numeric id into a number that is passed straight to
            // GetSelect; every post-specific control below is filled only if that lookup returns a
            // post.
            int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
            EvreTix.Model.M_Mbtopic microBlog = this.tll.GetSelect(id);
            if ((microBlog != null)) {
                EvreTix.Model.M_UserInfo uinfo = this.ull.GetUserIDByUserName(microBlog.Inputer);
                if ((uinfo != null)) {
                    EvreTix.Model.M_Uinfo userBase = this.ull.GetUserBaseByuserid(uinfo.UserID);
                    this.Image1.ImageUrl = userBase.UserFace;
                }
                // The body is re-read by id inside ShowIco, which turns emoticon codes into images
                // and [video] tags into embeds.
                this.bTopic.Text = this.ShowIco(microBlog.id.ToString());
                this.liSendto.Text = microBlog.Sendto.ToString();
                // The forward list is bound only when the post exists, so PageList stays empty for
                // an unknown id.
                this.BindMyMicrob();
                string view = "";
                string cotent = "";
                // For a forward, view quotes the original post and cotent carries " || @" plus
                // this post's author and text, so a re-forward keeps the chain. For an original
                // post, view quotes the post itself and cotent stays empty. Quoted text over 50
                // characters is cut: a 60-character post shows its first 50 characters followed by
                // "......".
                if ((microBlog.ForId > 0)) {
                    EvreTix.Model.M_Mbtopic originalMicroBlog = this.tll.GetSelect(microBlog.ForId);
                    if (((originalMicroBlog != null) 
                                && (microBlog.id > 0))) {
                        view = (("<font color=gray>转发 <strong>" 
                                    + (originalMicroBlog.Inputer 
                                    + ("：</strong>" 
                                    + ((originalMicroBlog.Content.Length > 50) ? (originalMicroBlog.Content.Substring(0, 50) + "......") : originalMicroBlog.Content)))) 
                                    + "</font>");
                    }
                    cotent = ((" || @" 
                                + (microBlog.Inputer + ("：" + microBlog.Content))));
                }
                else {
                    view = (("<font color=gray>转发 <strong>" 
                                + (microBlog.Inputer 
                                + ("：</strong>" 
                                + ((microBlog.Content.Length > 50) ? (microBlog.Content.Substring(0, 50) + "......") : microBlog.Content)))) 
                                + "</font>");
                }
                // MbID is resolved as a user id to name the person in the comment prompt; an
                // unknown id leaves the name empty.
                EvreTix.Model.M_UserInfo author = this.ull.GetUserByUserID(microBlog.MbID);
                string user = ((author != null) ? author.UserName : "");
                // Both links call addCon(view, id, content, mode) with mode '1' for forwarding and
                // '3' for commenting. The string arguments go through JsArg because they land
                // inside a quoted JavaScript string inside an HTML attribute. id is an int and is
                // inserted as is.
                this.liLink.Text = (("<a href=\'javascript:void(0)\' onclick=\"addCon(\'" 
                            + (JsArg(view) 
                            + ("\',\'" 
                            + (id 
                            + ("\',\'" 
                            + (JsArg(cotent) 
                            + "\',\'1\')\" style=\"color: #39F\"> 转发</a><font color=\"#CCCCCC\">|</font><a href=\'javascript:void(0)\' onclick=\"addCon(\'对" 
                            + (JsArg(user) + "说：\',\'" 
                            + (id + "\',\'\',\'3\')\"  style=\"color: #39F\"> 评论</a>")))))))) 
                            + "");
                // The button passes the post's MbID, ForId and id to the client-side g_Dile
                // handler.
                this.liCom.Text = ((" <input id=\'btnCom_" 
                            + (id 
                            + ("\' type=\'button\' value=\'转发\' onclick=\"g_Dile(\'" 
                            + (microBlog.MbID 
                            + ("\',\'" 
                            + (microBlog.ForId 
                            + ("\',\'" 
                            + (id + "\')\" />")))))))) 
                            + "");
            }
            // A PagedDataSource with page size 7 whose index is never changed, so only the first
            // seven rows of the table are shown.
            System.Data.DataTable hottb = this.ull.HouseUser(7);
            if ((hottb != null)) {
                System.Web.UI.WebControls.PagedDataSource objPds = new System.Web.UI.WebControls.PagedDataSource();
                objPds.AllowPaging = true;
                objPds.PageSize = 7;
                objPds.DataSource = hottb.DefaultView;
                this.Repeater1.DataSource = objPds;
                this.Repeater1.DataBind();
                // Disposing after DataBind is fine because binding has already enumerated the rows
                // into repeater items.
                hottb.Dispose();
            }
            // An anonymous visitor, or a profile without a county, gets the fixed default city.
            if ((CurrentCity == "")) {
                CurrentCity = "南昌";
            }
            this.BindCityHot(CurrentCity);
            this.BindPeo();
            this.BindTheme();
        }
    }

    /// <summary>
    /// Lists the posts whose ForId equals the current id, seven per page, and writes
    /// previous/number/next links into PageList as raw HTML.
    /// </summary>
    private void BindMyMicrob() {
        // The URL's CurrPage is one-based, while CurrentPageIndex is zero-based; the clamp below
        // maps between them.
        int CurrPage = EvreTix.Common.DataConverter.CLng(Request.QueryString["CurrPage"]);
        System.Web.UI.WebControls.PagedDataSource objPds = new System.Web.UI.WebControls.PagedDataSource();
        int id = EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]);
        System.Data.DataTable dt = this.tll.Select_ForId(id);
        if (((dt != null) 
                    && (dt.Rows.Count > 0))) {
            objPds.DataSource = dt.DefaultView;
            objPds.AllowPaging = true;
            objPds.PageSize = 7;
            // Ceiling division: 20 rows give 2 full pages plus a remainder of 6, so pageCount is
            // 3.
            int remainder = (dt.Rows.Count % objPds.PageSize);
            int pageCount = (dt.Rows.Count / objPds.PageSize);
            if ((remainder > 0)) {
                pageCount = (pageCount + 1);
            }
            // Out-of-range pages are clamped rather than rejected. With 3 pages, CurrPage 0 or
            // absent gives index 0, CurrPage 2 gives index 1, and CurrPage 5 gives index 2, the
            // last page.
            if ((CurrPage <= 0)) {
                objPds.CurrentPageIndex = 0;
            }
            else {
                if ((CurrPage >= pageCount)) {
                    objPds.CurrentPageIndex = (pageCount - 1);
                }
                else {
                    objPds.CurrentPageIndex = (CurrPage - 1);
                }
            }
            this.MicrobList.DataSource = objPds;
            this.MicrobList.DataBind();
            this.PageList.InnerHtml = "";
            // The zero-based current index equals the one-based number of the previous page, so on
            // index 2 the link points to CurrPage=2.
            if ((objPds.CurrentPageIndex > 0)) {
                this.PageList.InnerHtml = (this.PageList.InnerHtml + ("<div class=\'pagelist\' style=\'width:65px\'><a href=\'ShowMicrob.aspx?CurrPage=" 
                                + (objPds.CurrentPageIndex + ("&id=" 
                                + (id + "\' >上一页</a></div>")))));
            }
            // Near the start (index under 5), or when there are at most 10 pages, the links are
            // pages 1 to 10, capped at PageCount, with the current page styled as pagelistCurr.
            if (((objPds.CurrentPageIndex < 5) 
                        || (objPds.PageCount <= 10))) {
                for (int i = 1; (i <= 10); i++) {
                    if ((i <= objPds.PageCount)) {
                        if ((i == (objPds.CurrentPageIndex + 1))) {
                            this.PageList.InnerHtml = (this.PageList.InnerHtml + ("<div class=\'pagelistCurr\'><a href=\'ShowMicrob.aspx?CurrPage=" 
                                            + (i.ToString() + ("&id=" 
                                            + (id + ("\' >" 
                                            + (i.ToString() + "</a></div>")))))));
                        }
                        else {
                            this.PageList.InnerHtml = (this.PageList.InnerHtml + ("<div class=\'pagelist\'><a href=\'ShowMicrob.aspx?CurrPage=" 
                                            + (i.ToString() + ("&id=" 
                                            + (id + ("\' >" 
                                            + (i.ToString() + "</a></div>")))))));
                        }
                    }
                }
            }
            else {
                // Further in, the links are page 1, an ellipsis, then pages from index−3 to
                // index+6, capped at PageCount. For example, index 7 (page 8) of 20 shows 1 … 4–13
                // with 8 highlighted.
                this.PageList.InnerHtml = (this.PageList.InnerHtml + ("<div class=\'pagelist\'><a href=\'ShowMicrob.aspx?CurrPage=1&&id=" 
                                + (id + "\' >1</a></div>")));
                this.PageList.InnerHtml = (this.PageList.InnerHtml + "<div class=\'pagesh\'>...</div>");
                for (int i = (objPds.CurrentPageIndex - 3); (i <= (objPds.CurrentPageIndex + 6)); i++) {
                    if ((i <= objPds.PageCount)) {
                        if ((i == (objPds.CurrentPageIndex + 1))) {
                            this.PageList.InnerHtml = (this.PageList.InnerHtml + ("<div class=\'pagelistCurr\'><a href=\'ShowMicrob.aspx?CurrPage=" 
                                            + (i.ToString() + ("&id=" 
                                            + (id + ("\' >" 
                                            + (i.ToString() + "</a></div>")))))));
                        }
                        else {
                            this.PageList.InnerHtml = (this.PageList.InnerHtml + ("<div class=\'pagelist\'><a href=\'ShowMicrob.aspx?CurrPage=" 
                                            + (i.ToString() + ("&id=" 
                                            + (id + ("\' >" 
                                            + (i.ToString() + "</a></div>")))))));
                        }
                    }
                }
            }
            // Shown on every page except the last; index+2 is the next page's one-based number.
            if ((objPds.CurrentPageIndex != (objPds.PageCount - 1))) {
                this.PageList.InnerHtml = (this.PageList.InnerHtml + ("<div class=\'pagelist\' style=\'width:65px\'><a href=\'ShowMicrob.aspx?CurrPage=" 
                                + ((objPds.CurrentPageIndex + 2) + ("&id=" 
                                + (id + "\' >下一页</a></div>")))));
            }
            dt.Dispose();
        }
    }

    /// <summary>
    /// Binds the top 10 themes ordered by attention; the 0 and -1 arguments are passed through
    /// unchanged, and nothing is bound if the table is null or empty.
    /// </summary>
    private void BindTheme() {
        System.Data.DataTable dt = this.bmbtheme.SelectOrderAtten(10, 0, -1);
        if (((dt != null) 
                    && (dt.Rows.Count > 0))) {
            this.repTheme.DataSource = dt.DefaultView;
            this.repTheme.DataBind();
            dt.Dispose();
        }
    }

    /// <summary>
    /// Returns a preview of the user's latest post: EMBED blocks are stripped first so video markup
    /// does not count toward the length. Then 7 characters are kept, so a 10-character post becomes
    /// its first 7 plus "...". No post gives an empty string.
    /// </summary>
    public string GetLastMob(string userid) {
        EvreTix.Model.M_Mbtopic MicroBlog = this.tll.GetSelect_userid(EvreTix.Common.DataConverter.CLng(userid));
        string mcontent = "";
        if (((MicroBlog != null) 
                    && (MicroBlog.id > 0))) {
            // The pattern is non-greedy and case-sensitive, and without Singleline it only removes
            // an embed that sits on one line.
            mcontent = System.Text.RegularExpressions.Regex.Replace(MicroBlog.Content, "<EMBED(.*?)</EMBED>", "");
            if ((mcontent.Length <= 7)) {
                return mcontent;
            }
            return (mcontent.Substring(0, 7) + "...");
        }
        return mcontent;
    }

    /// <summary>
    /// Expands the stored post content for display: each code in FaceList becomes an image from the
    /// Microblog theme folder, and [video]URL[/video] becomes a Flash embed of that URL.
    /// </summary>
    protected string ShowIco(string id) {
        string message = this.tll.GetContents(id);
        string FaceList = "[呵呵],smile.gif|[嘻嘻],tooth.gif|[哈哈],laugh.gif|[爱你],love.gif|[泪],sad.gif|[晕],dizzy.gif|[困],sleepy.gif|[汗],sweat.gif|[怒],angry.gif|[哼],hate.gif|[抓狂],crazy.gif|[蛋糕],cake.gif|[咖啡],cafe_org.gif|[伤心],unheart.gif|[下雨],rain.gif|[猪头],pig.gif|[月亮],moon.gif|[冰棍],ice.gif|[帽子],hat_org.gif|[干杯],cheer.gif|[礼花],bingo_org.gif|[微风],wind_org.gif|[雨伞],umb_org.gif|[电视机],tv_org.gif|[星],star_org.gif|[话筒],star_org.gif|[音乐],music_org.gif|[电影],movie_org.gif|[唱歌],ktv_org.gif|[房子],house_org.gif|[足球],football.gif|[阴天],dark_org.gif";
        // Entries are separated by '|' and each splits on ',' into a code and an image file name.
        string[] aFaceList = FaceList.Split('|');
        foreach (string t in aFaceList) {
            string[] aFace = t.Split(',');
            // Brackets are escaped because Replace treats the code as a regular expression, where
            // [..] would otherwise be a character class.
            string faceCode = aFace[0].Replace("[", "\\[").Replace("]", "\\]");
            string faceImage = aFace[1];
            message = this.Replace(message, faceCode, ("<img src=\"/App_Themes/Microblog/images/" 
                            + (faceImage + "\"  />")));
            System.Text.RegularExpressions.Match _match = null;
            try {
                // This match runs once per emoticon entry, and each pass converts the first
                // remaining video tag, replacing every identical occurrence. Converted text no
                // longer contains [video], so later passes move on to the next distinct tag.
                System.Text.RegularExpressions.Regex exp = new System.Text.RegularExpressions.Regex("\\[video\\](?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\\?[A-Z0-9+&@#/%=~_|!:,.;]*)?\\[/video\\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                _match = exp.Match(message);
                if (_match.Success) {
                    string url = _match.Value.Replace("[video]", "").Replace("[/video]", "");
                    string embedHtml = ((("<br /><EMBED class=embedCL type=application/x-shockwave-flash pluginspage=http://www.macromedia.com/go/getflashplayer src=" 
                                    + (url + " allowFullScreen=\"true\" quality=\"high\" width=\"360px\" height=\"280px\" FlashVars=\"vcastr_file=" 
                                    + (url + "\"></EMBED>")))));
                    message = message.Replace(_match.Value, embedHtml);
                }
            }
            catch (System.ArgumentException) {
            }
        }
        return message;
    }

    /// <summary>
    /// Regex-based replace of every match of fromtxt. If the pattern is invalid, the
    /// ArgumentException is swallowed and null is returned instead of the content.
    /// </summary>
    protected string Replace(string content, string fromtxt, string totxt) {
        string strText = null;
        try {
            System.Text.RegularExpressions.Regex exp = new System.Text.RegularExpressions.Regex(fromtxt);
            strText = exp.Replace(content, totxt);
        }
        catch (System.ArgumentException) {
        }
        return strText;
    }

    /// <summary>
    /// Resolves a user name to an id, then to the profile's face path. The "~" is stripped so an
    /// app-relative path such as "~/a.gif" becomes "/a.gif". A failed lookup at any step throws.
    /// </summary>
    protected string GetUserFace(string username) {
        return this.ull.GetUserBaseByuserid(this.ull.GetUserIDByUserName(username).UserID).UserFace.Replace("~", "");
    }

    /// <summary>
    /// Builds the action links for one post row. Anonymous visitors get an empty string. When
    /// IsUserMircobo returns "1", the links are forward and comment, each with its count. Otherwise
    /// the visitor gets a delete link with a confirm prompt plus a forward count.
    /// </summary>
    public string GetLink(string userid, string id) {
        EvreTix.Model.M_UserInfo author = this.ull.GetUserByUserID(EvreTix.Common.DataConverter.CLng(userid));
        string user = ((author != null) ? author.UserName : "");
        if (mll.CheckLogin()) {
            // Assigned only in the forward-and-comment branch, so the count shown beside the
            // delete link is 0.
            int forcommed = 0;
            if ((this.tll.IsUserMircobo(userid) == "1")) {
                EvreTix.Model.M_Mbtopic microBlog = this.tll.GetSelect(EvreTix.Common.DataConverter.CLng(id));
                //評論條數
                int Comment = microBlog.Comment;
                string view = "";
                string cotent = "";
                if (((microBlog != null) 
                            && (microBlog.id > 0))) {
                    // The same view/cotent rules as in Page_Load: a forward quotes its original
                    // and chains " || @author：text", while an original post quotes itself, with
                    // 50-character truncation.
                    if ((microBlog.ForId > 0)) {
                        EvreTix.Model.M_Mbtopic originalMicroBlog = this.tll.GetSelect(microBlog.ForId);
                        if (((originalMicroBlog != null) 
                                    && (originalMicroBlog.id > 0))) {
                            forcommed = originalMicroBlog.Sendto;
                            view = (("<font color=gray>转发 <strong>" 
                                        + (originalMicroBlog.Inputer 
                                        + ("：</strong>" 
                                        + ((originalMicroBlog.Content.Length > 50) ? (originalMicroBlog.Content.Substring(0, 50) + "......") : originalMicroBlog.Content)))) 
                                        + "</font>");
                        }
                        cotent = ((" || @" 
                                    + (microBlog.Inputer + ("：" + microBlog.Content))));
                    }
                    else {
                        view = (("<font color=gray>转发 <strong>" 
                                    + (microBlog.Inputer 
                                    + ("：</strong>" 
                                    + ((microBlog.Content.Length > 50) ? (microBlog.Content.Substring(0, 50) + "......") : microBlog.Content)))) 
                                    + "</font>");
                    }
                }
                // The forward count is the post's own Sendto, and the comment count links to the
                // comment page by the numeric id.
                return ("<a href=\'javascript:void(0)\' onclick=\"addCon(\'" 
                            + (JsArg(view) 
                            + ("\',\'" 
                            + (JsArg(id) 
                            + ("\',\'" 
                            + (JsArg(cotent) 
                            + ("\',\'1\')\"> 转发(<a href=\'ShowMicrob.aspx?id=" 
                            + (microBlog.id 
                            + ("\'>" 
                            + (microBlog.Sendto 
                            + ("</a>)</a>&nbsp;<font color=\"#CCCCCC\">|</font><a href=\'javascript:void(0)\' onclick=\"addCon(\'对" 
                            + (JsArg(user) 
                            + ("说：\',\'" 
                            + (JsArg(id) 
                            + ("\',\'\',\'3\')\"> 评论</a><a href=\'/t/Comment.aspx?Id=" 
                            + (EvreTix.Common.DataConverter.CLng(id) 
                            + ("\' >(" 
                            + (Comment + ")</a>"))))))))))))))))) 
                            + "");
            }
            else {
                // g_del receives the id escaped by JsArg; the id in the href is
                // HTML-attribute-encoded.
                return (("<a href=\'javascript:void(0)\' onclick=\"if(confirm(\'你确定要删除吗？\')){g_del(\'" 
                            + (JsArg(id) 
                            + ("\');}\">删除</a>" 
                            + ("&nbsp;&nbsp;&nbsp;<font color=\"#CCCCCC\">|</font><font color=\"#999999\"> 转发(<a href=\'ShowMicrob.aspx?id=" 
                            + (System.Web.HttpUtility.HtmlAttributeEncode(id) 
                            + ("\'><font color=\"#999999\">" 
                            + (forcommed + "</font></a>)</font>"))))))) 
                            + "");
            }
        }
        return "";
    }

    /// <summary>
    /// JavaScript encoding comes first because the browser decodes the HTML attribute before
    /// running the script. The result is therefore a valid JS string literal once the attribute's
    /// entities are undone.
    /// </summary>
    private static string JsArg(string value) {
        return System.Web.HttpUtility.HtmlAttributeEncode(System.Web.HttpUtility.JavaScriptStringEncode(value));
    }

    /// <summary>
    /// Formats as month, day, two non-breaking spaces, then hour:minute without zero padding, so
    /// 09:07 on 5 March renders as 3月5日 9:7.
    /// </summary>
    protected string GetTimeFormat(string datetimes) {
        System.DateTime dt = EvreTix.Common.DataConverter.CDate(datetimes);
        return (dt.Month 
                    + ("月" 
                    + (dt.Day 
                    + ("日&nbsp;&nbsp;" 
                    + (dt.Hour 
                    + (":" + dt.Minute))))));
    }

    /// <summary>
    /// Only "0" gets the first label; any other value, including null, is labelled as coming from a
    /// mobile phone.
    /// </summary>
    public string GetTypes(string Type) {
        if ((Type == "0")) {
            return "来自者吧";
        }
        return "来自手机";
    }

    /// <summary>
    /// Redirects on the client by writing a script to the response; the search text is URL-encoded
    /// into the key parameter of Search.aspx.
    /// </summary>
    protected void ibSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        Response.Write(("<script>location.href=\'Search.aspx?key=" 
                        + (Server.UrlEncode(this.sear_input.Text) + "\';</script>")));
    }

    /// <summary>
    /// Picks a greeting by the server's current hour: 6–11 morning, 12 noon, 13–19 afternoon, 20–22
    /// evening, and 0–5 or 23 the early-hours greeting.
    /// </summary>
    protected string GetGreeting() {
        if ((System.DateTime.Now.Hour > 12)) {
            if ((System.DateTime.Now.Hour <= 19)) {
                return "下午好";
            }
        }
        if ((System.DateTime.Now.Hour < 12)) {
            if ((System.DateTime.Now.Hour > 5)) {
                return "上午好";
            }
        }
        if ((System.DateTime.Now.Hour == 12)) {
            return "中午好";
        }
        if ((System.DateTime.Now.Hour < 23)) {
            if ((System.DateTime.Now.Hour > 19)) {
                return "晚上好";
            }
        }
        return "凌晨好";
    }

    /// <summary>
    /// Binds the 10 accounts with the most fans to Repeater3, skipping a null or empty result.
    /// </summary>
    public void BindPeo() {
        System.Data.DataTable data = this.mll.GetSelectByFans(10);
        if (((data != null) 
                    && (data.Rows.Count > 0))) {
            this.Repeater3.DataSource = data.DefaultView;
            this.Repeater3.DataBind();
        }
    }

    /// <summary>
    /// Binds up to 8 topics for the given city; unlike the other panels, an empty but non-null
    /// table is still bound.
    /// </summary>
    private void BindCityHot(string DefaultCity) {
        System.Data.DataTable dt = this.bmbtheme.SelectCity(DefaultCity, 8);
        if ((dt != null)) {
            this.repHotCity.DataSource = dt.DefaultView;
            this.repHotCity.DataBind();
            dt.Dispose();
        }
    }

    /// <summary>
    /// For a logged-in visitor, returns an unfollow link if a friend row links them to userid,
    /// otherwise a follow link. Attionss receives 1 or 0 respectively, then userid, 2 and the
    /// visitor's id. Anonymous visitors get an empty string.
    /// </summary>
    public string GetAttion(string userid) {
        if (this.ull.CheckLogin()) {
            EvreTix.Model.M_UserInfo userinfo = this.ull.GetLogin();
            EvreTix.Model.M_UserFriendTable myfriend = this.buserfriend.GetUserFriendByUserIDAndFriendID(userinfo.UserID, EvreTix.Common.DataConverter.CLng(userid));
            if (((myfriend != null) 
                        && (myfriend.ID > 0))) {
                return ("<a href=\'javascript:void(0)\'  onclick=\'Attionss(1," 
                            + (userid 
                            + (",2," 
                            + (userinfo.UserID + ")\'>取消关注</a>"))));
            }
            else {
                return ("<a href=\'javascript:void(0)\' onclick=\'Attionss(0," 
                            + (userid 
                            + (",2," 
                            + (userinfo.UserID + ")\'>关注TA</a>"))));
            }
        }
        return "";
    }
}
