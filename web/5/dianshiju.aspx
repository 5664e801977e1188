<%@ Page Language="C#" Inherits="dianshiju" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>电视剧</title>
<link href="../css/site.css" rel="stylesheet" type="text/css" /><script type="text/javascript" src="../js/site.js"></script></head>
<body>
<div class="top nav"><a href="Default.aspx">首页</a><a href="dianying.aspx">电影</a><a href="dianshiju.aspx">电视剧</a><a href="mvlist_tag_mv.aspx">电影列表</a><a href="mvlist_tag_tv.aspx">电视剧列表</a><a href="mvlist_tag.aspx">全部影视</a><a href="mvlist.aspx">分类</a><a href="albumClass.aspx">专辑</a><a href="album.aspx">系列</a><a href="allmv.aspx">排行</a>
<form action="mvlist_tag.aspx" method="get" style="display:inline"><input type="text" name="keyWord" /><input type="submit" value="搜索" /></form></div>
<div class="box">公告：<%= ViewState["gonggao"] %></div>
<div class="box"><h3>本站推荐</h3><%= ViewState["benZhanTuiJian"] %></div>
<div class="box"><h3>内地剧最新</h3><%= ViewState["alribex_nd"] %></div>
<div class="box"><h3>内地剧人气榜</h3><ul><%= ViewState["sortNd"] %></ul></div>
<div class="box"><h3>港台剧最新</h3><%= ViewState["alribex_gt"] %></div>
<div class="box"><h3>港台剧人气榜</h3><ul><%= ViewState["sortGt"] %></ul></div>
<div class="box"><h3>韩剧最新</h3><%= ViewState["alribex_hj"] %></div>
<div class="box"><h3>韩剧人气榜</h3><ul><%= ViewState["sortHj"] %></ul></div>
<div class="box"><h3>美剧最新</h3><%= ViewState["alribex_mj"] %></div>
<div class="box"><h3>美剧人气榜</h3><ul><%= ViewState["sortMj"] %></ul></div>

</body>
</html>
