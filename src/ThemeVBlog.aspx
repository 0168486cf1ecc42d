<%@ Page Language="C#" Inherits="Microb_ThemeVBlog" %>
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
<div id="theme">
<h2>#<asp:Literal ID="liTheme" runat="server" />#</h2>
共 <asp:Literal ID="liCondi" runat="server" /> 条微博
<a href="javascript:void(0)" onclick="g_Theme(0,<%= EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]) %>)">关注该话题</a> |
<a href="javascript:void(0)" onclick="g_Theme(1,<%= EvreTix.Common.DataConverter.CLng(Request.QueryString["id"]) %>)">取消关注</a> |
<a href="javascript:void(0)" onclick="clickhuati()">参与该话题</a>
</div>
<div id="post">
<span id="txtContent"></span>
<asp:TextBox ID="txt_Content" runat="server" TextMode="MultiLine" />
<asp:HiddenField ID="txtimages" runat="server" />
<asp:HiddenField ID="txtvidio" runat="server" />
<asp:HiddenField ID="txtmusic" runat="server" />
<asp:Button ID="Button1" runat="server" Text="发布" OnClick="Button1_Click" />
</div>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<div class="item">
<img src="<%# GetUserFace(Eval("Inputer").ToString()) %>" alt="" />
<%# GetUserinfo(Eval("MbID").ToString(), Eval("Inputer").ToString(), Eval("TopicType").ToString()) %>：<%# ShowIco(Eval("id").ToString()) %>
<div><%# GetBroads(Eval("id").ToString()) %></div>
<div><%# GetTime(Eval("CreateTime").ToString()) %> <%# GetTypes(Eval("TopicType").ToString()) %> <%# GetLink(Eval("MbID").ToString(), Eval("id").ToString()) %></div>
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
<asp:Repeater ID="Repeater2" runat="server">
<ItemTemplate><div><%# Server.HtmlEncode(Eval("UserName").ToString()) %> <%# GetLastMob(Eval("UserID").ToString()) %> <%# GetAttion(Eval("UserID").ToString()) %></div></ItemTemplate>
</asp:Repeater>
<h3>人气用户</h3>
<asp:Repeater ID="Repeater3" runat="server">
<ItemTemplate><div><%# Server.HtmlEncode(Eval("UserName").ToString()) %> <%# GetLastMob(Eval("UserId").ToString()) %> <%# GetAttion(Eval("UserId").ToString()) %></div></ItemTemplate>
</asp:Repeater>
<h3>热门话题</h3>
<asp:Repeater ID="repTheme" runat="server">
<ItemTemplate><div><a href="ThemeVBlog.aspx?id=<%# Eval("id") %>"><%# Server.HtmlEncode(Eval("ThemeCon").ToString()) %></a>(<%# Eval("TopicNum") %>)</div></ItemTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
