<%@ Page Language="C#" Inherits="Weibo_Content" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>我的首页</title>
<script type="text/javascript" src="js/microblog.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div><asp:Literal ID="liSite" runat="server" /> <asp:Literal ID="logtxt" runat="server" /></div>
<div>
  <a href="Content.aspx">我的首页</a> | <a href="MyMicrob.aspx">我的微博</a> | <a href="Topic.aspx">话题</a> | <a href="Fans.aspx">找人</a> | <a href="TongCheng.aspx">同城</a>
  <asp:TextBox ID="sear_input" runat="server" />
  <asp:ImageButton ID="ibSearch" runat="server" AlternateText="搜索" OnClick="ibSearch_Click" />
</div>
<div>
  <asp:Image ID="userface" runat="server" AlternateText="" />
  <strong><asp:Literal ID="lblName" runat="server" /></strong>
  <asp:Literal ID="lblAddress" runat="server" />
  <div>
    <a href="Attation.aspx?Type=0">关注 <asp:Literal ID="Attention" runat="server" /></a> |
    <a href="Attation.aspx?Type=1">粉丝 <asp:Literal ID="Fans" runat="server" /></a> |
    <a href="MyMicrob.aspx">微博 <asp:Literal ID="Allnum" runat="server" /></a>
  </div>
  <div>
    <a href="Attation.aspx?Type=1">新粉丝 <asp:Literal ID="Literal1" runat="server" /></a> |
    <a href="pinglun.aspx">新评论 <asp:Literal ID="licom" runat="server" /></a> |
    <a href="info_Letter.aspx">提到我的 <asp:Literal ID="liLetter" runat="server" /></a> |
    <a href="MyMicrob.aspx">关注的人的微博 <asp:Literal ID="Literal2" runat="server" /></a>
  </div>
</div>
<div>
  <h3>有什么新鲜事想告诉大家？ <span id="txtContent" runat="server"></span></h3>
  <asp:TextBox ID="txt_Content" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
  <asp:HiddenField ID="txtimages" runat="server" />
  <asp:HiddenField ID="txtmusic" runat="server" />
  <asp:HiddenField ID="txtvidio" runat="server" />
  <div>
    视频地址：<asp:TextBox ID="video_txt" runat="server" />
    <asp:Button ID="Button3" runat="server" Text="添加视频" OnClientClick="document.getElementById('txtvidio').value=document.getElementById('video_txt').value;return false;" />
    音乐地址：<asp:TextBox ID="musictxt" runat="server" />
    <asp:Button ID="Button4" runat="server" Text="添加音乐" OnClientClick="document.getElementById('txtmusic').value=document.getElementById('musictxt').value;return false;" />
  </div>
  <asp:Button ID="Button1" runat="server" Text="发布" OnClick="Button1_Click" />
</div>
<div>
  <asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate>
      <div class="mb">
        <img src="<%# GetUserFace(Eval("Inputer").ToString()) %>" alt="" />
        <strong><%# HttpUtility.HtmlEncode(Eval("Inputer").ToString()) %></strong>：<%# ShowIco(Eval("id").ToString()) %>
        <div>
          <%# GetTime(Eval("CreateTime").ToString()) %>
          <%# GetLink(Eval("MbID").ToString(), Eval("id").ToString()) %>
          <a href="javascript:void(0)" onclick="g_fav('<%# Eval("id") %>')">收藏</a>
          <%# GetBroads(Eval("id").ToString()) %>
        </div>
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
        <strong><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></strong> <%# GetAttion(Eval("UserID").ToString()) %>
        <div><%# GetLastMob(Eval("UserID").ToString()) %></div>
        <div><%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %></div>
      </div>
    </ItemTemplate>
  </asp:Repeater>
  <h3>人气博主</h3>
  <asp:Repeater ID="Repeater3" runat="server">
    <ItemTemplate>
      <div>
        <img src="<%# GetUserFace(Eval("UserName").ToString()) %>" alt="" />
        <strong><%# HttpUtility.HtmlEncode(Eval("UserName").ToString()) %></strong> <%# GetAttion(Eval("UserId").ToString()) %>
        <div><%# GetLastMob(Eval("UserId").ToString()) %></div>
        <div><%# HttpUtility.HtmlEncode(GetRemark(Eval("Remark").ToString())) %></div>
      </div>
    </ItemTemplate>
  </asp:Repeater>
</div>
</form>
</body>
</html>
