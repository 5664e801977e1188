<%@ Page Language="C#" Inherits="lanbedexAdmin_login" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>管理员登录</title><link rel="stylesheet" href="admin.css" /></head>
<body>
<form id="frmLogin" runat="server">
<h3>管理员登录</h3>
<p>账号：<asp:TextBox ID="txtName" runat="server" /></p>
<p>密码：<asp:TextBox ID="txtPwd" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="btnSubmit" runat="server" Text="登录" OnClick="btnSubmit_Click" /></p>
</form>
</body>
</html>
