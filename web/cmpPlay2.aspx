<%@ Page Language="C#" Inherits="cmpPlay2" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title><%= netBarName %></title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<div id="player" style="width:100%;height:90%;background:#000"></div>
<script type="text/javascript">
var playList = "<%= HttpUtility.JavaScriptStringEncode((string)ViewState["playUrlList"] ?? "") %>";
document.getElementById("player").innerHTML = '<object type="application/x-shockwave-flash" data="bfq/cmp.swf" width="100%" height="100%"><param name="flashvars" value="lists=' + escape(playList) + '&play_id=<%= num %>&auto_play=1" /></object>';
</script>
<iframe src="playOnLine.aspx" style="display:none"></iframe>
</body>
</html>
