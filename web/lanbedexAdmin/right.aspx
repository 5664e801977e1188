<%@ Page Language="C#" Inherits="lanbedexAdmin_right" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>系统信息</title><link rel="stylesheet" href="admin.css" /></head>
<body>
<form id="form1" runat="server">
<p><%= ViewState["adminInfo"] %></p>
<p><asp:CheckBox ID="chkUser" runat="server" Text="开启会员功能" AutoPostBack="true" OnCheckedChanged="chkUser_CheckedChanged" /></p>
<p><asp:CheckBox ID="chkIP" runat="server" Text="限制IP段观看" AutoPostBack="true" OnCheckedChanged="chkIP_CheckedChanged" /></p>
<p><asp:CheckBox ID="chkUp" runat="server" Text="开放会员注册" AutoPostBack="true" OnCheckedChanged="chkUp_CheckedChanged" /></p>
<h4>在线用户</h4>
<%= ViewState["sb"] %>
</form>
</body>
</html>
