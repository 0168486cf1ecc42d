<%@ Page Language="C#" Inherits="t_pinglun" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>评论</title>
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
<div id="tabs"><a href="pinglun.aspx?Type=0">收到的评论</a> | <a href="pinglun.aspx?Type=1">发出的评论</a></div>
<asp:Repeater ID="repHot" runat="server">
<ItemTemplate>
<div class="item">
<%# Server.HtmlEncode(GetUserName(Eval("UserId").ToString())) %>：<%# Eval("Content") %> <%# Eval("ComTime") %>
<div><%# GetLink(Eval("ID").ToString(), Eval("UserId").ToString()) %></div>
<%# GetBords(Eval("ID").ToString()) %></ul></div>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="PageList" runat="server"></div>
</div>
<div id="side">
<div id="profile">
<asp:Image ID="userface" runat="server" AlternateText="头像" />
<asp:Literal ID="lblName" runat="server" /> <asp:Literal ID="lblAddress" runat="server" />
<div><asp:Literal ID="hfAtt" runat="server" /> <asp:Literal ID="Attention" runat="server" />
<asp:Literal ID="liHfFans" runat="server" /> <asp:Literal ID="Fans" runat="server" />
<asp:Literal ID="liMicb" runat="server" /> <asp:Literal ID="Allnum" runat="server" /></div>
</div>
<h3>推荐用户</h3>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate><div><%# Server.HtmlEncode(Eval("UserName").ToString()) %> <%# Server.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# GetLastMob(Eval("UserID").ToString()) %> <%# GetAttion(Eval("UserID").ToString()) %></div></ItemTemplate>
</asp:Repeater>
<h3>人气用户</h3>
<asp:Repeater ID="Repeater3" runat="server">
<ItemTemplate><div><%# Server.HtmlEncode(Eval("UserName").ToString()) %> <%# Server.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# GetLastMob(Eval("UserId").ToString()) %> <%# GetAttion(Eval("UserId").ToString()) %></div></ItemTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
