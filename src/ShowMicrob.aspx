<%@ Page Language="C#" Inherits="t_ShowMicrob" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>微博</title>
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
<div id="topic">
<asp:Image ID="Image1" runat="server" AlternateText="头像" />
<div><asp:Literal ID="bTopic" runat="server" /></div>
<div>转发(<asp:Literal ID="liSendto" runat="server" />) <asp:Literal ID="liLink" runat="server" /> <asp:Literal ID="liCom" runat="server" /></div>
</div>
<h3>转发</h3>
<asp:Repeater ID="MicrobList" runat="server">
<ItemTemplate>
<div class="item">
<img src="<%# GetUserFace(Eval("Inputer").ToString()) %>" alt="" />
<%# Server.HtmlEncode(Eval("Inputer").ToString()) %>：<%# ShowIco(Eval("id").ToString()) %>
<div><%# GetTimeFormat(Eval("CreateTime").ToString()) %> <%# GetTypes(Eval("TopicType").ToString()) %> <%# GetLink(Eval("MbID").ToString(), Eval("id").ToString()) %></div>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="PageList" runat="server"></div>
</div>
<div id="side">
<h3>同城热门</h3>
<asp:Repeater ID="repHotCity" runat="server">
<ItemTemplate><div><a href="TongCheng.aspx?CityName=<%# HttpUtility.UrlEncode(Eval("CityName").ToString()) %>"><%# Server.HtmlEncode(Eval("CityName").ToString()) %></a>(<%# Eval("Num") %>)</div></ItemTemplate>
</asp:Repeater>
<h3>推荐用户</h3>
<asp:Repeater ID="Repeater1" runat="server">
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
