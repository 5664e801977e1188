<%@ Page Language="C#" Inherits="lanbedexAdmin_dsjIsAll" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>电视剧全集</title><link rel="stylesheet" href="admin.css" /><script src="admin.js" charset="utf-8"></script>
<script>
function setAll(isAll) { var ids = checkedIDs(); if (ids) location = 'dsjIsAllTip.aspx?editID=' + ids + '&isAll=' + isAll; }
</script>
</head>
<body>
<form id="form1" runat="server">
影片名：<asp:TextBox ID="txtMovieInfo" runat="server" />
<asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" />
<input type="button" value="设为全集" onclick="setAll(1)" />
<input type="button" value="设为未完" onclick="setAll(0)" />
<%= ViewState["movies"] %>
<div class="quotes"><asp:Literal ID="Literal1" runat="server" /></div>
</form>
</body>
</html>
