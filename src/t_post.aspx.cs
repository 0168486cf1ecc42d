/*
 * Handles a small post form: on submit it saves the text as a new microblog entry linked to a
 * #topic#, then calls the client-side success() function. Page_Load clears the MicroLogin session
 * value on every request and wires the text box's client events on the first load. Posting follows
 * the same topic rules as the city page, but the text is only passed through BaseClass.Htmlcode
 * and no media fields are read.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Common;
public class t_post : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected TextBox txt_Content;
    protected Button Button1;
    protected HtmlForm form1;
    protected B_Microb mbll = new B_Microb();
    protected B_User ull = new B_User();
    protected M_Microb binfos = new M_Microb();
    protected B_Mbtopic tll = new B_Mbtopic();
    protected B_MbTheme bmbtheme = new B_MbTheme();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs before the postback check, so the value is cleared on first loads and form
        // submissions alike.
        Session["MicroLogin"] = null;
       
        if (!IsPostBack)
        {
           Page_Inits();
        }
    }
    protected void Page_Inits()
    {
        // Every listed client event calls showinput(), which must be defined by the page's script.
        txt_Content.Attributes.Add("onmousemove", "javascript:showinput();");
        txt_Content.Attributes.Add("oninit", "javascript:showinput();");
        txt_Content.Attributes.Add("onkeyup", "javascript:showinput();");
        txt_Content.Attributes.Add("onkeydown", "javascript:showinput();");
        txt_Content.Attributes.Add("onload", "javascript:showinput();");
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Posting requires a user ID above zero; otherwise an alert is shown and nothing is saved.
        if (ull.GetLogin() == null||ull.GetLogin().UserID <= 0)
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

            // The raw text is run through Htmlcode before storing and before the '#' topic split.
            string microboContent = BaseClass.Htmlcode(txt_Content.Text);//发表的微博内容
            chuanins.Content = microboContent;
            chuanins.CreateIP = scanbll.IPLocation();//发表微博的IP
            chuanins.CreateTime = DateTime.Now;//发表时间
            chuanins.Inputer = ull.GetLogin().UserName;//发表用户名
            chuanins.MbID = ull.GetLogin().UserID;//发表对象ID
            chuanins.ParentID = 0;//关联ID
            // Odd indexes after splitting on '#' are topics. For example, "a #b# c" gives index 1
            // = "b". Pieces containing '@' are ignored, and the last topic found sets ParentID.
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
                        DataTable dt_ = bmbtheme.Select_con(" where ThemeCon='" + arr[i].Trim().Replace("'", "''") + "'", "");
                        if (dt_ != null && dt_.Rows.Count > 0)//如果存在则将此话题对应ID取出
                            chuanins.ParentID = DataConverter.CLng(dt_.Rows[0]["id"]);
                        else//否则添加一个新的话的题存将话题对应的ID
                        {
                            M_MbTheme minfo = new M_MbTheme();
                            // A new topic is stored with the trimmed text and TopicNum 1, and its
                            // returned ID becomes ParentID.
                            minfo.ThemeCon = arr[i].Trim();
                            minfo.Attention = 0;
                            minfo.ClassId = 0;
                            minfo.Creater = ull.GetLogin().UserID;
                            minfo.CreateTime = DateTime.Now;
                            minfo.Hot = 0;
                            minfo.IsUse = 0;
                            minfo.Recommon = 0;
                            minfo.TopicNum = 1;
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
            tll.GetInsert(chuanins);//添加一条微博
            txt_Content.Text = "";
            // The form stays on the page after posting; the client script success() is registered
            // instead of redirecting.
            this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>success();</script>");
        }
        else
        {
            txt_Content.Text = "";
            this.ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('请输入发表内容！');</script>");
        }
    }
}
