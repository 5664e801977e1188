<%@ Page Language="C#" Inherits="lanbedexAdmin_movieEditWithClass" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>按类别设置级别</title><link rel="stylesheet" href="admin.css" /></head>
<body>
<form id="form1" runat="server">
<p>类别：<asp:DropDownList ID="ddlMovieClass" runat="server" /></p>
<p>级别：<asp:DropDownList ID="ddlUserLevel" runat="server" /></p>
<p><asp:Button ID="btnSetMovieLevel" runat="server" Text="设置" OnClick="btnSetMovieLevel_Click" /></p>
</form>
</body>
</html>
