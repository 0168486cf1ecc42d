<%@ Page Language="C#" Inherits="t_post" %>
<!DOCTYPE html>
<html>
<head runat="server" id="Head1">
<meta charset="utf-8">
<title>发微博</title>
<script type="text/javascript" src="js/microblog.js"></script>
</head>
<body>
<form id="form1" runat="server">
<div>
  <span id="txtContent"></span><br />
  <asp:TextBox ID="txt_Content" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
  <asp:Button ID="Button1" runat="server" Text="发布" OnClick="Button1_Click" />
</div>
</form>
</body>
</html>
