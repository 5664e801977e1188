<%@ Page Language="C#" Inherits="lanbedexAdmin_movieEdit" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>修改影片</title><link rel="stylesheet" href="admin.css" /><script src="admin.js" charset="utf-8"></script></head>
<body>
<form id="form1" runat="server">
<p>类别：<asp:DropDownList ID="ddlMovieClass" runat="server" /></p>
<p>级别：<asp:DropDownList ID="ddlUserLevel" runat="server" /></p>
<p>推荐：<asp:DropDownList ID="ddlRecommend" runat="server" /></p>
<p>清晰度：<asp:DropDownList ID="ddlQXD" runat="server" /></p>
<p><asp:Button ID="btnChangeMovieInfo" runat="server" Text="修改" OnClick="btnChangeMovieInfo_Click" /></p>
</form>
</body>
</html>
