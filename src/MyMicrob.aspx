<%@ Page Language="C#" Inherits="Microb_MyMicrob" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>我的微博</title>
<script type="text/javascript" src="js/microblog.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div>
<asp:Literal ID="liSite" runat="server" /> <a href="Content.aspx">我的首页</a> | <a href="MyMicrob.aspx">我的微博</a> | <a href="Topic.aspx">话题</a> | <a href="Fans.aspx">找人</a> | <a href="TongCheng.aspx">同城</a>
<asp:Literal ID="logtxt" runat="server" />
<asp:TextBox ID="sear_input" runat="server" /><asp:ImageButton ID="ibSearch" runat="server" AlternateText="搜索" OnClick="ibSearch_Click" />
</div>
<div>
<asp:Image ID="userface" runat="server" AlternateText="" /> <asp:Literal ID="lblName" runat="server" /> <asp:Literal ID="lblAddress" runat="server" />
<asp:Literal ID="hfAtt" runat="server" /> <asp:Literal ID="Attention" runat="server" />
<asp:Literal ID="liHfFans" runat="server" /> <asp:Literal ID="Fans" runat="server" />
<asp:Literal ID="liMicb" runat="server" /> <asp:Literal ID="Allnum" runat="server" />
</div>
<div>
有什么新鲜事想告诉大家？ <span id="txtContent"></span>
<asp:TextBox ID="txt_Content" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
<asp:HiddenField ID="txtimages" runat="server" />
<asp:HiddenField ID="txtvidio" runat="server" />
<asp:HiddenField ID="txtmusic" runat="server" />
<asp:Button ID="Button1" runat="server" Text="发布" OnClick="Button1_Click" />
</div>
<div>
<input type="text" id="top_s_input" runat="server" /><asp:ImageButton ID="sear" runat="server" AlternateText="搜索" OnClick="sear_Click" />
<a href="MyMicrob.aspx">全部</a> <a href="MyMicrob.aspx?Type=1">原创</a> <a href="MyMicrob.aspx?Type=2">转发</a> <a href="MyMicrob.aspx?Type=3">图片</a> <a href="MyMicrob.aspx?users=1">我关注的人</a>
</div>
<ul>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<li>
<img src="<%# GetUserFace(Eval("Inputer").ToString()) %>" alt="" />
<%# GetUserinfo(Eval("MbID").ToString(), Eval("Inputer").ToString(), Eval("TopicType").ToString()) %>：<%# ShowIco(Eval("id").ToString()) %>
<div><a href="ShowMicrob.aspx?id=<%# Eval("id") %>"><%# GetTime(Eval("CreateTime").ToString()) %></a> <%# GetLink(Eval("MbID").ToString(), Eval("id").ToString()) %></div>
<div><%# GetBroads(Eval("id").ToString()) %></div>
</li>
</ItemTemplate>
</asp:Repeater>
</ul>
<div id="PageList" runat="server"></div>
<h4>推荐话题</h4>
<ul>
<asp:Repeater ID="repeateTheme" runat="server">
<ItemTemplate>
<li><%# GetImg(Eval("ImgUrl").ToString(), Eval("id").ToString()) %><a href="ThemeVBlog.aspx?id=<%# Eval("id") %>">#<%# HttpUtility.HtmlEncode(Eval("ThemeCon").ToString()) %>#</a> <%# GetNewTheme(Eval("id").ToString()) %></li>
</ItemTemplate>
</asp:Repeater>
</ul>
<h4>推荐用户</h4>
<ul>
<asp:Repeater ID="Repeater2" runat="server">
<ItemTemplate>
<li><img src="<%# GetUserFace(Eval("UserName").ToString()) %>" alt="" /> <%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %> <%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# HttpUtility.HtmlEncode(GetLastMob(Eval("UserID").ToString())) %> <%# GetAttion(Eval("UserID").ToString()) %></li>
</ItemTemplate>
</asp:Repeater>
</ul>
<h4>正在围观我的人</h4>
<ul>
<asp:Repeater ID="Repeater3" runat="server">
<ItemTemplate>
<li><img src="<%# GetUserFace(Eval("UserName").ToString()) %>" alt="" /> <%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %> <%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# HttpUtility.HtmlEncode(GetLastMob(Eval("UserId").ToString())) %> <%# GetAttion(Eval("UserId").ToString()) %></li>
</ItemTemplate>
</asp:Repeater>
</ul>
<h4>热门话题</h4>
<ul>
<asp:Repeater ID="repTheme" runat="server">
<ItemTemplate>
<li><a href="ThemeVBlog.aspx?id=<%# Eval("id") %>">#<%# HttpUtility.HtmlEncode(Eval("ThemeCon").ToString()) %>#</a>(<%# Eval("TopicNum") %>)</li>
</ItemTemplate>
</asp:Repeater>
</ul>
</form>
</body>
</html>
