<%@ Page Language="C#" Inherits="_4_alribex" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>最新影视</title>
<link href="../css/site.css" rel="stylesheet" type="text/css" /><script type="text/javascript" src="../js/site.js"></script></head>
<body>
<div class="top nav"><a href="Default.aspx">首页</a><a href="dianying.aspx">电影</a><a href="dianshiju.aspx">电视剧</a><a href="mvlist_tag_mv.aspx">电影列表</a><a href="mvlist_tag_tv.aspx">电视剧列表</a><a href="mvlist_tag.aspx">全部影视</a><a href="mvlist.aspx">分类</a><a href="albumClass.aspx">专辑</a><a href="album.aspx">系列</a><a href="allmv.aspx">排行</a>
<form action="mvlist_tag.aspx" method="get" style="display:inline"><input type="text" name="keyWord" /><input type="submit" value="搜索" /></form></div>
<%= ViewState["shijian"] %>
</body>
</html>
