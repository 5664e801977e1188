<%@ Page Language="C#" Inherits="_4_downloadFirst" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>优先下载</title>
<link href="../css/site.css" rel="stylesheet" type="text/css" /><script type="text/javascript" src="../js/site.js"></script></head>
<body>
<div class="top nav"><a href="Default.aspx">首页</a><a href="dianying.aspx">电影</a><a href="dianshiju.aspx">电视剧</a><a href="mvlist_tag_mv.aspx">电影列表</a><a href="mvlist_tag_tv.aspx">电视剧列表</a><a href="mvlist_tag.aspx">全部影视</a><a href="mvlist.aspx">分类</a><a href="albumClass.aspx">专辑</a><a href="album.aspx">系列</a><a href="allmv.aspx">排行</a>
<form action="mvlist_tag.aspx" method="get" style="display:inline"><input type="text" name="keyWord" /><input type="submit" value="搜索" /></form></div>
<div id="setTip"></div>
<form action="downloadFirst.aspx" method="get" onsubmit="return setDownloadFirst(this)">
<%= ViewState["moviesHTML"] %>
<input type="hidden" name="movieIDs" /><input type="hidden" name="movieIDs2" /><input type="submit" value="设置优先下载" /></form>
<script type="text/javascript">function setDownloadFirst(f) {
 var a = document.getElementsByName("chkbox"), b = document.getElementsByName("chkbox2"), s = "", s2 = "";
 for (var i = 0; i < a.length; i++) if (a[i].checked) s += a[i].value;
 for (var i = 0; i < b.length; i++) if (b[i].checked) s2 += b[i].value;
 f.movieIDs.value = s; f.movieIDs2.value = s2; return true;
}</script>
<%= ViewState["setTip"] %>
</body>
</html>
