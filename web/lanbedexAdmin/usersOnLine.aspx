<%@ Page Language="C#" Inherits="lanbedexAdmin_usersOnLine" %>
<html>
<head><title>在线用户</title><link rel="stylesheet" href="admin.css" /></head>
<body>
<form id="form1" runat="server">
<%= ViewState["sb"] %>
</form>
</body>
</html>
