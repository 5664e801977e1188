<%@ Page Language="C#" Inherits="lanbedexAdmin_usersOnLine" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>在线用户</title><link rel="stylesheet" href="admin.css" /></head>
<body>
<form id="form1" runat="server">
<%= ViewState["sb"] %>
</form>
</body>
</html>
