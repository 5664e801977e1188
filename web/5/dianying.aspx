<%@ Page Language="C#" Inherits="dianying" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>电影</title>
<link href="../css/site.css" rel="stylesheet" type="text/css" /><script type="text/javascript" src="../js/site.js"></script></head>
<body>
<div class="top nav"><a href="Default.aspx">首页</a><a href="dianying.aspx">电影</a><a href="dianshiju.aspx">电视剧</a><a href="mvlist_tag_mv.aspx">电影列表</a><a href="mvlist_tag_tv.aspx">电视剧列表</a><a href="mvlist_tag.aspx">全部影视</a><a href="mvlist.aspx">分类</a><a href="albumClass.aspx">专辑</a><a href="album.aspx">系列</a><a href="allmv.aspx">排行</a>
<form action="mvlist_tag.aspx" method="get" style="display:inline"><input type="text" name="keyWord" /><input type="submit" value="搜索" /></form></div>
<div class="box">公告：<%= ViewState["gonggao"] %></div>
<div class="box"><h3>最近下载完成</h3><ul><%= ViewState["alribex_xz"] %></ul></div>
<div class="box"><h3>高清电影</h3><%= ViewState["alribex_gqdy"] %></div>
<div class="box"><h3>经典系列</h3><%= ViewState["alribex_jdxl"] %></div>
<div class="box"><h3>国内明星</h3><%= ViewState["alribex_gnmx"] %></div>
<div class="box"><h3>国外明星</h3><%= ViewState["alribex_gwmx"] %></div>
<div class="box"><h3>经典影视</h3><%= ViewState["alribex_dyjx"] %></div>
<div class="box"><h3>本站推荐</h3><%= ViewState["benZhanTuiJian"] %></div>
<div class="box"><h3>大陆最新</h3><%= ViewState["alribex_nd"] %></div>
<div class="box"><h3>大陆人气榜</h3><ul><%= ViewState["sortNd"] %></ul></div>
<div class="box"><h3>港台最新</h3><%= ViewState["alribex_gt"] %></div>
<div class="box"><h3>港台人气榜</h3><ul><%= ViewState["sortGt"] %></ul></div>
<div class="box"><h3>日韩最新</h3><%= ViewState["alribex_rh"] %></div>
<div class="box"><h3>日韩人气榜</h3><ul><%= ViewState["sortRh"] %></ul></div>
<div class="box"><h3>欧美最新</h3><%= ViewState["alribex_om"] %></div>
<div class="box"><h3>欧美人气榜</h3><ul><%= ViewState["sortOm"] %></ul></div>

</body>
</html>
