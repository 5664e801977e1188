<%@ Page Language="C#" Inherits="m_Default" %>
<!DOCTYPE html>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=gb2312" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title><%= ViewState["netBarName"] %></title><link rel="stylesheet" href="m.css" /></head>
<body>
<div class="top"><a href="default.aspx">首页</a><a href="mvList.aspx">片库</a><a href="album.aspx">专辑</a><a href="sou.aspx">搜索</a></div>
<div class="gg"><%= ViewState["gg"] %></div>
<h2><a href="mvList.aspx?typeID=15">电影</a></h2><%= ViewState["alribex_dy"] %>
<h2><a href="mvList.aspx?typeID=11">电视剧</a></h2><%= ViewState["alribex_dsj"] %>
<h2><a href="mvList.aspx?typeID=10">动漫</a></h2><%= ViewState["alribex_dm"] %>
<h2><a href="mvList.aspx?typeID=13">综艺</a></h2><%= ViewState["alribex_zy"] %>
</body>
</html>
