<%@ Page Language="C#" Inherits="cmpPlay" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>在线播放</title>
<link href="../css/site.css" rel="stylesheet" type="text/css" /><script type="text/javascript" src="../js/site.js"></script></head>
<body>
<div class="top nav"><a href="Default.aspx">首页</a><a href="dianying.aspx">电影</a><a href="dianshiju.aspx">电视剧</a><a href="mvlist_tag_mv.aspx">电影列表</a><a href="mvlist_tag_tv.aspx">电视剧列表</a><a href="mvlist_tag.aspx">全部影视</a><a href="mvlist.aspx">分类</a><a href="albumClass.aspx">专辑</a><a href="album.aspx">系列</a><a href="allmv.aspx">排行</a>
<form action="mvlist_tag.aspx" method="get" style="display:inline"><input type="text" name="keyWord" /><input type="submit" value="搜索" /></form></div>
<div class="box"><%= ViewState["movieInfo"] %></div>
<div class="box"><h3><%= netBarName %></h3><div id="player" style="width:960px;height:540px;background:#000;color:#fff"></div></div>
<script type="text/javascript">
var playList = "<%= HttpUtility.JavaScriptStringEncode((string)ViewState["playUrlList"] ?? "") %>";
var htm = '<object type="application/x-shockwave-flash" data="../bfq/cmp.swf" width="100%" height="100%"><param name="flashvars" value="lists=' + escape(playList) + '&play_id=<%= num %>&auto_play=1" /></object>';
<%= ViewState["playGG1"] %>
<script type="text/javascript"></script>
<%= ViewState["albumInfo"] %>
<div class="box"><h3>本站推荐</h3><%= ViewState["benZhanTuiJian"] %></div>
</body>
</html>
