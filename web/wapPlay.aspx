<%@ Page Language="C#" Inherits="wapPlay" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>手机播放</title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<div id="player" style="width:100%;height:90%;background:#000"></div>
<script type="text/javascript">
var playList = "<%= playList %>";
document.getElementById("player").innerHTML = '<object type="application/x-shockwave-flash" data="bfq/cmp.swf" width="100%" height="100%"><param name="flashvars" value="lists=' + escape(playList) + '&play_id=<%= num %>&auto_play=1" /></object>';
</script>
<a href="<%= playList %>">播放列表</a>
</body>
</html>
