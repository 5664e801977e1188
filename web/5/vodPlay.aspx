<%@ Page Language="C#" Inherits="vodPlay" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>在线播放</title>
<link href="../css/site.css" rel="stylesheet" type="text/css" /><script type="text/javascript" src="../js/site.js"></script></head>
<body>
<div class="top nav"><a href="Default.aspx">首页</a><a href="dianying.aspx">电影</a><a href="dianshiju.aspx">电视剧</a><a href="mvlist_tag_mv.aspx">电影列表</a><a href="mvlist_tag_tv.aspx">电视剧列表</a><a href="mvlist_tag.aspx">全部影视</a><a href="mvlist.aspx">分类</a><a href="albumClass.aspx">专辑</a><a href="album.aspx">系列</a><a href="allmv.aspx">排行</a>
<form action="mvlist_tag.aspx" method="get" style="display:inline"><input type="text" name="keyWord" /><input type="submit" value="搜索" /></form></div>
<div class="box"><%= ViewState["movieInfo"] %></div>
<div class="box"><div id="nowPlay"></div>
<object id="bltplayer" classid="CLSID:C3D8F2C7-A508-4724-BC3A-C247058D17EB" width="960" height="540"><param name="skin" value="<%= ViewState["bltSkin"] %>" /><param name="autostart" value="1" /></object>
<ul class="moviePlayList"><%= ViewState["playUrlList"] %></ul></div>
<script type="text/javascript">
var movieSets = 0;
var movieUrls = "<%= HttpUtility.JavaScriptStringEncode((string)ViewState["BLTUrls"] ?? "") %>".split("*");
// plays part movieSets: each entry is "title|url"
function Set_MovieSets() {
    var p = movieUrls[movieSets].split("|");
    document.getElementById("nowPlay").innerHTML = p[0];
    try { document.getElementById("bltplayer").url = p[1]; } catch (e) { }
    return false;
}
Set_MovieSets();
</script>
<div class="box"><h3>本站推荐</h3><%= ViewState["benZhanTuiJian"] %></div>
</body>
</html>
