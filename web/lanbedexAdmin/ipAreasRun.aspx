<%@ Page Language="C#" Inherits="lanbedexAdmin_ipAreasRun" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>IP段设置</title><link rel="stylesheet" href="admin.css" /></head>
<body>
<form id="form1" runat="server">
<table cellpadding="5px" border="1px" cellspacing="0" bordercolor="#BED1E5">
<tr class="tablibg"><td>ID</td><td>开始IP</td><td>结束IP</td><td>属性</td><td>备注</td><td>操作</td></tr>
<%= ViewState["ipInfo"] %>
</table>
<p>属性：<asp:DropDownList ID="ddlIpProperty" runat="server" />
开始IP：<asp:TextBox ID="txtBeginIP" runat="server" />
结束IP：<asp:TextBox ID="txtEndIP" runat="server" />
备注：<asp:TextBox ID="txtIPContent" runat="server" />
<asp:Button ID="btnAddIpProperty" runat="server" Text="添加" OnClick="btnAddIpProperty_Click" /></p>
</form>
</body>
</html>
