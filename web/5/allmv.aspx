<%@ Page Language="C#" Inherits="allmv" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>影视排行</title>
<link href="../css/site.css" rel="stylesheet" type="text/css" /><script type="text/javascript" src="../js/site.js"></script></head>
<body>
<div class="top nav"><a href="Default.aspx">首页</a><a href="dianying.aspx">电影</a><a href="dianshiju.aspx">电视剧</a><a href="mvlist_tag_mv.aspx">电影列表</a><a href="mvlist_tag_tv.aspx">电视剧列表</a><a href="mvlist_tag.aspx">全部影视</a><a href="mvlist.aspx">分类</a><a href="albumClass.aspx">专辑</a><a href="album.aspx">系列</a><a href="allmv.aspx">排行</a>
<form action="mvlist_tag.aspx" method="get" style="display:inline"><input type="text" name="keyWord" /><input type="submit" value="搜索" /></form></div>
<asp:DataList ID="alllist" runat="server" RepeatColumns="2" OnItemCreated="alllist_ItemCreated">
<ItemTemplate><div class="box"><h3><%# Eval("MovieClassName") %></h3>
<a href="turn.aspx?movieID=<%# Eval("MovieID") %>"><%# Eval("MovieName") %></a>
<asp:DataList ID="dlTextName" runat="server"><ItemTemplate><a href="turn.aspx?movieID=<%# Eval("MovieID") %>"><%# Eval("MovieName") %></a></ItemTemplate></asp:DataList>
</div></ItemTemplate>
</asp:DataList>
</body>
</html>
