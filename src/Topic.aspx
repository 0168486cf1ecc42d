<%@ Page Language="C#" Inherits="Weibo_Topic" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>话题</title>
<script type="text/javascript" src="js/microblog.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div id="top">
<asp:Literal ID="liSite" runat="server" /> <asp:Literal ID="logtxt" runat="server" />
<asp:TextBox ID="sear_input" runat="server" /><asp:ImageButton ID="ibSearch" runat="server" AlternateText="搜索" OnClick="ibSearch_Click" />
</div>
<div><a href="Content.aspx">我的首页</a> | <a href="MyMicrob.aspx">我的微博</a> | <a href="Topic.aspx">话题</a> | <a href="Fans.aspx">找人</a> | <a href="TongCheng.aspx">同城</a></div>
<div id="main">
<h3>推荐话题</h3>
<asp:Repeater ID="repeateTheme" runat="server">
<ItemTemplate>
<div class="item"><a href="ThemeVBlog.aspx?id=<%# Eval("id") %>">#<%# Server.HtmlEncode(Eval("ThemeCon").ToString()) %>#</a> <%# GetNewTheme(Eval("id").ToString()) %></div>
</ItemTemplate>
</asp:Repeater>
<h3>热门话题</h3>
<asp:Repeater ID="repHot" runat="server">
<ItemTemplate>
<div class="item">
<%# GetImg(Eval("ImgUrl").ToString(), Eval("id").ToString()) %>
<a href="ThemeVBlog.aspx?id=<%# Eval("id") %>">#<%# Server.HtmlEncode(Eval("ThemeCon").ToString()) %>#</a>(<%# Eval("TopicNum") %>)
<div><%# ShowIco(GetCon(Eval("id").ToString())) %></div>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="PageList" runat="server"></div>
</div>
<div id="side">
<div id="profile">
<asp:Image ID="userface" runat="server" AlternateText="头像" />
<asp:Literal ID="lblName" runat="server" /> <asp:Literal ID="lblAddress" runat="server" />
<div>关注 <asp:Literal ID="Attention" runat="server" /> 粉丝 <asp:Literal ID="Fans" runat="server" /> 微博 <asp:Literal ID="Allnum" runat="server" /></div>
</div>
<h3>推荐用户</h3>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate><div><%# Server.HtmlEncode(Eval("UserName").ToString()) %> <%# GetLastMob(Eval("UserID").ToString()) %> <%# GetAttion(Eval("UserID").ToString()) %></div></ItemTemplate>
</asp:Repeater>
<h3>人气用户</h3>
<asp:Repeater ID="Repeater3" runat="server">
<ItemTemplate><div><%# Server.HtmlEncode(Eval("UserName").ToString()) %> <%# GetLastMob(Eval("UserId").ToString()) %> <%# GetAttion(Eval("UserId").ToString()) %></div></ItemTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
