<%@ Page Language="C#" Inherits="m_albumList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>专辑</title><link rel="stylesheet" href="m.css" /></head>
<body>
<div class="top"><a href="default.aspx">首页</a><a href="mvList.aspx">片库</a><a href="album.aspx">专辑</a><a href="sou.aspx">搜索</a></div>
<h2><%= ViewState["albumName"] %></h2>
<div class="list"><%= ViewState["albumListStr"] %></div>
</body>
</html>
