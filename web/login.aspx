<%@ Page Language="C#" Inherits="login" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>会员登录</title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<form id="form1" runat="server">
<div class="box"><h3>会员登录</h3>
用户名：<asp:TextBox ID="txtName" runat="server"></asp:TextBox><br />
密&nbsp;&nbsp;码：<asp:TextBox ID="txtPwd" runat="server" TextMode="Password"></asp:TextBox><br />
<asp:CheckBox ID="chkboxRememberMe" runat="server" Text="30天内自动登录" /><br />
<asp:Button ID="btnSubmit" runat="server" Text="登录" OnClick="btnSubmit_Click" /> <a href="up.aspx">注册</a></div>
</form>
</body>
</html>
