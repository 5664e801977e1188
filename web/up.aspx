<%@ Page Language="C#" Inherits="lanbedexAdmin_up" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>会员注册</title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<form id="form1" runat="server">
<div class="box"><h3>会员注册</h3>
用户名：<asp:TextBox ID="txtName" runat="server"></asp:TextBox><br />
密&nbsp;&nbsp;码：<asp:TextBox ID="txtPwd" runat="server" TextMode="Password"></asp:TextBox><br />
<asp:Button ID="btnUp" runat="server" Text="注册" OnClick="btnUp_Click" /> <a href="login.aspx">登录</a></div>
</form>
</body>
</html>
