<%@ Page Language="C#" Inherits="userInfo" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>个人信息</title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<form id="form1" runat="server">
<table><%= ViewState["userInfo"] %>
<tr><td align="right">新密码：</td><td align="left"><asp:TextBox ID="txtPwd" runat="server" TextMode="Password"></asp:TextBox>
<asp:Button ID="btnChangeUserInfo" runat="server" Text="修改密码" OnClick="btnChangeUserInfo_Click" /></td></tr></table>
</form>
</body>
</html>
