<%@ Page Language="C#" Inherits="weibo_Default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>微博</title>
<script type="text/javascript" src="js/microblog.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div><asp:Literal ID="liSite" runat="server" /></div>
<div>
  <h3>登录</h3>
  用户名：<asp:TextBox ID="txtLoginId" runat="server" />
  密码：<asp:TextBox ID="txtPwd" runat="server" TextMode="Password" />
  <asp:ImageButton ID="ibLogin" runat="server" AlternateText="登录" OnClick="ibLogin_Click" />
</div>
<div>
  <input name="sear_input" type="text" />
  <asp:ImageButton ID="ibSearch" runat="server" AlternateText="搜索话题" OnClick="ibSearch_Click" />
</div>
<div>
  <h3>大家在说</h3>
  <asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate>
      <div class="mb">
        <img src="<%# GetUserFace(Eval("Inputer").ToString()) %>" alt="" />
        <strong><%# HttpUtility.HtmlEncode(Eval("Inputer").ToString()) %></strong>：<%# ShowIco(Eval("id").ToString()) %>
        <div><%# GetTime(Eval("CreateTime").ToString()) %> <%# GetBroads(Eval("id").ToString()) %></div>
      </div>
    </ItemTemplate>
  </asp:Repeater>
  <div id="PageList" runat="server"></div>
</div>
<div>
  <h3>热门话题</h3>
  <asp:Repeater ID="repTheme" runat="server">
    <ItemTemplate>
      <div>
        <%# GetImg(Eval("ImgUrl").ToString(), Eval("id").ToString()) %>
        <a href="ThemeVBlog.aspx?id=<%# Eval("id") %>">#<%# HttpUtility.HtmlEncode(Eval("ThemeCon").ToString()) %>#</a>
        <div><%# GetNewTheme(Eval("id").ToString()) %></div>
      </div>
    </ItemTemplate>
  </asp:Repeater>
</div>
<div>
  <h3>推荐话题</h3>
  <asp:Repeater ID="repeateTheme" runat="server">
    <ItemTemplate>
      <a href="ThemeVBlog.aspx?id=<%# Eval("id") %>">#<%# HttpUtility.HtmlEncode(Eval("ThemeCon").ToString()) %>#</a>
    </ItemTemplate>
  </asp:Repeater>
</div>
<div>
  <h3>推荐用户</h3>
  <asp:Repeater ID="Repeater2" runat="server">
    <ItemTemplate>
      <div>
        <img src="<%# GetUserFace(Eval("UserName").ToString()) %>" alt="" />
        <strong><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></strong>
        <div><%# GetLastMob(Eval("UserID").ToString()) %></div>
        <div><%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %></div>
      </div>
    </ItemTemplate>
  </asp:Repeater>
</div>
</form>
</body>
</html>
