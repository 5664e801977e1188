<%@ Page Language="C#" Inherits="lanbedexAdmin_userLevelsRun" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>会员级别</title><link rel="stylesheet" href="admin.css" /></head>
<body>
<form id="form1" runat="server">
<table cellpadding="5px" border="1px" cellspacing="0" bordercolor="#BED1E5">
<tr class="tablibg"><td>级别</td><td>名称</td><td>价格（元/月）</td></tr>
<tr><td>0</td><td><asp:TextBox ID="levelName0" runat="server" /></td><td><asp:TextBox ID="levelMoney0" runat="server" /></td></tr>
<tr><td>1</td><td><asp:TextBox ID="levelName1" runat="server" /></td><td><asp:TextBox ID="levelMoney1" runat="server" /></td></tr>
<tr><td>2</td><td><asp:TextBox ID="levelName2" runat="server" /></td><td><asp:TextBox ID="levelMoney2" runat="server" /></td></tr>
<tr><td>3</td><td><asp:TextBox ID="levelName3" runat="server" /></td><td><asp:TextBox ID="levelMoney3" runat="server" /></td></tr>
<tr><td>4</td><td><asp:TextBox ID="levelName4" runat="server" /></td><td><asp:TextBox ID="levelMoney4" runat="server" /></td></tr>
</table>
<p><asp:Button ID="btnChangeLevels" runat="server" Text="修改" OnClick="btnChangeLevels_Click" /></p>
</form>
</body>
</html>
