<%@ Page Language="C#" Inherits="m_mvList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>片库</title><link rel="stylesheet" href="m.css" /><script src="m.js" charset="utf-8"></script>
<script>
var start = 0;
function q(id) { return document.getElementById(id).value; }
function load(more) {
    if (!more) { start = 0; document.getElementById('list').innerHTML = ''; }
    getXml('hiddenMvList.aspx?typeID=' + q('typeID') + '&areaID=' + q('areaID') + '&timeID=' + q('timeID') + '&portID=' + q('portID') + '&start=' + start, function (xml) {
        var n = showMovies(xml, document.getElementById('list'));
        start += n;
        document.getElementById('more').style.display = n < 10 ? 'none' : '';
    });
}
window.onload = function () {
    var m = /[?&]typeID=(\d+)/.exec(location.search);
    if (m) document.getElementById('typeID').value = m[1];
    load(false);
};
</script>
</head>
<body>
<div class="top"><a href="default.aspx">首页</a><a href="mvList.aspx">片库</a><a href="album.aspx">专辑</a><a href="sou.aspx">搜索</a></div>
<div class="gg">
<select id="typeID" onchange="load(false)"><option value="0">全部</option><option value="15">电影</option><option value="1">动作片</option><option value="2">爱情片</option><option value="3">喜剧片</option><option value="4">科幻片</option><option value="5">恐怖片</option><option value="6">战争片</option><option value="7">剧情片</option><option value="8">纪录片</option><option value="10">动漫</option><option value="11">电视剧</option><option value="13">综艺</option></select>
<select id="areaID" onchange="load(false)"><option value="0">全部地区</option><option value="1">内地</option><option value="2">香港</option><option value="3">台湾</option><option value="4">美国</option><option value="5">韩国</option><option value="6">日本</option><option value="7">英国</option><option value="14">其他</option></select>
<select id="timeID" onchange="load(false)"><option value="0">全部年代</option><option value="2013">2013</option><option value="2012">2012</option><option value="2011">2011</option><option value="2010">2010</option><option value="2000">2000</option><option value="1990">90年代</option><option value="1985">80年代</option><option value="1">更早</option></select>
<select id="portID" onchange="load(false)"><option value="0">最新</option><option value="1">最热</option><option value="2">本月最热</option></select>
</div>
<div class="list" id="list"></div>
<p style="text-align:center"><a id="more" href="javascript:load(true)">更多</a></p>
</body>
</html>
