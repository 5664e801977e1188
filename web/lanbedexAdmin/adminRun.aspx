<%@ Page Language="C#" Inherits="lanbedexAdmin_adminRun" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>管理员设置</title><link rel="stylesheet" href="admin.css" /></head>
<body>
<form id="frmAdmin" runat="server">
<p><%= ViewState["adminInfo"] %></p>
<p>账号：<asp:TextBox ID="txtName" runat="server" /></p>
<p>新密码：<asp:TextBox ID="txtPwd" runat="server" TextMode="Password" />（不修改请留空）</p>
<p><asp:Button ID="btnChange" runat="server" Text="修改" OnClick="btnChange_Click" /></p>
</form>
</body>
</html>
