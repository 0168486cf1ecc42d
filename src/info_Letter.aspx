<%@ Page Language="C#" Inherits="Microb_info_Letter" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>提到我的</title>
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
<div id="tabs"><a href="info_Letter.aspx?Type=0">提到我的</a> | <a href="info_Letter.aspx?Type=1">我的私信</a></div>
<asp:Repeater ID="MicrobList" runat="server">
<ItemTemplate>
<div class="item">
<%# GetUserinfo(Eval("MbID").ToString(), Eval("Inputer").ToString(), Eval("TopicType").ToString(), Eval("ForwardTID").ToString()) %>：<%# ShowIco(Eval("id").ToString()) %>
<%# GetBord(Eval("ForwardTID").ToString()) %>
<div><%# GetTime(Eval("CreateTime").ToString()) %> <%# GetLink(Eval("id").ToString()) %></div>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="PageList" runat="server"></div>
</div>
<div id="side">
<div id="profile">
<asp:HiddenField ID="hfid" runat="server" />
<asp:Literal ID="lblName" runat="server" />
<div><asp:Literal ID="hfAtt" runat="server" /> <asp:Literal ID="Attention" runat="server" />
<asp:Literal ID="liHfFans" runat="server" /> <asp:Literal ID="Fans" runat="server" />
<asp:Literal ID="liMicb" runat="server" /> <asp:Literal ID="Allnum" runat="server" /></div>
<div><asp:Label ID="labQQ" runat="server" /> <asp:Label ID="BirthDay" runat="server" /> <asp:Label ID="lbqMSN" runat="server" /></div>
<p id="p123" runat="server">还没有填写个人资料</p>
</div>
<div id="lables" runat="server">
<h3>我的标签</h3>
<asp:DataList ID="dlBiaoQian" runat="server" RepeatLayout="Flow">
<ItemTemplate><%# GetCont(Eval("BiaoQian").ToString()) %></ItemTemplate>
</asp:DataList>
</div>
<div id="labless" runat="server">还没有标签</div>
<h3>推荐用户</h3>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate><div><%# Server.HtmlEncode(Eval("UserName").ToString()) %> <%# Server.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# GetLastMob(Eval("UserID").ToString()) %> <%# GetAttion(Eval("UserID").ToString()) %></div></ItemTemplate>
</asp:Repeater>
<h3>人气用户</h3>
<asp:Repeater ID="Repeater3" runat="server">
<ItemTemplate><div><%# Server.HtmlEncode(Eval("UserName").ToString()) %> <%# Server.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# GetLastMob(Eval("UserId").ToString()) %> <%# GetAttion(Eval("UserId").ToString()) %></div></ItemTemplate>
</asp:Repeater>
<h3>热门话题</h3>
<asp:Repeater ID="repTheme" runat="server">
<ItemTemplate><div><a href="ThemeVBlog.aspx?id=<%# Eval("id") %>"><%# Server.HtmlEncode(Eval("ThemeCon").ToString()) %></a>(<%# Eval("TopicNum") %>)</div></ItemTemplate>
</asp:Repeater>
</div>
</form>
</body>
</html>
