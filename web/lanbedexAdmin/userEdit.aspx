<%@ Page Language="C#" Inherits="lanbedexAdmin_userEdit" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>修改会员</title><link rel="stylesheet" href="admin.css" /><script src="admin.js" charset="utf-8"></script></head>
<body>
<form id="form1" runat="server">
<p>用户名：<asp:TextBox ID="txtUserName" runat="server" ReadOnly="true" /></p>
<p>级别：<asp:DropDownList ID="ddlUserLevels" runat="server" /></p>
<p>到期时间：<asp:TextBox ID="txtExpiration" runat="server" /></p>
<p><asp:CheckBox ID="chkboxLock" runat="server" Text="锁定" /> <asp:CheckBox ID="chkboxFree" runat="server" Text="免费" /></p>
<p><asp:Button ID="btnChangeUserInfo" runat="server" Text="修改" OnClick="btnChangeUserInfo_Click" /></p>
</form>
</body>
</html>
