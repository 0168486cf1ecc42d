<%@ Page Language="C#" Inherits="Weibo_TongCheng" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>同城微博</title>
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
<h2>同城：<asp:Literal ID="City" runat="server" /></h2>
<div id="post">
<span id="txtContent" runat="server"></span>
<asp:TextBox ID="txt_Content" runat="server" TextMode="MultiLine" />
<asp:HiddenField ID="txtimages" runat="server" />
<asp:HiddenField ID="txtvidio" runat="server" />
<asp:HiddenField ID="txtmusic" runat="server" />
<div>
视频地址：<asp:TextBox ID="TextBox1" runat="server" />
<asp:Button ID="Button3" runat="server" Text="添加视频" OnClientClick="document.getElementById('txtvidio').value=document.getElementById('TextBox1').value;return false;" />
音乐地址：<asp:TextBox ID="TextBox2" runat="server" />
<asp:Button ID="Button4" runat="server" Text="添加音乐" OnClientClick="document.getElementById('txtmusic').value=document.getElementById('TextBox2').value;return false;" />
<asp:Button ID="Button5" runat="server" Text="取消" OnClientClick="document.getElementById('txtvidio').value='';document.getElementById('txtmusic').value='';document.getElementById('TextBox1').value='';document.getElementById('TextBox2').value='';return false;" />
</div>
<asp:Button ID="Button1" runat="server" Text="发布" OnClick="Button1_Click" />
</div>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<div class="item">
<img src="<%# GetUserFace(Eval("Inputer").ToString()) %>" alt="" />
<%# Server.HtmlEncode(Eval("Inputer").ToString()) %>：<%# ShowIco(Eval("id").ToString()) %>
<div><%# GetBroads(Eval("id").ToString()) %></div>
<div><%# GetTime(Eval("CreateTime").ToString()) %> <%# GetLink(Eval("MbID").ToString(), Eval("id").ToString()) %></div>
</div>
</ItemTemplate>
</asp:Repeater>
<div id="PageList" runat="server"></div>
</div>
<div id="side">
<h3>热门城市</h3>
<asp:Repeater ID="repHotCity" runat="server">
<ItemTemplate><div><a href="TongCheng.aspx?CityName=<%# HttpUtility.UrlEncode(Eval("CityName").ToString()) %>"><%# Server.HtmlEncode(Eval("CityName").ToString()) %></a>(<%# Eval("Num") %>)</div></ItemTemplate>
</asp:Repeater>
<h3>推荐用户</h3>
<asp:Repeater ID="Repeater2" runat="server">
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
