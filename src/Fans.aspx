<%@ Page Language="C#" Inherits="t_Fans" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>找人</title>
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
<a href="Attation.aspx?Type=0&amp;uid=<%= GetUserIds() %>">关注</a> <asp:Literal ID="Attention" runat="server" />
<a href="Attation.aspx?Type=1&amp;uid=<%= GetUserIds() %>">粉丝</a> <asp:Literal ID="Fans" runat="server" />
微博 <asp:Literal ID="Allnum" runat="server" />
</div>
<ul>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<li>
<img src="<%# GetUserFace(Eval("UserId").ToString()) %>" alt="" />
<a href="Attation.aspx?Type=0&amp;uid=<%# Eval("UserId") %>"><%# HttpUtility.HtmlEncode(GetUserName(Eval("UserId").ToString())) %></a>
<%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %>
关注 <%# GetAttioninfo(Eval("UserId").ToString(), "1") %> 粉丝 <%# GetAttioninfo(Eval("UserId").ToString(), "0") %>
<%# HttpUtility.HtmlEncode(GetLastMob(Eval("UserId").ToString())) %>
<span style="display:<%# getShow(Eval("UserId").ToString(), "0") %>"><a href="javascript:void(0)" onclick="Attionss(0,<%# Eval("UserId") %>,2,<%# GetUserIds() %>)">关注TA</a></span>
<span style="display:<%# getShow(Eval("UserId").ToString(), "1") %>"><%# GetAttion(Eval("UserId").ToString()) %></span>
<%# GetTime(Eval("AddTime").ToString()) %>
</li>
</ItemTemplate>
</asp:Repeater>
</ul>
<div id="PageList" runat="server"></div>
<h4>推荐用户</h4>
<ul>
<asp:Repeater ID="Repeater2" runat="server">
<ItemTemplate>
<li><img src="<%# GetUserFace(Eval("UserID").ToString()) %>" alt="" /> <%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %> <%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# HttpUtility.HtmlEncode(GetLastMob(Eval("UserID").ToString())) %> <%# GetAttion(Eval("UserID").ToString()) %></li>
</ItemTemplate>
</asp:Repeater>
</ul>
<h4>正在围观我的人</h4>
<ul>
<asp:Repeater ID="Repeater3" runat="server">
<ItemTemplate>
<li><img src="<%# GetUserFace(Eval("UserId").ToString()) %>" alt="" /> <%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %> <%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# HttpUtility.HtmlEncode(GetLastMob(Eval("UserId").ToString())) %> <%# GetAttion(Eval("UserId").ToString()) %></li>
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
