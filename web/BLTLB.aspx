<%@ Page Language="C#" Inherits="BLTLB" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><title>在线播放</title><link href="css/site.css" rel="stylesheet" type="text/css" /></head>
<body>
<div id="nowPlay"></div>
<object id="bltplayer" classid="CLSID:C3D8F2C7-A508-4724-BC3A-C247058D17EB" width="100%" height="90%"><param name="autostart" value="1" /></object>
<ul id="playList"></ul>
<script type="text/javascript">
var movieUrls = "<%= HttpUtility.JavaScriptStringEncode((string)ViewState["BLTUrls"] ?? "") %>".split("*");
// each entry is "title|url": the list of parts, the first one plays
function playPart(n) {
    var p = movieUrls[n].split("|");
    document.getElementById("nowPlay").innerHTML = p[0];
    try { document.getElementById("bltplayer").url = p[1]; } catch (e) { }
    return false;
}
for (var i = 0; i < movieUrls.length; i++) {
    if (movieUrls[i] != "") document.getElementById("playList").innerHTML += '<li><a href="#" onclick="return playPart(' + i + ')">' + movieUrls[i].split("|")[0] + '</a></li>';
}
if (movieUrls[0] != "") playPart(0);
</script>
</body>
</html>
