<%@ Page Language="C#" Inherits="m_sou" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>搜索</title><link rel="stylesheet" href="m.css" /><script src="m.js" charset="utf-8"></script>
<script>
function sou() {
    var txt = document.getElementById('txt').value.replace(/^\s+|\s+$/g, ''), list = document.getElementById('list');
    if (txt.length == 0 || txt.length > 19) { alert('请输入1到19个字'); return false; }
    list.innerHTML = '';
    // the query is sent in the page's encoding (gb2312); the page decodes it twice (Request and Server.UrlDecode)
    getXml('hiddenSearch.aspx?txt=' + txt.replace(/%/g, '%2525').replace(/&/g, '%26').replace(/#/g, '%23').replace(/\+/g, '%252B'), function (xml) {
        if (showMovies(xml, list) == 0) list.innerHTML = '<a href="#">没有找到</a>';
    });
    return false;
}
</script>
</head>
<body>
<div class="top"><a href="default.aspx">首页</a><a href="mvList.aspx">片库</a><a href="album.aspx">专辑</a><a href="sou.aspx">搜索</a></div>
<form class="gg" onsubmit="return sou()"><input id="txt" maxlength="19" /> <input type="submit" value="搜索" /></form>
<div class="list" id="list"></div>
</body>
</html>
