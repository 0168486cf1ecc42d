<%@ Page Language="C#" Inherits="Microb_Search" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>搜索</title>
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
<asp:Literal ID="hfAtt" runat="server" />关注 <asp:Literal ID="Attention" runat="server" />
<asp:Literal ID="liHfFans" runat="server" />粉丝 <asp:Literal ID="Fans" runat="server" />
<asp:Literal ID="liMicb" runat="server" />微博 <asp:Literal ID="Allnum" runat="server" />
</div>
<ul id="SearLi" runat="server"></ul>
<div>
<input type="text" id="searchKey" runat="server" /><asp:Button ID="btnsearch" runat="server" Text="搜索" OnClick="btnsearch_Click" />
</div>
<div id="Topic" runat="server">
<ul>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<li>
<img src="<%# GetUserFace(Eval("Inputer").ToString()) %>" alt="" />
<%# HttpUtility.HtmlEncode(Eval("Inputer").ToString()) %>：<%# ShowIco(Eval("Content").ToString()) %>
<a href="ShowMicrob.aspx?id=<%# Eval("id") %>"><%# GetTime(Eval("CreateTime").ToString()) %></a>
</li>
</ItemTemplate>
</asp:Repeater>
</ul>
</div>
<div id="friend" runat="server">
<ul>
<asp:Repeater ID="Repeater2" runat="server">
<ItemTemplate>
<li><span style="display:none"><%# GetUserID() %></span>
<a href="Attation.aspx?Type=0&amp;uid=<%# Eval(GetPara()) %>"><%# HttpUtility.HtmlEncode(GetUserName(Eval(GetPara()).ToString())) %></a>
关注 <%# GetAttioninfo(Eval(GetPara()).ToString(), "1") %> 粉丝 <%# GetAttioninfo(Eval(GetPara()).ToString(), "0") %>
<%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %>
<span style="display:<%# getShow(Eval(GetPara()).ToString(), "0") %>"><a href="javascript:void(0)" onclick="Attionss(0,<%# Eval(GetPara()) %>,2,<%# GetUserIds() %>)">关注TA</a></span>
<span style="display:<%# getShow(Eval(GetPara()).ToString(), "1") %>">已关注 <%# GetAttion(Eval(GetPara()).ToString()) %></span>
</li>
</ItemTemplate>
</asp:Repeater>
</ul>
</div>
<div id="noContent" runat="server">没有找到相关内容</div>
<div id="PageList" runat="server"></div>
<h4>推荐用户</h4>
<ul>
<asp:Repeater ID="Repeater4" runat="server">
<ItemTemplate>
<li><img src="<%# GetUserFace(Eval("UserName").ToString()) %>" alt="" /> <%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %> <%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %> <%# HttpUtility.HtmlEncode(GetLastMob(Eval("UserID").ToString())) %> <%# GetAttion(Eval("UserID").ToString()) %></li>
</ItemTemplate>
</asp:Repeater>
</ul>
<h4>正在围观我的人</h4>
<ul>
<asp:Repeater ID="Repeater5" runat="server">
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
