/*
 * Builds the signed-in user's comment page. On first load it redirects anonymous visitors to
 * Default.aspx, fills the profile panel, and creates a starter microblog record for a user who has
 * none. It then binds one page of comments and two sidebar lists. Bind reads the Type and CurrPage
 * query values, shows seven rows of the comment table per page, and writes numbered links that
 * carry both values back to this page. The public Get* methods each turn one row's id or user id
 * into an HTML or text fragment, looking up the login on their own.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using EvreTix.Model;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Components;


public partial class t_pinglun : System.Web.UI.Page
{
    /// <summary>
    /// Holds the logged-in user after Page_Load, but GetUserName replaces it with whichever user it
    /// last looked up.
    /// </summary>
    protected M_UserInfo userInfo = new M_UserInfo();
    protected B_User ull = new B_User();
    /// <summary>
    /// Replaced further down by the user's stored microblog record, whose Fans and Attention counts
    /// fill the profile panel.
    /// </summary>
    protected M_Microb microb = new M_Microb();
    protected B_Microb mll = new B_Microb();
    protected B_Mbtopic tll = new B_Mbtopic();
    protected B_MbTheme mbtheme = new B_MbTheme();
    protected B_MbComment mbcomment = new B_MbComment();
    protected B_UserFriend buserfriend = new B_UserFriend();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything below runs only on the first GET, so a postback such as the search button
        // keeps the already rendered lists.
        if (!IsPostBack)
        {
            hfAtt.Text = "<a href='/t/Attation.aspx?Type=0&uid=" + ull.GetLogin().UserID + "' >关注</a>";
            liHfFans.Text = "<a href='/t/Attation.aspx?Type=1&uid=" + ull.GetLogin().UserID + "' > 粉丝</a>";
            liMicb.Text = "<a href='/t/userinfo/info_MyWeibo.aspx?uid=" + ull.GetLogin().UserID + "'>微薄</a>";
            // The return keeps the rest of the binding from running for a visitor who is not
            // logged in.
            if (!ull.CheckLogin())
            {
                Response.Redirect("Default.aspx");
                return;
            }
            liSite.Text = "<a href='" + SiteConfig.SiteInfo.SiteUrl + "'>" + SiteConfig.SiteInfo.SiteName + "首页</a>";
            //绑定
            userInfo = ull.GetLogin();
            BindPeo();
            //增加自己的微薄
            if (mll.GetSelectUserid(userInfo.UserID) == null || mll.GetSelectUserid(userInfo.UserID).id <= 0)
            {
                EvreTix.Model.M_Microb newMicrob = new EvreTix.Model.M_Microb();
                newMicrob.UserId = userInfo.UserID;
                newMicrob.Keywords = "";
                newMicrob.MbAdd = "";
                newMicrob.MbContent = "";
                // The title joins the user name, a fixed phrase and the configured site name.
                newMicrob.Mbtitle = userInfo.UserName + "正在使用" + SiteConfig.SiteInfo.SiteName + "微博";
                newMicrob.Record = "";
                newMicrob.Description = "";
                newMicrob.Attention = 0;
                newMicrob.BlogURL = "";
                newMicrob.Certification = 0;
                newMicrob.Comment = 0;
                newMicrob.Elect = 0;
                newMicrob.Fans = 0;
                newMicrob.MicroBoUrl = "";
                newMicrob.Reprinted = 0;
                newMicrob.Start = 1;
                newMicrob.AddTime = DateTime.Now;
                mll.GetInsert(newMicrob);
            }
            //text内容清空
            sear_input.Attributes.Add("onFocus=this.value", "");
            lblName.Text = userInfo.UserName;
            M_Uinfo userBase = ull.GetUserBaseByuserid(userInfo.UserID);
            string HoneyName = "";
            // A non-empty HoneyName is shown in place of the login name; null or "" falls back to
            // UserName, and the chosen name also opens the greeting line.
            if (userBase.HoneyName != null && userBase.HoneyName != "")
            {
                lblName.Text = userBase.HoneyName;
                HoneyName = userBase.HoneyName;
            }
            else
            {
                lblName.Text = userInfo.UserName;
                HoneyName = userInfo.UserName;
            }
            logtxt.Text = HoneyName + "," + GetGreeting() + " [<a href=\"/user/logout.aspx?url=/t/\">退出</a>]";
            userface.ImageUrl = userBase.UserFace;
            // Province and county are HTML-encoded before they are joined into the label text.
            lblAddress.Text = HttpUtility.HtmlEncode(userBase.Province) + "   " + HttpUtility.HtmlEncode(userBase.County);
            microb = mll.GetSelectUserid(userInfo.UserID);
            Fans.Text = microb.Fans.ToString();
            Attention.Text = microb.Attention.ToString();
            Allnum.Text = mll.Select_Unum(userInfo.UserName).ToString();
            //绑定评论
            int type;
            // A missing or empty Type means 0; any other text goes through DataConverter.CLng, and
            // Bind treats every non-zero result like 1.
            if (string.IsNullOrEmpty(Request.QueryString["Type"]))
            {
                type = 0;
            }
            else
            {
                type = DataConverter.CLng(Request.QueryString["Type"]);
            }
            Bind(type);
            BindThemeHot();
        }
    }


    /// <summary>
    /// 绑定
    /// </summary>
    /// <param name="type">搜索为0 访问为1</param>
    private void Bind(int type)
    {
        // Comments of this type are marked read for the current user before they are selected for
        // display.
        mbcomment.UpdateIsRead(ull.GetLogin().UserID,1,type);
        int CPage;
        // CurrPage is a 1-based page number; values of zero or less show the first page, and
        // values past the end show the last.
        CPage = DataConverter.CLng(Request.QueryString["CurrPage"]);
        // The raw Type text is URL-encoded once and appended to every page link, so paging keeps
        // the same list.
        string typeParam = HttpUtility.UrlEncode(Request.QueryString["Type"]);
        DataTable dt = new DataTable();
        if (type == 0)
        {
            dt = mbcomment.GetSelectByUserAndType(ull.GetLogin().UserID, 0, -1);
        }
        else
        {
            dt = mbcomment.GetSelectByUserAndType(ull.GetLogin().UserID, 1, -1);
        }
        if (dt != null && dt.Rows.Count > 0)
        {
            PagedDataSource pageds = new PagedDataSource();
            pageds.DataSource = dt.DefaultView;
            pageds.AllowPaging = true;
            pageds.PageSize = 7;
            // Page count rounds up: 15 rows at 7 per page gives 15 / 7 = 2 with remainder 1, so
            // zsl becomes 3.
            int yushu = dt.Rows.Count % pageds.PageSize;
            int zsl = dt.Rows.Count / pageds.PageSize;
            if (yushu > 0)
            {
                zsl++;
            }
            // Clamps the request to a zero-based index: with 3 pages, CurrPage 0 gives index 0,
            // CurrPage 2 gives index 1, and CurrPage 5 gives index 2.
            if (CPage <= 0)
            {
                pageds.CurrentPageIndex = 0;
            }
            else if (CPage >= zsl)
            {
                pageds.CurrentPageIndex = zsl - 1;
            }
            else
            {

                pageds.CurrentPageIndex = CPage - 1;

            }
            repHot.DataSource = pageds;
            repHot.DataBind();
            PageList.InnerHtml = "";
            //上一页
            if (pageds.CurrentPageIndex > 0)
            {
                PageList.InnerHtml += "<div class='pagelist' style='width:75px'><a href='pinglun.aspx?CurrPage=" + pageds.CurrentPageIndex + "&Type=" + typeParam + "' >上一页</a></div>";

            }
            //前页数
            if (pageds.CurrentPageIndex < 5 || pageds.PageCount <= 10)
            {

                for (int j = 1; j <= 10; j++)
                {
                    if (j <= pageds.PageCount)
                    {

                            if (j == pageds.CurrentPageIndex + 1)
                            {
                                PageList.InnerHtml += "<div class='pagelistCurr'><a href='pinglun.aspx?CurrPage=" + j + "&Type=" + typeParam + "' >" + j.ToString() + "</a></div>";

                            }

                            else
                            {
                                PageList.InnerHtml += "<div class='pagelist'><a href='pinglun.aspx?CurrPage=" + j + "&Type=" + typeParam + "' >" + j.ToString() + "</a></div>";

                            }

                    }
                }
            }
            else
            {
                PageList.InnerHtml += "<div class='pagelist'><a href='pinglun.aspx?CurrPage=1&Type=" + typeParam + "' >1</a></div>";
                PageList.InnerHtml += "<div class='pagesh'>...</div>";
                // Otherwise page 1 and an ellipsis come first, then a window from index-3 to
                // index+6 in 1-based numbers. For index 7 that is pages 4 to 13, capped at
                // PageCount. The index is at least 5 here, so the window starts at page 2 or later
                // and never repeats page 1.
                for (int j = pageds.CurrentPageIndex - 3; j <= pageds.CurrentPageIndex + 6; j++)
                {
                    if (j <= pageds.PageCount)
                    {
                        if (j == pageds.CurrentPageIndex + 1)
                        {
                            PageList.InnerHtml += "<div class='pagelistCurr'><a href='pinglun.aspx?CurrPage=" + j + "&Type=" + typeParam + "' >" + j.ToString() + "</a></div>";

                        }

                        else
                        {
                            PageList.InnerHtml += "<div class='pagelist'><a href='pinglun.aspx?CurrPage=" + j + "&Type=" + typeParam + "' >" + j.ToString() + "</a></div>";

                        }

                    }
                }
            }
            // Each page but the last gets a next link; index + 2 converts the zero-based current
            // index to the following 1-based page.
            if (pageds.CurrentPageIndex != pageds.PageCount - 1)
            {
                PageList.InnerHtml += "<div class='pagelist' style='width:75px'><a href='pinglun.aspx?CurrPage=" + (pageds.CurrentPageIndex + 2) + "&Type=" + typeParam + "' >下一页</a></div>";

            }
            dt.Dispose();
        }
    }
    //绑定右侧热门
    private void BindThemeHot()
    {
        // Only the first page of seven rows is bound, because no page index is set on this pager.
        DataTable dt = ull.HouseUser(7);
        if (dt != null)
        {
            PagedDataSource pg = new PagedDataSource();
            pg.AllowPaging = true;
            pg.PageSize = 7;
            pg.DataSource = dt.DefaultView;
            Repeater1.DataSource = pg;
            Repeater1.DataBind();
            dt.Dispose();
        }
    }

    /// <summary>
    /// Hours 13–19 give afternoon, 6–11 morning, 12 noon, 20–22 evening, and 23 or 0–5 fall to the
    /// last branch. DateTime.Now is read again in each test.
    /// </summary>
    protected string GetGreeting()
    {
        if (DateTime.Now.Hour > 12 && DateTime.Now.Hour <= 19)
        {
            return ("下午好");
        }
        else if (DateTime.Now.Hour < 12 && DateTime.Now.Hour > 5)
        {
            return ("上午好");
        }
        else if (DateTime.Now.Hour == 12)
        {
            return ("中午好");
        }
        else if (DateTime.Now.Hour < 23 && System.DateTime.Now.Hour > 19)
        {
            return ("晚上好");
        }
        else
        {
            return ("凌晨好");
        }
    }
    protected void ibSearch_Click(object sender, ImageClickEventArgs e)
    {
        // The search text is URL-encoded into the query and the browser is sent on by an emitted
        // script instead of a server redirect.
        Response.Write("<script>location.href='Search.aspx?key=" + Server.UrlEncode(sear_input.Text) + "';</script>");
    }

    /// <summary>
    /// 获取最后一个贴子内容
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetLastMob(string userid)
    {
        // Looks up the last topic for the user id. It strips EMBED blocks with a case-sensitive
        // regex, which cannot span newlines because it runs without the Singleline option. A
        // 10-character result becomes its first 7 characters plus "...". With no topic it returns
        // "".
        M_Mbtopic model = tll.GetSelect_userid(DataConverter.CLng(userid));
        string content = "";
        if (model != null && model.id > 0)
        {
            content = Regex.Replace(model.Content, "<EMBED(.*?)</EMBED>", "");
            if (content.Length <= 7)
            {
                return content;
            }
            else
            {
                return content.Substring(0, 7) + "...";
            }
        }
        else
        {
            return content;
        }
    }


    /// <summary>
    /// 根据用户id获取用户名
    /// </summary>
    /// <param name="userid"></param>
    /// <returns></returns>
    public string GetUserName(string userid)
    {
        // Also overwrites the page-level userInfo field with the user found here.
        userInfo = ull.GetUserByUserID(DataConverter.CLng(userid));
        return userInfo.UserName;
    }


    public string GetLink(string id, string userid)
    {
        string link = "";
        // A clickable delete link appears only when the row's userid converts to the logged-in
        // user's id; everyone else sees grey text. Reply is always offered.
        if (ull.GetLogin() != null && ull.GetLogin().UserID > 0 && ull.GetLogin().UserID == DataConverter.CLng(userid))
        {
            link = "<a href='javascript:void(0)' onclick='Delping(" + id + ")'>删除</a>&nbsp;&nbsp;|&nbsp;&nbsp;<a href='javascript:void(0)' onclick=\"Show('" + id + "')\">回复</a>";
        }
        else
        {
            link = "<font color='gray'>删除</font>&nbsp;&nbsp;|&nbsp;&nbsp;<a href='javascript:void(0)' onclick=\"Show('" + id + "')\">回复</a>";
        }
        return link;
    }


    /// <summary>
    /// 获取关联微博
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetBords(string id)
    {
        // Builds the quoted context shown under a comment. For Type 0 with an existing topic it
        // quotes the topic; in every other case it quotes the parent comment named by ParentID.
        M_MbComment comment = mbcomment.GetSelect(DataConverter.CLng(id));
        M_Mbtopic microBlog = tll.GetSelect(comment.TipId);
        string owner = "";
        if (comment != null && comment.ID > 0)
        {
            //type0是微博 1是评论
            if (comment.Type == 0 && microBlog != null && microBlog.id > 0)
            {
                // The author is shown as "我" when the topic's Inputer matches the current login
                // name. A user found by that name gets a profile link; otherwise the plain name is
                // shown.
                if (ull.GetLogin() != null && ull.GetLogin().UserID > 0 && microBlog.Inputer == ull.GetLogin().UserName)
                {
                    owner = "我";
                }
                else
                {
                    M_UserInfo uinfo = ull.GetUserIDByUserName(microBlog.Inputer);
                    if (uinfo != null && uinfo.UserID > 0)
                    {
                        owner = "<a href='UserInfo/info_MyWeibo.aspx?uid=" + uinfo.UserID + "'>" + microBlog.Inputer + "</a>";
                    }
                    else
                    {
                        owner = microBlog.Inputer;
                    }
                }
                return "<div style=\"border:1px solid #999;margin-left:5px;width:80%; padding:5px;float:right\"> <ul class=\"ullist\" style=\"margin-top:3px\"><li  style=\"width:100%; float:left\">&nbsp;&nbsp;评论" + owner + "的微博：" + microBlog.Content + "</li>";
            }
            // Also reached for Type 0 when the topic lookup returns nothing or a non-positive id.
            M_MbComment parentComment = mbcomment.GetSelect(comment.ParentID);
            if (parentComment != null && ull.GetLogin() != null && ull.GetLogin().UserID > 0 && parentComment.UserId == ull.GetLogin().UserID)
            {
                owner = "我";
            }
            else
            {
                owner = "<a href='UserInfo/info_MyWeibo.aspx?uid=" + parentComment.UserId + "'>" + ull.GetUserByUserID(parentComment.UserId).UserName + "</a>";
            }
            return "<div style=\"border:1px solid #999;margin-left:5px;width:80%; padding:5px;float:right\"> <ul class=\"ullist\" style=\"margin-top:3px\"><li  style=\"width:100%; float:left\">&nbsp;&nbsp;回复" + owner + "的评论：" + parentComment.Content + "</li>";
        }
        else
            return "";
    }


    /// <summary>
    /// 获取备注
    /// </summary>
    /// <param name="remark"></param>
    /// <returns></returns>
    public string GetRemark(string remark)
    {
        // Cuts remarks longer than 7 characters: a 9-character remark becomes its first 7 plus
        // "...".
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
        // The repeater is bound only when the call for 10 returns rows, so an empty result leaves
        // it with no data.
        DataTable dt = mll.GetSelectByFans(10);
        if (dt != null && dt.Rows.Count > 0)
        {
            Repeater3.DataSource = dt.DefaultView;
            Repeater3.DataBind();
        }
    }

    /// <summary>
    /// Returns an unfollow link (first script argument 1) when a friend record links the current
    /// user to userid, and a follow link (argument 0) otherwise. It returns "" when nobody is
    /// logged in.
    /// </summary>
    public string GetAttion(string userid)
    {
        if (ull.CheckLogin())
        {
            M_UserInfo user = ull.GetLogin();
            EvreTix.Model.M_UserFriendTable userFriend = buserfriend.GetUserFriendByUserIDAndFriendID(user.UserID, DataConverter.CLng(userid));
            if (userFriend != null && userFriend.ID > 0)
            {
                return "<a href='javascript:void(0)'  onclick='Attionss(1," + userid + ",2," + user.UserID + ")'>取消关注</a>";
            }
            else
            {
                return "<a href='javascript:void(0)' onclick='Attionss(0," + userid + ",2," + user.UserID + ")'>关注TA</a>";
            }
        }
        else
            return "";
    }

}
